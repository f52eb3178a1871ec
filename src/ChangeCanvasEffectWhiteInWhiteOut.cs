/*
 * Fades a full-screen white image in, requests the canvas swap at full white, holds for just over
 * 0.1 second and fades back out; it finishes once alpha reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ElnoDex {
	public sealed class ChangeCanvasEffectWhiteInWhiteOut : ChangeCanvasEffect {
		// Private Fields //
		Image _image;

		bool _isFinish;
		bool _willCanvasChange;
		bool _stop;

		int _sign;
		float _frame;

		public ChangeCanvasEffectWhiteInWhiteOut() {
		}

		protected override void Awake () {
			_isFinish = false;
			_willCanvasChange = false;

			_sign = 1;
			_stop = false;
			_frame = 0f;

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
			if (_stop) {
				_frame += Time.deltaTime;
				// The hold is counted in seconds from deltaTime, so its length does not depend on
				// frame rate.
				if (_frame > 0.1f) {
					_stop = false;
				}
				return;
			}

			ModifyImageTransparency(_image, _image.color.a + Time.deltaTime * FADE_SPEED * _sign);
			if (_image.color.a >= 1f) {
				// Clamping to exactly 1 makes the fade-out start from full white, whatever the
				// overshoot of the last step.
				_image.color = new Color(_image.color.r, _image.color.g, _image.color.b, 1f);

				_willCanvasChange = true;				
				_sign *= -1;
				_stop = true;
			}

			// Checked on every running frame; it turns true once the fade-out drives alpha to zero
			// or below.
			_isFinish = _image.color.a <= 0f;
		}
		
		protected override void Dispose () {
			Destroy(_image.gameObject);
			base.Dispose();
		}
		
		// Private Methdos //
		Image SetupImage() {
			Image image = new GameObject().AddComponent<Image>();
			image.transform.SetParent(GetCanvas().transform);
		
			image.rectTransform.anchoredPosition = Vector3.zero;
			image.color = new Color(1f, 1f, 1f, 0f);
			image.raycastTarget = true;
			image.rectTransform.sizeDelta = GetCanvas().GetComponent<CanvasScaler>().referenceResolution;
			image.rectTransform.localScale = Vector3.one;

			return image;
		}
	} // ChangeCanvasEffectWhiteInWhiteOut
} // ElnoDex
