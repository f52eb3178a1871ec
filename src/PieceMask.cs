/*
 * Records up to five piece ids in the integer properties of a RawImage's shader material, with 0
 * marking an empty slot. The constructor clears every slot, and Add writes each new id into a free
 * one.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace ElnoDex {
	public class PieceMask {
		public  static readonly string[] ShaderProperties = new string[] {
			"_Piece1",
			"_Piece2",
			"_Piece3",
			"_Piece4",
			"_Piece5"
		};

		private readonly Material _material;
		private readonly Dictionary<string, int> _maskValues;

		public PieceMask(GameObject gameObject) {
			_material = gameObject.GetComponent<UnityEngine.UI.RawImage>().material;
			_maskValues = new Dictionary<string, int>();

			foreach (string maskPropertyName in ShaderProperties) {
				_material.SetInt(maskPropertyName, 0);
				_maskValues[maskPropertyName] = 0;
			}
		}

		public void Add(Model.PieceId pieceId) {
			var id = pieceId.ToInt();
			// An id already held in any slot is not stored twice.
			if (_maskValues.Any(kv => kv.Value == id)) {
				return;
			}

			var freeSlot = _maskValues.FirstOrDefault(kv => kv.Value == 0);
			// When all five slots hold ids, FirstOrDefault returns a default pair with a null key,
			// so the id is dropped.
			if (freeSlot.Key == null) {
				return;
			}

			_maskValues[freeSlot.Key] = id;
			_material.SetInt(freeSlot.Key, id);
		}
	}
}
