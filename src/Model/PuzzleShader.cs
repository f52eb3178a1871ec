namespace ElnoDex.Model
{
    /// <summary>
    /// Each member's name is the name Shader.Find looks up.
    /// </summary>
    public enum PuzzleShader
    {
        Default,
        Monochrome,
        Piece,
        PieceEffect,
        StageReleaseEffect
    }
}
