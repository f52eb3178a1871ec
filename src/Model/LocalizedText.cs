/*
 * Serializable key and text pairs for localized strings, with the array wrapper turned into a
 * key-to-text lookup by ToDictionary.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace ElnoDex.Model
{
    //ローカライズされたテキストマスター
    [Serializable]
    public class LocalizedText
    {
        public string key;
        public string text;
    }

    [Serializable]
    public class LocalizedTexts
    {
        public LocalizedText[] texts;

        public Dictionary<string, string> ToDictionary()
        {
            var result = new Dictionary<string, string>();
            foreach (var text in texts)
            {
                // Add throws ArgumentException when two entries share a key, so keys in texts must
                // be unique.
                result.Add(text.key, text.text);
            }
            return result;
        }
    }
}
