/*
 * Runtime serif bound to a character: wraps a master serif row and a character id, exposing id,
 * condition type and sentence.
 */
namespace ElnoDex.Model
{
    //スプレッドシートから生成したセリフマスターの元データ
    public class Serif
    {
        public enum ConditionType
        {
            gameStart = 1,
            idle = 2,
            hesitating = 3,
            correct = 4,
            incorrect = 5,
            lastPiece = 6,
            gameClear = 7,
            sortButton = 8,
            maxChain = 9,
            enigmaticAction = 10,
            hint = 11
        }

        Master.Serif _master;
        int _characterId;

        public Serif(Master.Serif master, int characterId)
        {
            _master = master;
            _characterId = characterId;
        }

        /// <summary>
        /// Copies the master row before replacing its text, so origin and its master row keep their
        /// sentence.
        /// </summary>
        public Serif(Serif origin, string serif)
        {
            _master = new Master.Serif(origin._master);
            _master.serif = serif;
            _characterId = origin._characterId;
        }

        public int id
        {
            get { return _master.id; }
        }

        public ConditionType conditionType
        {
            // The raw int is cast without a check, so values outside 1 to 11 pass through as
            // unnamed ConditionType values.
            get { return (ConditionType)_master.condition_type; }
        }

        public string sentence
        {
            get { return _master.serif; }
        }

        public int characterId
        {
            get { return _characterId; }
        }
    }
}
