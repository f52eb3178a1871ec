using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace ElnoDex {
	public sealed class ChangeCanvasEffectPuzzleJamClear : ChangeCanvasEffect {
		// Private Fields //
		Image _image;

		/// <summary>
		/// Passed to each group's FinishJamModeEffect along with the destination.
		/// </summary>
		const float _minDelta = 100f;

		bool _isFinish;
		bool _willCanvasChange;
		bool _stop;

		int _sign;
		float _frame;

		Vector2 _puzzleDestination;


		public ChangeCanvasEffectPuzzleJamClear() {
		}

		protected override void Awake () {
			_isFinish = false;
			_willCanvasChange = false;
			
			_sign = 1;
			_stop = false;
			_frame = 0f;

			_image = SetupImage();
			_puzzleDestination = Vector2.zero;
		}

		// Implement Methods //
		protected override bool WillChangeCanvas() {
			return _willCanvasChange;
		}

		protected override bool IsFinish() {
			return _isFinish;
		}

		/// <summary>
		/// While paused at full white, pieces are moved each frame; the fade-out starts only once
		/// no group is still moving.
		/// </summary>
		protected override void Run () {
			if (_stop) {
				_frame += Time.deltaTime;
				_stop = MoveToDestination();
				return;
			}

			ModifyImageTransparency(_image, _image.color.a + Time.deltaTime * FADE_SPEED * _sign);
			if (_image.color.a >= 1f) {
				_image.color = new Color(_image.color.r, _image.color.g, _image.color.b, 1f);

				_willCanvasChange = true;				
				_sign *= -1;
				_stop = true;
			}

			_isFinish = _image.color.a <= 0f;
		}
		
		protected override void Dispose () {
			Destroy(_image.gameObject);
			base.Dispose();
		}
		
		/// <summary>
		/// Calls FinishJamModeEffect on every group each frame and returns true while any group is
		/// still moving; with no groups it returns false, which ends the pause at once.
		/// </summary>
		bool MoveToDestination() {
			return PieceManager.GetInstance().AllGroups().Select(pg => pg.FinishJamModeEffect(_puzzleDestination, _minDelta)).ToList().Any(b => b);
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

		// Public Methods //
		public void SetPuzzleDestination(Vector2 destination) {
			this._puzzleDestination = destination;
		}
	} // ChangeCanvasEffectPuzzleJamClear
} // ElnoDex
