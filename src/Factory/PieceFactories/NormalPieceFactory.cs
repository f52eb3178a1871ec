/*
 * Piece factory that attaches a plain Piece component to the image object built by Base.Create.
 */
using UnityEngine;
using ElnoDex.Model;

namespace ElnoDex.Factory.PieceFactories
{
    public class NormalPieceFactory : Base
    {
        protected override Piece CreateInstance(GameObject image)
        {
            return image.AddComponent<Piece>();
        }
    }
}
