/*
 * Piece factory that attaches a MoviePiece component to the image object built by Base.Create.
 */
using UnityEngine;
using ElnoDex.Model;

namespace ElnoDex.Factory.PieceFactories
{
    public class MoviePieceFactory : Base
    {
        protected override Piece CreateInstance(GameObject image)
        {
            return image.AddComponent<MoviePiece>();
        }
    }
}
