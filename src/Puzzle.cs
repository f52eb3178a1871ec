/*
 * Base puzzle that holds the picture texture and a map from piece id to location name. Init
 * shuffles the rendering order, while Play and Stop do nothing here so that subclasses can drive
 * animated pictures.
 */
using UnityEngine;
using System.Collections.Generic;
using Libs;
using ElnoDex.Factory;
using ElnoDex.Service;
using ElnoDex.Repository;
using ElnoDex.Repository.SaveData;
using ElnoDex.Model;
using ElnoDex.Model.SaveData;

namespace ElnoDex {
	public class Puzzle  {
		protected Texture _texture;
		private Dictionary<int, string> _pieceLocationMap;

		public Puzzle(Texture texture, Dictionary<int, string> pieceLocationMap) {
			_texture = texture;
			_pieceLocationMap = pieceLocationMap;
		}

		public virtual void Init() {
			RenderingOrderManager.GetInstance().ShuffleRenderingOrder();
		}

		public virtual void Play() {

		}

		public virtual void Stop() {
			
		}

		public string GetLocationName(Piece piece) {
			// The dictionary indexer throws KeyNotFoundException when the piece id has no entry.
			return _pieceLocationMap[piece.Id];
		}
	}
}
