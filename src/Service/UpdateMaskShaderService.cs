using System.Collections.Generic;
using System.Linq;
using ElnoDex.Model;

namespace ElnoDex.Service
{
	/// <summary>
	/// A piece's mask slots hold its own id (_Piece1), then the ids of the linked pieces that lie
	/// joined beside it, so it also draws their edge pixels and no seam shows between them.
	/// </summary>
	public class UpdateMaskShaderService
	{
		public static readonly UpdateMaskShaderService Instance = new UpdateMaskShaderService();

		/// <summary>
		/// pieces: every piece of the group after the join.
		/// </summary>
		public void UpdateByConnect(List<Piece> pieces)
		{
			AddLinkedMasks(pieces, pieces);
		}

		/// <summary>
		/// pieces: the group just fixed, which already counts among the placed groups. They and the
		/// placed pieces beside them add each other.
		/// </summary>
		public void UpdateByFix(List<Piece> pieces)
		{
			var fixedPieces = PieceManager.GetInstance().correctPosPieceGroups.SelectMany(g => g.pieces).ToList();
			AddLinkedMasks(pieces, fixedPieces);
			AddLinkedMasks(fixedPieces, pieces);
		}

		private void AddLinkedMasks(List<Piece> targets, List<Piece> neighbours)
		{
			foreach (var piece in targets)
			{
				foreach (var neighbour in neighbours.Where(n => piece.spec.links.Contains(n.Id)))
				{
					piece.AddMask(new PieceId(neighbour.Id));
				}
			}
		}
	}
}
