/*
 * Builds a puzzle for a stage, choosing the movie or normal factory from the picture's movie flag
 * and passing along any saved condition. It then runs Init, so callers receive a puzzle that is
 * ready to use.
 */
using ElnoDex.Factory.PuzzleFactories;
using ElnoDex.Model.SaveData;
using Libs;

namespace ElnoDex {
	public static class PuzzleFactory {
		private static readonly Base _normalFactory = new NormalPuzzleFactory();
		private static readonly Base _movieFactory = new MoviePuzzleFactory();
		
		public static Puzzle Create(Stage stage, PuzzleStatus puzzleStatus, PuzzleArea puzzleArea) {
			var picture = stage.Picture;
			var spec = puzzleStatus.Spec;
			// Empty when the repository holds no condition for this puzzle id.
			Option<PuzzleCondition> puzzleCondition = puzzleStatus.Condition();
			Puzzle puzzle = picture.movie ?
				_movieFactory.Create(picture, spec, puzzleArea, puzzleCondition) :
				_normalFactory.Create(picture, spec, puzzleArea, puzzleCondition);
			
			// Init runs after the factory choice, so the subclass override takes effect.
			puzzle.Init();
			return puzzle;
		}
	}
}
