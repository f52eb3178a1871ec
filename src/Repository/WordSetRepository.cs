/*
 * Supplies word sets per system language, caching one set for the most recently requested language
 * plus an English set used as the default and fallback.
 */
using ElnoDex.Model;
using UnityEngine;
using Libs;
using ElnoDex.Repository;

namespace ElnoDex.Repository
{
    public class WordSetRepository
    {

        private static WordSetRepository _instance;
        private WordSet _localizedWord;
        private WordSet _defaultWord;

        private SystemLanguage _language;

        private WordSetRepository()
        {
            _language = SystemLanguage.Unknown;
        }

        public static WordSetRepository GetInstance()
        {
            if( _instance == null )
            {
                _instance = new WordSetRepository();
            }
            return _instance;
        }

        /// <summary>
        /// Unknown returns the default, and repeating the last language returns the cached set. A
        /// new language replaces the cache; if creation yields nothing, the English default is
        /// stored and returned for that language until a different one is requested.
        /// </summary>
        public WordSet Find( SystemLanguage language )
        {
            if( language == SystemLanguage.Unknown )
            {
                return defaultWord;
            }

            if( _language == language )
            {
                return _localizedWord;
            }

            _language = language;
            return _localizedWord = WordSet.Create( language ).getOrElse( defaultWord );
        }

        public WordSet defaultWord
        {
            get
            {
                // Built on first access; get expects the English set to exist.
                return _defaultWord ?? ( _defaultWord = WordSet.Create( SystemLanguage.English ).get );
            }
        }
    }

}
