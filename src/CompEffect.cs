/*
 * Shows the "effect_comp" texture over a puzzle area, fades it to full opacity and back, then
 * reports completion and destroys itself. Adding the component makes Unity add the required Image
 * too; Init then builds a dedicated material, places the object beside the puzzle area and sizes
 * it to the texture, and Update drives the fade through the material's alpha.
 */
using UnityEngine;
using UnityEngine.UI;
using ElnoDex;
using ElnoDex.Repository;

namespace ElnoDex {
	[RequireComponent(typeof(CanvasRenderer))]
	[RequireComponent(typeof(Image))]
	public class CompEffect : MonoBehaviour {
		public delegate void DidFinishEvent();

		// Member Variables //
		Image _image;
		DidFinishEvent _didFinishEvent = delegate {
		};

		float _frame;
		int _sign = 1;

		// Factory Method //
		public static CompEffect Create(PuzzleArea puzzleArea, DidFinishEvent didFinishEvent) {
			GameObject gObject = new GameObject("compEffect");
			CompEffect result = gObject.AddComponent<CompEffect>();
			result.Init(puzzleArea, didFinishEvent);

			return result;
		}

		void OnDestroy() {
			// The material is made for this effect in InitMaterial, so it goes with the effect.
			Destroy(_image.material);
		}

		// Private Methods //
		void Init(PuzzleArea puzzleArea, DidFinishEvent didFinishEvent) {
			_didFinishEvent = didFinishEvent;
			// _image must be assigned before InitMaterial, which reads this._image.material after
			// setting the new material.
			_image = GetComponent<Image>();			

			var texture = TextureRepository.GetInstance().GetTexture("effect_comp");
			InitMaterial(_image, texture);
			InitTransform(_image, puzzleArea);
			InitRectTransform(_image, texture, puzzleArea);
		}

		void InitMaterial(Image image, Texture texture) {
			image.material = new Material(Shader.Find("Sprites/Default"));
			image.material.mainTexture = texture;
			image.material.color = new Color(this._image.material.color.r, this._image.material.color.g, this._image.material.color.b, 0f);
		}

		void InitTransform(Image image, PuzzleArea puzzleArea) {
			image.transform.SetParent(puzzleArea.rectTransform.parent);
			// A very large index moves the effect to the end of its siblings so it draws above
			// them.
			image.transform.SetSiblingIndex(9999);
		}
		
		void InitRectTransform(Image image, Texture texture, PuzzleArea puzzleArea) {
			image.rectTransform.sizeDelta = new Vector2(texture.width, texture.height);
			image.rectTransform.pivot = Vector2.zero;
			image.rectTransform.localScale = Vector2.one;
			
			// Half the size difference offsets it: an 800×600 area and a 400×200 texture give
			// delta (400, 400), so it sits 200 right of and 200 above the area's position.
			Vector2 delta = puzzleArea.rectTransform.sizeDelta - image.rectTransform.sizeDelta;
			
			image.rectTransform.localPosition = new Vector3(
				puzzleArea.rectTransform.localPosition.x + delta.x / 2f,
				puzzleArea.rectTransform.localPosition.y + delta.y / 2f, 0f);
		}


		void Update() {
			// _frame rises while _sign is 1 and falls after the peak, so the effect fades in and out.
			_frame += Time.deltaTime * _sign;

			var newColor = new Color(_image.material.color.r, _image.material.color.g, _image.material.color.b, _frame);
			if (newColor.a >= 1.0f) {
				// Alpha rises one unit per second, so the peak comes after about one second and
				// the fade-out takes about another.
				newColor.a = _frame = 1.0f;
				_sign *= -1;
			}
			_image.material.color = newColor;

			if (newColor.a <= 0) {
				_didFinishEvent();
				Destroy(this.gameObject);
			}
		}
	} // CompEffect
} // ElnoDex
