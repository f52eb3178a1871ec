/*
 * Tracks the puzzle's piece groups in two lists, free and placed, through one shared instance.
 * Register supplies the free list and builds a map of layers from the board edge inward.
 * CorrectPos and ConnectIfConnectable shrink the free list, and IsPuzzleFinish reports true once
 * it is empty. Init destroys every group object and empties both lists.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using System;

namespace ElnoDex{
public class PieceManager
{
    private static PieceManager _instance;
    public List<PieceGroup> freePieceGroups {
        get{ return _freePieceGroups;}
    }
    public List<PieceGroup> correctPosPieceGroups {
        get{ return _correctPosPieceGroups;}
    }
    List<PieceGroup> _freePieceGroups;
    List<PieceGroup> _correctPosPieceGroups;

	PieceManager ()
	{
		_freePieceGroups = new List<PieceGroup>();  
		_correctPosPieceGroups = new List<PieceGroup>();  
	}

	public static PieceManager GetInstance()
	{
		if(_instance == null)
		{
			_instance = new PieceManager();
		}
		return _instance;
	}

    IEnumerable < PieceGroup > [] _stepsToOutsideMap; 

	/// <summary>
	/// The given list object itself is kept, not copied, so removals here also change the caller's
	/// list. The placed list is left as it was.
	/// </summary>
	public void Register( List<PieceGroup> pieceGroups )
	{
		_freePieceGroups = pieceGroups;
        _stepsToOutsideMap = CreateStepsToOutsideMap( _freePieceGroups );
	}

	public void CorrectPos( PieceGroup pieceGroup)
	{
		_freePieceGroups.Remove( pieceGroup );
		_correctPosPieceGroups.Add( pieceGroup );
	}

    public void ConnectIfConnectable(PieceGroup pieceGroup)
	{
		var connectableGroups = _freePieceGroups.FindAll( pg => pieceGroup.CanConnect(pg) );
		// With no match the method returns before any effect or sound.
		if( connectableGroups.Count == 0 ) return;
		// Each match is joined into pieceGroup, then removed from the free list and its GameObject
		// destroyed, so only pieceGroup remains of the merged set.
		for (int i = connectableGroups.Count()-1;i>=0;i--)
		{
			var pg = connectableGroups[i];
			pieceGroup.Connect(pg);
			_freePieceGroups.Remove( pg );
			GameObject.Destroy(pg.gameObject);
		}
		SerifManager.GetInstance().RunLastPieceIfMeetCondition();
        pieceGroup.ConnectEffect();
        EventSePlayer.currentSePlayer.Connect();
	}

    public void SetAllPieceGroupsParent( Transform parent ){
        _freePieceGroups.Union( _correctPosPieceGroups ).ToList().ForEach( pg =>{
            // SetParent keeps world position by default, which changes localPosition; restoring
            // the saved value keeps the same offset under the new parent.
            var originalPos = pg.transform.localPosition;
            pg.transform.SetParent( parent );
            pg.transform.localPosition = originalPos;
            pg.transform.localScale = Vector3.one;
		}
	);
}

	public void Sort()
	{
		RenderingOrderManager.GetInstance().ShuffleRenderingOrder();
		_freePieceGroups.ForEach( obj => obj.Sort() );
        SortEffectManager.GetInstance().StartEffect();

	}
   
	public void Spread()
	{       
		RenderingOrderManager.GetInstance().ShuffleRenderingOrder();
		_freePieceGroups.ForEach( obj => obj.Spread());

	}
    
	public void ShuffleFreePieceOrder()
    {   
        System.Random randomGenerator = new System.Random ();  
		_freePieceGroups = _freePieceGroups.OrderBy (p=>randomGenerator.Next ()).ToList ();
		// The steps read the free list, so they are rebuilt on the new one.
		_stepsToOutsideMap = CreateStepsToOutsideMap( _freePieceGroups );
    }

    public void MoveToCorrectPos(){
		_freePieceGroups.ForEach( obj => obj.MoveToCorrectPos() );
    }
    
    public void Init(){
		_freePieceGroups.ForEach( pg =>
            {
                if( pg != null ){ GameObject.Destroy(pg.gameObject);}
            }
        );
        _freePieceGroups.Clear();
        
        _correctPosPieceGroups.ForEach( pg =>{
            if( pg != null ){ GameObject.Destroy(pg.gameObject); }
            }
        );
        _correctPosPieceGroups.Clear();
    }

		public List<Piece> AllPieces(){
			return AllGroups().SelectMany(g => g.pieces).ToList();
			}

		public IEnumerable<PieceGroup> AllGroups(){
			return _correctPosPieceGroups.Union( _freePieceGroups );
			}
    
    public bool IsPuzzleFinish()
    {
		// Groups leave this list through CorrectPos or by being merged, so an empty list means
		// nothing is left to fit.
		return _freePieceGroups.Count==0;
    }

    public enum pieceOutsideRatio{
        // 外側にあるかどうか
        inside = 0,
        middle = 1,
        outside = 2,
        /// <summary>
        /// num counts the three real values and splits the step map into thirds.
        /// </summary>
        num = 3,
    }



	/// <summary>
	/// Layer one holds groups with any edge piece; each later layer holds remaining groups with a
	/// piece whose Id is in the previous layer's links. The loop stops at the first empty layer, so
	/// groups never reached through links are in no layer. Each layer is a deferred query,
	/// evaluated anew when read.
	/// </summary>
	IEnumerable < PieceGroup>[] CreateStepsToOutsideMap( IEnumerable<PieceGroup> pgs ){
		var steps = new List< IEnumerable < PieceGroup >>();
        //一番外側にあるもの
		var groups = pgs.Where( pg => pg.pieces.Any( p => p.IsEdge() )  );
        //外側から順にグルーピングする
		while ( groups.Count() > 0 ){
			steps.Add( groups );
			pgs = pgs.Except( groups );
            var innerIds = groups.SelectMany( pg => pg.pieces ).SelectMany( p => p.spec.links ).Distinct().ToArray();
            groups = pgs.Where( pg => pg.pieces.Any( p => innerIds.Contains( p.Id ) ) );
           } 
        return steps.ToArray();
    }





	//事前に作っておいたステップリストからピースの「外側ぺき」で指定した位置にあるピースを返す
    public PieceGroup GetRandomFreePieceGroupByOutsideRatio( pieceOutsideRatio ratio ){
        // With 9 steps, step is 3 and ratio 1 picks index 3 to 5. With 4 steps, step is 1 and
        // ratio 2 picks index 2.
        // Steps whose groups are all placed or joined are left out.
        var steps = _stepsToOutsideMap.Where( s => s.Any() ).ToArray();
        // With one step, 1/3 rounds to 0 and every ratio gives index 0. With 2 steps, step is 1
        // and ratio 2 gives index 2, cut to 1 below.
        var step = (int)Mathf.Round( steps.Count() / (float)pieceOutsideRatio.num );
        var positionIndex = step * (int)ratio + UnityEngine.Random.Range( 0, step );
        positionIndex = Mathf.Min( positionIndex, steps.Count() - 1 );
        var targetStep = steps[ positionIndex ];
        // The int overload of Range excludes its upper bound, so any group in the layer can be
        // picked.
        return targetStep.ElementAt( UnityEngine.Random.Range( 0, targetStep.Count() ) );
    }

}
}
