using UnityEngine;

namespace ElnoDex
{
    /// <summary>
    /// Marks a Text drawn with the bitmap font (required by PuzzleScoreDisplay); it has no members
    /// of its own.
    /// </summary>
    public class BitmapFontScaling : MonoBehaviour
    {
    }
}
