using ElnoDex.Model;

namespace ElnoDex
{
    /// <summary>
    /// Decides which answer condition counts as correct.
    /// </summary>
    public interface ISerifSelectRogic
    {
        // 正解はどれか返却する
        Serif.ConditionType Correct();
    }
}
