/*
 * Immutable snapshot for the result dialog: remaining time, score before and after the count-up,
 * and high score before and after, with flags derived from them.
 */
namespace ElnoDex.Model
{
    //リザルト画面の情報
    public class ScoreDialogStatus
    {
        public readonly float remainingSecond;
        public readonly int beforeCountUpScore;
        public readonly int afterCountUpScore;
        public readonly int prevHighScore;
        public readonly int newHighScore;

        private ScoreDialogStatus()
        {
            //never use
        }

        public ScoreDialogStatus(float remainingSecond, int beforeCountUpScore, int afterCountUpScore, int prevHighScore, int newHighScore)
        {
            this.remainingSecond = remainingSecond;
            this.beforeCountUpScore = beforeCountUpScore;
            this.afterCountUpScore = afterCountUpScore;
            this.prevHighScore = prevHighScore;
            this.newHighScore = newHighScore;
        }

        public bool isUpdateHighscore
        {
            get
            {
                // Any difference counts as an update, so the caller passes the same value twice
                // when no record was set.
                return prevHighScore != newHighScore;
            }
        }

        public bool isTimeRemaining
        {
            get
            {
                // Exact float comparison: only exactly 0 counts as no time left, while 0.001 still
                // counts as remaining.
                return remainingSecond != 0f;
            }
        }
    }
}
