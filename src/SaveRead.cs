using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace CSVDemo
{
    /// <summary>
    /// Reads a CSV table into rows of cells, header rows included. Lines split on '\n' (a '\r'
    /// before it is dropped), blank lines are skipped, cells split on ','; quotes mean nothing.
    /// </summary>
    public class SaveRead
    {
        /// <summary>
        /// The table Resources/table.csv; no rows when it is missing.
        /// </summary>
        public static List<string[]> ReadCSV(string table)
        {
            TextAsset textAsset = Resources.Load<TextAsset>(table);
            if (textAsset == null)
            {
                Debug.LogError("SaveRead: no table " + table);
                return new List<string[]>();
            }
            return ReadCSVText(textAsset.text);
        }

        /// <summary>
        /// The table in the file at path; no rows when the file is missing.
        /// </summary>
        public static List<string[]> ReadCSVWithFile(string path)
        {
            if (!File.Exists(path))
            {
                Debug.LogError("SaveRead: no file " + path);
                return new List<string[]>();
            }
            return ReadCSVText(File.ReadAllText(path));
        }

        private static List<string[]> ReadCSVText(string text)
        {
            List<string[]> rows = new List<string[]>();
            // A UTF-8 byte order mark left at the start would stick to the first cell.
            text = text.TrimStart('\uFEFF');
            foreach (string line in text.Split('\n'))
            {
                string row = line.TrimEnd('\r');
                if (row.Trim().Length == 0)
                {
                    continue;
                }
                rows.Add(row.Split(','));
            }
            return rows;
        }
    }
}
