/*
 * Shows a whiteout texture strip 1280 units tall across the canvas width: it fades in, requests
 * the canvas swap once fully opaque, holds just over one second, then slides upward until it has
 * risen a full strip height. The stages follow the _status constants in order, and once the status
 * is STATUS_END, Run does nothing more.
 */
using UnityEngine;
using UnityEngine.UI;
using ElnoDex.Repository;

namespace ElnoDex {
	public sealed class ChangeCanvasEffectWhiteOutScroll : ChangeCanvasEffect {
		const float EFFECT_HEIGHT = 1280f;
		const int MOVE_SPEED = 20;

		const int STATUS_FADE = 0;
		const int STATUS_STOP = 1;
		const int STATUS_MOVE = 2;
		const int STATUS_END = 3;
		
		// Private Fields //
		Image _image;
		
		bool _isFinish;
		bool _willCanvasChange;
		int _status;
		float _frame;
		float _finish_pos_y;

		public ChangeCanvasEffectWhiteOutScroll() {
		}

		protected override void Awake () {
			_status = STATUS_FADE;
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

		protected override void Run() {
			switch (_status) {
				case STATUS_FADE:
					ModifyImageTransparency(_image, _image.color.a + Time.deltaTime * FADE_SPEED);
					if (_image.color.a >= 1f) {
						_willCanvasChange = true;
						_status = STATUS_STOP;
					}
					break;

				case STATUS_STOP:
					_frame += Time.deltaTime;
					if (_frame > 1f) {
						_status = STATUS_MOVE;
					}
					break;

				case STATUS_MOVE:
					// The step is per frame, not per second: from −100 the strip passes 1180 on
					// the 21st frame, ending at 1244.
					_image.rectTransform.localPosition += new Vector3(0, 64f, 0);

					_isFinish = _image.rectTransform.localPosition.y > _finish_pos_y;
					if (_isFinish) { _status = STATUS_END; }
					break;
			}
		}

		protected override void Dispose () {
			Destroy(_image.gameObject);
			base.Dispose();
		}
		
		// Private Methods //
		Image SetupImage() {
			var tex = TextureRepository.GetInstance().GetTexture("whiteout");

			float start_pos_y;
            // With a 1080-high screen the strip starts at (1080 − 1280) / 2 = −100, and
            // _finish_pos_y becomes 1180.
            Vector3 pos = new Vector3(0.0f, start_pos_y = (Consts.screenSize.y - EFFECT_HEIGHT) / 2, 0.0f);

			_finish_pos_y = start_pos_y + EFFECT_HEIGHT;


			Image image = new GameObject().AddComponent<Image>();
			image.transform.SetParent(GetCanvas().transform);
		
			image.rectTransform.anchoredPosition = Vector3.zero;
            image.color = new Color(1, 1, 1, 0);
			image.raycastTarget =true;
            image.rectTransform.sizeDelta = new Vector2(GetCanvas().GetComponent<CanvasScaler>().referenceResolution.x, EFFECT_HEIGHT);
            // Overrides the zero anchored position just set, placing the strip at its start
            // height.
            image.rectTransform.localPosition = pos;
			image.rectTransform.localScale = Vector3.one;

            // The sprite spans the whole texture and uses the rect's current pivot.
            image.sprite = Sprite.Create((Texture2D)tex, new Rect(0, 0, tex.width, tex.height), image.rectTransform.pivot);

			return image;
		}
	} // ChangeCanvasEffectWhiteOutScroll
} // ElnoDex
