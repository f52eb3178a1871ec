using System.Collections.Generic;
using System.Linq;
using ElnoDex.Repository;

namespace ElnoDex.Model
{
    /// <summary>
    /// A character of the puzzle screens over its master. Every member reads the master, so a
    /// character built from an unknown id (a null master) cannot be shown.
    /// </summary>
    public class Character
    {
        private readonly Master.Character _master;

        public Character(Master.Character master)
        {
            _master = master;
        }

        public int id
        {
            get { return _master.id; }
        }

        /// <summary>
        /// The image names are this plus "_0" (normal) and "_1" (smile).
        /// </summary>
        public string TextureName
        {
            get { return _master.image_name; }
        }

        /// <summary>
        /// The lines listed in serif_ids; ids without a line in the master are left out.
        /// </summary>
        public IEnumerable<Serif> GetSerifs()
        {
            var repo = SerifRepository.GetInstance();
            return _master.serif_ids
                .Select(serifId => repo.Find(serifId, _master.id))
                .Where(serif => serif.nonEmpty)
                .Select(serif => serif.get)
                .ToList();
        }
    }
}
