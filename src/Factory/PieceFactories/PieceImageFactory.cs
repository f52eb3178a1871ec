/*
 * Builds the RawImage object for one puzzle piece. The object is a child of the puzzle area's
 * canvas, is sized to the piece's UV rectangle, and has its own material using the piece shader.
 * The main and mask textures are set on that material with the same offset and scale, so the piece
 * shows only its own region of the picture. The RawImage uvRect is then copied from that scale and
 * offset. Create must run these steps in this order, because SetupImageUV reads what SetupTexture
 * wrote.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using ElnoDex.Repository;
using ElnoDex.Model;
using ElnoDex.Model.Mask;

namespace ElnoDex.Factory.PieceFactories {
    public class PieceImageFactory{
        Texture main;
		Texture _mask;
        private readonly Transform _parentTransform;
        private Material _pieceMaterial;

        private Material pieceMaterial {
            get {
                return _pieceMaterial ?? (_pieceMaterial = new Material(ShaderRepository.GetInstance().GetShader(PuzzleShader.Piece)));
            }
        }

		public PieceImageFactory(Texture main, Texture mask, PuzzleArea puzzleArea) {
			this.main = main;
			this._mask = mask;
            this._parentTransform = puzzleArea.CanvasTransform;
		}
        
        public GameObject Create(Model.Mask.Piece piece)
        {
            var imageObject = new GameObject("image");
            var image = SetUpRawImageObject(imageObject, piece);
            SetupTexture(image.material, piece.uv);
            SetupImageUV(image);
            return imageObject;
        }

        // 指定したObjectにRawImageを追加
        // 座標、サイズの設定もしてしまう
        private RawImage SetUpRawImageObject(GameObject obj,Model.Mask.Piece piece)
        {
            var rawImage = obj.AddComponent<RawImage>();
            rawImage.transform.SetParent(_parentTransform);
            // The size is the UV rectangle in texture pixels, so one texture pixel maps to one
            // canvas unit.
            rawImage.rectTransform.sizeDelta = piece.uv.Size();
            rawImage.rectTransform.anchoredPosition = Vector3.zero;
            rawImage.material = SetupShader(piece);
            // Pieces do not take raycasts, so they never block pointer events meant for other UI.
            rawImage.raycastTarget = false;

            return rawImage;
        }

        // マテリアルにテクスチャのUVを設定
        private void SetupTexture(Material mat,Model.Mask.UV uv)
        {
            mat.mainTexture   = main;
            mat.SetTexture("_MaskTex", _mask);
            Vector2 size = uv.Size();
            // Normalization divides by width minus 1 and height minus 1. Example: a
            // 1025-pixel-wide texture with uv.left 256 and a width of 512 gives an offset of
            // 256/1024 = 0.25 and a scale of 0.5.
            float width = (main.width - 1);
            float height = (main.height - 1);
            Vector2 normalizedUVSize = new Vector2(size.x / width, size.y / height);
            // The y value is flipped because texture offsets count from the bottom, while uv.top
            // counts from the top. Example: height 1025, top 0 and size.y 256 give (1024 - 256) /
            // 1024 = 0.75.
            Vector2 normalizedUV = new Vector2(uv.left / width, (height - (uv.top + size.y)) / height);
            SetupTextureUV(mat, "_MainTex",normalizedUVSize, normalizedUV);
            SetupTextureUV(mat, "_MaskTex", normalizedUVSize,normalizedUV);
        }

        private void SetupTextureUV(Material mat,  string texturePropertyName,Vector2 size,Vector2 offset)
        {
            mat.SetTextureOffset(texturePropertyName,offset);
            mat.SetTextureScale(texturePropertyName, size);
        }
       
        private void SetupImageUV(RawImage image)
        {
            Rect uv = new Rect();
            // Reads the main texture scale and offset that SetupTexture wrote, so this must run
            // after it.
            uv.size = image.material.mainTextureScale;
            uv.position = image.material.mainTextureOffset;
            image.uvRect = uv;
        }

        // シェーダーの設定
        private Material SetupShader(Model.Mask.Piece piece)
        {
            return new Material(ShaderRepository.GetInstance().GetShader(PuzzleShader.Piece));
        }
	}
}
