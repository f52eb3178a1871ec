/*
 * Loads the serif list once from the base repository's id 0 record, or an empty list if absent,
 * and serves every lookup from memory.
 */
using ElnoDex.Model.Master;
using Libs;
using System.Collections.Generic;
using System.Linq;

namespace ElnoDex.Repository
{
	public class MasterSerifRepository : JsonRepository<Serifs>
	{
		private List<Serif> _serifs;

		public MasterSerifRepository()
		{
			_serifs = base.Find(0).map((Serifs e) => ToList(e.serifs)).getOrElse(Default());
		}

		private List<Serif> Default()
		{
			return new List<Serif>();
		}

		private List<Serif> ToList(Serif[] serifs)
		{
			return serifs.ToList();
		}

		protected override string JsonFileName(int id)
		{
			return "Serifs";
		}

		public Option<Serif> Find(int id)
		{
			// Linear scan: with duplicate ids the first match wins, and an unknown id gives an
			// empty option.
			Serif serif = _serifs.FirstOrDefault((Serif e) => e.id == id);
			return (serif == null) ? Option.empty<Serif>() : Option.some(serif);
		}

		public List<Serif> All()
		{
			return _serifs;
		}
	}
}
