/*
 * Wraps the canvas's ImagePieceArea rectangle as the region for pieces, registering itself with
 * PieceAreaManager on creation and handing out random positions inside it.
 */
using UnityEngine;
using ExtensionMethods;
using ElnoDex.Repository;

namespace ElnoDex
{
    //ピースを強制的に使う領域のクラス
    public class PieceArea
    {
        public readonly RectTransform moveableArea;

        PieceArea()
        {
        }

        public PieceArea(GameObject canvas)
        {
            // FindChild searches direct children only; if ImagePieceArea is missing, GetComponent
            // is called on null and throws.
            moveableArea = canvas.transform.FindChild("ImagePieceArea").GetComponent<RectTransform>();
            PieceAreaManager.GetInstance().Register(this);
        }

        public Vector3 RandomPos(Vector2 padding)
        {
            return moveableArea.RandomPos(padding);
        }
    }
}
