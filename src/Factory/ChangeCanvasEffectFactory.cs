/*
 * Lazily created singleton that builds a canvas-change effect. It adds the component for the
 * requested ChangeCanvasEffect.Type to a new empty GameObject. Unknown types fall back to the None
 * effect. The PuzzleJamClear effect is also given a puzzle destination of (-640, 400) before it is
 * returned.
 */
using UnityEngine;

namespace ElnoDex.Factory
{
    public class ChangeCanvasEffectFactory
    {
        private static ChangeCanvasEffectFactory _instance;

        private ChangeCanvasEffectFactory()
        {

        }

        public static ChangeCanvasEffectFactory GetInstance()
        {
            return _instance ?? (_instance = new ChangeCanvasEffectFactory());
        }

		public ChangeCanvasEffect Create(ChangeCanvasEffect.Type type) {

			// Each call makes a new GameObject, so every effect component returned lives on its
			// own object.
			GameObject gm = new GameObject ();

			switch (type) {
				case ChangeCanvasEffect.Type.None:
					return gm.AddComponent<ChangeCanvasEffectNone> ();
				case ChangeCanvasEffect.Type.WhiteIn:
					return gm.AddComponent<ChangeCanvasEffectWhiteIn> ();
                case ChangeCanvasEffect.Type.WhiteInWhiteOut:
                    return gm.AddComponent<ChangeCanvasEffectWhiteInWhiteOut>();
                case ChangeCanvasEffect.Type.WhiteOutScroll:
                    return gm.AddComponent<ChangeCanvasEffectWhiteOutScroll>();
                case ChangeCanvasEffect.Type.PuzzleClear:
                    return gm.AddComponent<ChangeCanvasEffectPuzzleClear>();
                case ChangeCanvasEffect.Type.PuzzleJamClear:
                    var comp = gm.AddComponent<ChangeCanvasEffectPuzzleJamClear>();
                    comp.SetPuzzleDestination(new Vector2(-640, 400));
                    return comp;

                default:
                    return gm.AddComponent<ChangeCanvasEffectNone> ();
			}
		}
    }
}
