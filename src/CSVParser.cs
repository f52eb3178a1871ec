/*
 * Reads a TextAsset line by line, splits each line on underscores, and appends the pieces of every
 * line in order to one flat list.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace ElnoDex
{
    /// <summary>
    /// CSVParser
    /// CSVファイルを読み込んで"_"くぎりの文字列の配列に変換する.
    /// CSVに含まれていた改行文字が\\n文字になるが、\nに置き換える
    /// </summary>
    public static class CSVParser
    {
        public static List<string> Parse(TextAsset textAsset)
        {
            var stringReader = new StringReader(textAsset.text);
            var contents = new List<string>();
            // Peek returns -1 only at the end of the text, so the last line is read even without a
            // trailing newline.
            while (stringReader.Peek() > -1)
            {
                var line = stringReader.ReadLine();
                // "a_b" adds "a" and "b"; an empty line adds one empty string.
                var sentence = line.Split('_').ToList().Select((value) => value.Replace("\\n", "\n")).ToList();
                contents.AddRange(sentence);
            }

            return contents;
        }
    }
}
