/*
 * No-visual transition: the canvas changes on the first Update, and it finishes once the next
 * canvas exists.
 */
namespace ElnoDex {
	public sealed class ChangeCanvasEffectNone : ChangeCanvasEffect {
		public ChangeCanvasEffectNone() {
		}

		// Implement Methods //
		protected override bool WillChangeCanvas() {
			return true;
		}

		protected override bool IsFinish() {
			return true;
		}		
	} // ChangeCanvasEffectNone
} // ElnoDex
