/*
 * Starts with an opaque white screen, waits one second, then requests the canvas swap and fades
 * the white out, finishing at zero alpha.
 */
using UnityEngine;
using UnityEngine.UI;
using ElnoDex.Repository;

namespace ElnoDex {
	public sealed class ChangeCanvasEffectWhiteIn : ChangeCanvasEffect {
		// Private Fields //
		GameObject _canvas;
		Image _image;
		
		bool _isFinish;
		bool _willCanvasChange;
		float _frame;

		public ChangeCanvasEffectWhiteIn() {
		}

		protected override void Awake () {
			_isFinish = false;
			_willCanvasChange = false;

			_image = SetupImage();
		}

		// Implement Methods //
		protected override bool WillChangeCanvas() {
			return _willCanvasChange;
		}
		
		protected override bool IsFinish() {
			return _isFinish;
		}

		protected override void Run () {
			_frame += Time.deltaTime;
			// _frame starts at its default of zero, so nothing happens during the first second.
			if (_frame < 1f) { return; }
			// Set on every frame after the wait; the base class still swaps only once.
			_willCanvasChange = true;

			// At FADE_SPEED 6 the fade from 1 to 0 takes about 1/6 second.
			ModifyImageTransparency(_image, _image.color.a - Time.deltaTime * FADE_SPEED);
			_isFinish = _image.color.a <= 0;
		}

		protected override void Dispose () {
			Destroy(_image.gameObject);
			base.Dispose();
		}
		
		// Private Methods //
		Image SetupImage() {
			Image image = new GameObject().AddComponent<Image>();
			image.transform.SetParent(GetCanvas().transform);
		
			image.rectTransform.anchoredPosition = Vector3.zero;
			image.color = Color.white;
			image.raycastTarget = true;
			image.rectTransform.sizeDelta = GetCanvas().GetComponent<CanvasScaler>().referenceResolution;
			image.rectTransform.localScale = Vector3.one;
			
			return image;
		}
	} // ChangeCanvasEffectWhiteIn
} // ElnoDex
