/*
 * Contract for a puzzle canvas: reports completion and exposes its input state manager.
 */
namespace ElnoDex
{
    public interface ICanvasPuzzle
    {
        // 当該パズル完了時に
        void PuzzleFinished();
        //InputStateManagerのインスタンスを扱うCanvasとしてIInputStateManagerそのもののインスタンスを取得する
        IInputStateManager GetInputStateManager();
    }
}
