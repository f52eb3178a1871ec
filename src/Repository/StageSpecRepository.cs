/*
 * Loads stage specs from JSON through the JsonRepository base, naming each file after its stage
 * id, and can collect every stage in the configured id range.
 */
using System.Collections.Generic;
using System.Linq;
using ElnoDex.Model;
using UnityEngine;

using ExtensionMethods;

namespace ElnoDex.Repository
{
    public class StageSpecRepository : JsonRepository<StageSpec>
    {
        static StageSpecRepository _instance;

        public StageSpecRepository()
        {
        }

        public static StageSpecRepository GetInstance()
        {
            return _instance ?? (_instance = new StageSpecRepository());
        }

        /// <summary>
        /// For id 3 this yields "StageSpec3".
        /// </summary>
        protected override string JsonFileName( int id )
        {
            return "StageSpec" + id;
        }

        /// <summary>
        /// Calls get on each lookup, so All needs every id in the range to have a spec.
        /// </summary>
        public List<StageSpec> All()
        {
            return Consts.STAGE_MIN.Step( Consts.STAGE_MAX )
                .Select( id => Find( id ).get )
                .ToList();
        }
    }
}
