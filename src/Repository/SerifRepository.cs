/*
 * Looks up a master serif record by id and combines it with a character id to build a Serif. The
 * result is an empty option when the master lookup finds nothing, and a single lazily created
 * instance owns the master repository.
 */
using ElnoDex.Model;
using UnityEngine;
using Libs;
using ElnoDex.Repository;

namespace ElnoDex.Repository
{
    public class SerifRepository
    {
        private static SerifRepository _instance;
        private MasterSerifRepository _masterRepo;

        private SerifRepository()
        {
            _masterRepo = new MasterSerifRepository();
        }

        public static SerifRepository GetInstance()
        {
            return ( _instance != null ) ? _instance : ( _instance = new SerifRepository() );
        }

        /// <summary>
        /// The same master record can serve several characters, because characterId only goes into
        /// the new Serif.
        /// </summary>
        public Option<Serif> Find( int id, int characterId )
        {
            var masterSerif = _masterRepo.Find( id );

            return !masterSerif.isEmpty ?
                    Option.some( new Serif( masterSerif.get,
                                            characterId ) ) :
                    Option.empty<Serif>();
        }

    }
}
