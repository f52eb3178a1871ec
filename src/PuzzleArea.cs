using UnityEngine;
using ElnoDex.Repository;
using UnityEngine.UI;

namespace ElnoDex
{
	public class PuzzleArea {
		GameObject canvas;
		public readonly RectTransform rectTransform;
		public readonly RectTransform moveableArea;	// ピースが移動できる余剰スペース
		// 以下はAreaの表示やアニメーションなどのUIでしか使用しない
		private Image image;

		/// <summary>
		/// The canvas must hold children named ImagePuzzleAreaBackGround and ImagePuzzleArea,
		/// otherwise FindChild returns null and the constructor throws.
		/// </summary>
		public PuzzleArea(GameObject canvas) {
			this.canvas = canvas;

			var puzzleArea = canvas.transform.FindChild ("ImagePuzzleAreaBackGround");
			rectTransform = puzzleArea.GetComponent<RectTransform> ();
			image = puzzleArea.GetComponent<Image> ();

			moveableArea = canvas.transform.FindChild ("ImagePuzzleArea").GetComponent<RectTransform>();

			// Registers this area with PieceGroup and the manager, so building a second area
			// replaces or adds to shared state.
			PieceGroup.SetPuzzleArea (this, canvas.GetComponent<RectTransform> ());
			PuzzleAreaManager.GetInstance ().Register (this);
		}

		// PuzzleAreaの左上の位置
		public Vector3 Location {
			get {
				// localPosition is taken as the bottom edge; adding the rect height gives the top
				// edge, e.g. y 100 and height 400 give 500.
				var pos = rectTransform.localPosition;
				return new Vector3 (pos.x, 
						rectTransform.localPosition.y + rectTransform.rect.height,
						rectTransform.localPosition.z);
			}
		}

		// Canvasのtransform
		public Transform CanvasTransform {
			get {
				return canvas.transform;
			}
		}

		// -- テクスチャ変更 --
		public void ChangeImage(string textureName){
			var texture = TextureRepository.GetInstance().GetTexture(textureName);
			// The sprite is cut from the texture's origin with the image rect size, so the texture
			// must be a Texture2D at least that large.
			image.sprite = Sprite.Create(texture as Texture2D, new Rect(0, 0, image.rectTransform.rect.width, image.rectTransform.rect.height), image.rectTransform.pivot);
		}
	}
}
