/*
 * Contract that picks which serif condition type counts as correct.
 */
using ElnoDex.Model;

namespace ElnoDex
{
    public interface ISerifSelectLogic
    {
        // 正解はどれか返却する
        Serif.ConditionType Correct();
    }
}
