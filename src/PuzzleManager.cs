/*
 * Keeps the current Puzzle behind a lazily created shared instance. CreatePuzzle builds it through
 * PuzzleFactory and replaces any earlier one; GetPuzzle returns null before the first call.
 */
namespace ElnoDex
{
    public class PuzzleManager
    {
        private static PuzzleManager _instance;

        private Puzzle _puzzle;

        private PuzzleManager() {}

        public static PuzzleManager GetInstance()
        {
            return _instance ?? (_instance = new PuzzleManager());
        }

        public Puzzle GetPuzzle()
        {
            return _puzzle;
        }

        public void CreatePuzzle(Stage stage, PuzzleStatus puzzleStatus, PuzzleArea puzzleArea)
        {
            _puzzle = PuzzleFactory.Create(stage, puzzleStatus, puzzleArea);
        }
    }
}
