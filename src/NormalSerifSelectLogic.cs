/*
 * Always reports a plain correct condition, with no chain check.
 */
using ElnoDex.Model;


namespace ElnoDex
{

	public class NormalSerifSelectLogic : ISerifSelectLogic
	{
		public Serif.ConditionType Correct()
		{
			return Serif.ConditionType.correct;
		}
	}




}
