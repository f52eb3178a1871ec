/*
 * Holds one PuzzleArea behind a lazily created shared instance; puzzleArea stays null until
 * Register is called, and each later Register call replaces the stored area.
 */
using UnityEngine;

namespace ElnoDex
{
    public class PuzzleAreaManager
    {
        private static PuzzleAreaManager _instance;

        public PuzzleArea puzzleArea
        {
            get { return _puzzleArea; }
        }

        private PuzzleArea _puzzleArea;

        private PuzzleAreaManager()
        {
        }

        public static PuzzleAreaManager GetInstance()
        {
            if (_instance == null)
            {
                _instance = new PuzzleAreaManager();
            }

            return _instance;
        }

        public void Register(PuzzleArea puzzleArea)
        {
            _puzzleArea = puzzleArea;
        }
    }
}
