/*
 * Holds one PuzzleBackBoard behind a lazily created shared instance; puzzleBackBoard stays null
 * until Register is called, and each later Register call replaces the stored board.
 */
using UnityEngine;

namespace ElnoDex
{
    public class PuzzleBackBoardManager
    {
        private static PuzzleBackBoardManager _instance;
        public PuzzleBackBoard puzzleBackBoard => _backBoard;

        private PuzzleBackBoard _backBoard;

        private PuzzleBackBoardManager()
        {
        }

        public static PuzzleBackBoardManager GetInstance()
        {
            if (_instance == null)
            {
                _instance = new PuzzleBackBoardManager();
            }

            return _instance;
        }

        public void Register(PuzzleBackBoard puzzleBackBoard)
        {
            _backBoard = puzzleBackBoard;
        }
    }
}
