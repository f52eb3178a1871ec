using UnityEngine;

namespace ElnoDex
{
    /// <summary>
    /// Lazy singleton. pieceArea is null until Register runs, and each Register replaces it.
    /// </summary>
    public class PieceAreaManager
    {
        private static PieceAreaManager _instance;

        public PieceArea pieceArea
        {
            get { return _pieceArea; }
        }

        private PieceArea _pieceArea;

        private PieceAreaManager()
        {
        }

        public static PieceAreaManager GetInstance()
        {
            if (_instance == null)
            {
                _instance = new PieceAreaManager();
            }

            return _instance;
        }

        public void Register(PieceArea pieceArea)
        {
            _pieceArea = pieceArea;
        }
    }
}
