/*
 * Piece subclass holding a movie texture field alongside the base piece behavior.
 */
using UnityEngine;
using ElnoDex.Repository;
using ElnoDex.Model;

namespace ElnoDex
{
    //動画を再生できるピース
    public class MoviePiece : Piece
    {
        private MovieTexture _movieTexture;
	}
}
