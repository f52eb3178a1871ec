/*
 * Assigns rendering order values to piece groups through the PieceManager singleton: a correctly
 * placed group gets the fixed value uiObjNum, a tapped group gets its canvas's current child
 * count, and a shuffle reorders the free groups and then gives each of them uiObjNum plus the
 * number of correctly placed groups.
 */
using System;
using UnityEngine;

namespace ElnoDex
{
    public class RenderingOrderManager
	{
		////////////////////////////////////////////////////////////////		
		///// 静的メソッド
		////////////////////////////////////////////////////////////////
		private static RenderingOrderManager _instance;
		// ====================================================
		// プロパティ

	    private readonly int uiObjNum = 18;
		// ====================================================
		// メソッド
		
		private RenderingOrderManager() {}
		public static RenderingOrderManager GetInstance()
		{
			if (_instance == null) 
			{
				_instance = new RenderingOrderManager();
			}
			return _instance;
		}
        public void CorrectPos(PieceGroup pieceGroup)
        {
            pieceGroup.SetRenderingOrder(uiObjNum);
        }

        public void Tapped(PieceGroup pieceGroup)
        {
            pieceGroup.SetRenderingOrder(pieceGroup.canvas.childCount);
        }

        public void ShuffleRenderingOrder()
        {
            PieceManager.GetInstance().ShuffleFreePieceOrder();
            // The correct-group count is added to uiObjNum for each free group; with 5 correctly
            // placed groups, every free group receives 23.
            PieceManager.GetInstance().freePieceGroups.ForEach(obj =>
                obj.SetRenderingOrder(uiObjNum + PieceManager.GetInstance().correctPosPieceGroups.Count));
        }
    }
}
