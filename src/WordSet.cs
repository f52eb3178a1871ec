/*
 * Loads one language's localized texts from a JSON resource into a key-to-string table and answers
 * lookups by key. Create returns an empty Option when the load finds nothing.
 */
using System.Collections.Generic;
using UnityEngine;

using Libs;
using ElnoDex.Model;

namespace ElnoDex
{
    public class WordSet
    {
        private readonly Dictionary<string, string> _wordSet;

        private WordSet()
        {
        }

        private WordSet(Dictionary<string, string> wordSet)
        {
            _wordSet = wordSet;
        }

        /// <summary>
        /// Create is the only public way to build a WordSet, and an empty load result means no
        /// instance is made.
        /// </summary>
        public static Option<WordSet> Create(SystemLanguage language)
        {
            return LoadText(GetFilePath(language)).map(ws => new WordSet(ws));
        }

        static private string GetFilePath(SystemLanguage language)
        {
            // The language enum's name ends the path: English gives the Json directory plus
            // /i18n/English.
            return ResourceManager.GetDirectoryPath(ResourceManager.eFileType.Json) + "/i18n/" + language;
        }

        static private Option<Dictionary<string, string>> LoadText(string textPath)
        {
            var mapper = new ResourceJsonMapper<LocalizedTexts>();
            return mapper.Find(textPath).map(texts => texts.ToDictionary());
        }

        public Option<string> Get(string key)
        {
            // A missing key gives an empty Option, where the dictionary indexer alone would throw.
            return _wordSet.ContainsKey(key) ? Option.some(_wordSet[key]) : Option.empty<string>();
        }
    }
}
