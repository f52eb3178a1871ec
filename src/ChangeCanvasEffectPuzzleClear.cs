/*
 * A full-screen white image fades in, and the canvas swap is requested at full white. It then
 * holds for just over one second before fading out, finishing when alpha reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ElnoDex {
	public sealed class ChangeCanvasEffectPuzzleClear : ChangeCanvasEffect {
		// Private Fields //
		Image _image;

		bool _isFinish;
		bool _willCanvasChange;
		bool _stop;

		int _sign;
		float _frame;
		
		public ChangeCanvasEffectPuzzleClear() {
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

		protected override void Run() {
			if (_stop) {
				_frame += Time.deltaTime;
				// _frame counts only paused time, so the hold lasts until more than one second has
				// passed.
				if (_frame > 1f) {
					_stop = false;
				}
				return;
			}

			// Alpha moves by deltaTime × 6 per frame; at 60 fps that is 0.1, so each fade takes
			// about 10 frames.
			ModifyImageTransparency(_image, _image.color.a + Time.deltaTime * FADE_SPEED * _sign);
			if (_image.color.a >= 1f) {
				_image.color = new Color(_image.color.r, _image.color.g, _image.color.b, 1f);

				_willCanvasChange = true;				
				// The sign flips only here, and alpha never returns to 1 while fading out, so this
				// branch runs once.
				_sign *= -1;
				_stop = true;
			}

			_isFinish = _image.color.a <= 0f;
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
			image.color = new Color(1f, 1f, 1f, 0f);
			image.raycastTarget = true;
			image.rectTransform.sizeDelta = GetCanvas().GetComponent<CanvasScaler>().referenceResolution;
			image.rectTransform.localScale = Vector3.one;

			return image;
		}
	} // ChangeCanvasEffectPuzzleClear
} // ElnoDex
