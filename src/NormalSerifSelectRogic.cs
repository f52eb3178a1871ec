using ElnoDex.Model;


namespace ElnoDex
{

	public class NormalSerifSelectRogic : ISerifSelectRogic
	{
		public Serif.ConditionType Correct()
		{
			// Every correct placement uses the plain line.
			return Serif.ConditionType.correct;
		}
	}




}
