/*
 * Base behaviour for screen transitions, driven by Update each frame: the first frame disables the
 * event system, then the subclass's Run advances the animation. When WillChangeCanvas first
 * reports true the changeCanvas callback fires, and when IsFinish is true and isNextCanvasExist
 * agrees, input is re-enabled, onFinish runs and the effect disposes itself. Subclasses draw on
 * the canvas in CanvasChangeEffect.canvas, which GetCanvas shows and Dispose hides.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ElnoDex {
	public abstract class ChangeCanvasEffect : MonoBehaviour {
		public delegate void ChangeCanvasEvent();
		public delegate bool IsNextCanvasExist();
		public delegate void OnFinishEvent();

		public enum Type {
			None,
			WhiteIn,
			WhiteInWhiteOut,
			WhiteOutScroll,
			PuzzleClear,
			PuzzleJamClear
		}

		public const string canvasName = "CanvasChangeEffect";

		ChangeCanvasEvent _changeCanvas;
		/// <summary>
		/// Only onFinish has an empty default; changeCanvas and isNextCanvasExist are called
		/// unchecked, so both must be set before the effect reaches them.
		/// </summary>
		OnFinishEvent _onFinish = delegate { };
		IsNextCanvasExist _isNextCanvasExist;

		bool isDisposed;
		bool didCanvasChanged;

		// PUBLIC CONSTS //
		public const float FADE_SPEED = 6f;

		bool isFirstUpdate = true;

		protected ChangeCanvasEffect() {
		}
		
		protected virtual void Awake() {
		}

		void Update() {
			if (isFirstUpdate) {
				EventSystemManager.GetInstance().isEventSystemEnabled = false;
				isFirstUpdate = false;
			}

			Run();			
			
			// didCanvasChanged keeps the swap to one call while WillChangeCanvas stays true.
			if (WillChangeCanvas() && !didCanvasChanged) {
				_changeCanvas();
				didCanvasChanged = true;
			}
			
			if (IsFinish() && !isDisposed && _isNextCanvasExist()) {
				EventSystemManager.GetInstance().isEventSystemEnabled = true;				
				_onFinish();
				Dispose();
				this.isDisposed = true;
			}
		}
		
		protected virtual void Run() {
		}

		protected virtual void Dispose() {
			CanvasChangeEffect.canvas.SetActive(false);
			Destroy(gameObject);
		}

		// Implement Methods //
		protected abstract bool WillChangeCanvas();
		protected abstract bool IsFinish();
		
		// Protected Methods //
		protected GameObject GetCanvas() {			
			CanvasChangeEffect.canvas.SetActive(true);
			return CanvasChangeEffect.canvas;
        }

		protected void ModifyImageTransparency(Image img, float alpha) {
			img.color = new Color(img.color.r, img.color.g, img.color.b, alpha);
		}
		
		// Properties //
		public ChangeCanvasEvent changeCanvas {
			set {
				_changeCanvas = value;
			}
		}
		
		public OnFinishEvent onFinish {
			set {
				_onFinish = value;
			}
		}
		
		public IsNextCanvasExist isNextCanvasExist {
			set {
				_isNextCanvasExist = value;
			}
		}
	} // ChangeCanvasEffect
} // ElnoDex
