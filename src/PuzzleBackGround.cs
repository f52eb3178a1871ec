/*
 * Wraps the "ImageBackGround" image under a canvas and registers itself with its manager on
 * construction. ChangeImage swaps in a sprite made from a named texture.
 */
using UnityEngine;
using ElnoDex.Repository;
using UnityEngine.UI;

namespace ElnoDex
{
	public class PuzzleBackGround {
		Image image;

		public PuzzleBackGround(GameObject canvas) {
			var background = canvas.transform.FindChild ("ImageBackGround");
			image = background.GetComponent<Image> ();

			PuzzleBackGroundManager.GetInstance().Register(this);
		}

		public void ChangeImage(string textureName){
			var texture = TextureRepository.GetInstance().GetTexture(textureName) as Texture2D;
			// The sprite covers the whole texture, with its pivot at the bottom-left corner.
			image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
		}
	}
}
