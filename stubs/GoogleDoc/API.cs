// Stands in for the SA.GoogleDoc package: cells read from data/<doc>.csv (row 1 = first line, column 1 = first field).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace SA.GoogleDoc
{
	public static class API
	{
		static Dictionary<string, List<List<string>>> cache = new Dictionary<string, List<List<string>>>();

		/// <summary>
		/// The workSheetNumber argument is ignored in this stub, so every worksheet of a document
		/// reads the same CSV, whereas the package reads the worksheet it is given.
		/// </summary>
		public static T GetValue<T>(string docName, int row, int col, int workSheetNumber = 0)
		{
			return Convert<T>(Cell(docName, row, col));
		}

		public static Dictionary<K, V> GetDictionary<K, V>(string docName, CellDictionaryRange dictionaryRange, int workSheetNumber = 0)
		{
			var result = new Dictionary<K, V>();
			CellRange range = dictionaryRange.range;
			int row = range.row, col = range.col;
			for (string key = Cell(docName, row, col); !string.IsNullOrEmpty(key); key = Cell(docName, row, col))
			{
				result[Convert<K>(key)] = GetValue<V>(docName, row + dictionaryRange.rowShift, col + dictionaryRange.colShift);
				if (range.direction == RanageDirection.Collumn) row++;
				else col++;
			}
			return result;
		}

		internal static void Drop(string docName)
		{
			cache.Remove(docName);
		}

		static T Convert<T>(string value)
		{
			if (string.IsNullOrEmpty(value))
				return default(T);
			return (T)System.Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
		}

		static string Cell(string docName, int row, int col)
		{
			List<List<string>> rows;
			if (!cache.TryGetValue(docName, out rows))
				cache[docName] = rows = Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", docName + ".csv")));
			if (row < 1 || row > rows.Count || col < 1 || col > rows[row - 1].Count)
				return null;
			return rows[row - 1][col - 1];
		}

		// RFC 4180: quoted fields may hold commas, doubled quotes and line breaks.
		static List<List<string>> Parse(string text)
		{
			text = text.Replace("\r\n", "\n");
			var rows = new List<List<string>>();
			var row = new List<string>();
			var field = new StringBuilder();
			bool quoted = false;
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if (quoted)
				{
					if (c != '"') field.Append(c);
					else if (i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); i++; }
					else quoted = false;
				}
				else if (c == '"') quoted = true;
				else if (c == ',') { row.Add(field.ToString()); field.Clear(); }
				else if (c == '\n') { row.Add(field.ToString()); field.Clear(); rows.Add(row); row = new List<string>(); }
				else field.Append(c);
			}
			if (field.Length > 0 || row.Count > 0)
			{
				row.Add(field.ToString());
				rows.Add(row);
			}
			return rows;
		}
	}
}
