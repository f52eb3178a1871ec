/*
 * Reports a max-chain condition when the jam mode's current chain equals its maximum, otherwise a
 * plain correct condition.
 */
using ElnoDex.Model;


namespace ElnoDex
{
	public class JamSerifSelectLogic : ISerifSelectLogic
	{
		public Serif.ConditionType Correct()
		{
			var modeManager = JamModeManager.GetInstance ();

			return modeManager.currentChain == modeManager.maxChain ? Serif.ConditionType.maxChain : Serif.ConditionType.correct;
		}
	}
}
