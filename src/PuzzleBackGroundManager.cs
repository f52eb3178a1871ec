/*
 * Holds one PuzzleBackGround behind a lazily created shared instance; puzzleBackGround stays null
 * until Register is called, and each later Register call replaces the stored background.
 */
using UnityEngine;

namespace ElnoDex
{
    public class PuzzleBackGroundManager
    {
        private static PuzzleBackGroundManager _instance;
        public PuzzleBackGround puzzleBackGround => _puzzleBG;

        private PuzzleBackGround _puzzleBG;

        private PuzzleBackGroundManager()
        {
        }

        public static PuzzleBackGroundManager GetInstance()
        {
            if (_instance == null)
            {
                _instance = new PuzzleBackGroundManager();
            }

            return _instance;
        }

        public void Register(PuzzleBackGround puzzleBackGround)
        {
            _puzzleBG = puzzleBackGround;
        }
    }
}
