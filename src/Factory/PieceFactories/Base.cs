/*
 * Template for piece factories. Create builds the image object through the given
 * PieceImageFactory, has the subclass attach its piece component in CreateInstance, and then calls
 * Init with the spec.
 */
using UnityEngine;
using ElnoDex.Model.Mask;

namespace ElnoDex.Factory.PieceFactories
{
    public abstract class Base
    {
        public Piece Create(Model.Mask.Piece spec, PieceImageFactory factory)
        {
            GameObject obj = factory.Create(spec);

            Piece component = CreateInstance(obj);
            component.Init(spec);
            return component;
        }

        // GameObjectにPieceを派生させたClassをAddComponentして返す
        protected abstract Piece CreateInstance(GameObject image);
    }
}
