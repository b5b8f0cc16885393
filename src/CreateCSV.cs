/*
 * Merges several key-value localization assets into one UTF-8 CSV at
 * Assets/Resources/Localization.txt. The file has a KEY column followed by one column per asset,
 * in array order.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;


public class CreateCSV : MonoBehaviour
{
	public TextAsset[] assets;

	Dictionary<string, string> ReadDictionary (TextAsset asset)
	{
		ByteReader reader = new ByteReader(asset);
		return reader.ReadDictionary();
	}

	/// <summary>
	/// Stores value in column index of the key's row. The first time a key is seen, its row is
	/// created with max empty cells.
	/// </summary>
	void Assign (Dictionary<string, string[]> full, string key, string value, int index, int max)
	{
        if (!full.ContainsKey(key))
        {
            full[key] = new string[max];
        }
        full[key][index] = value;
	}

	[ContextMenu("Execute")]
	public void Execute ()
	{
		var full = new Dictionary<string, string[]>();

		for (int i = 0; i < assets.Length; ++i)
		{
			var dict = ReadDictionary(assets[i]);

			foreach (var kv in dict) 
				Assign(full, kv.Key, kv.Value, i, assets.Length);
		}

		var writer = new StringWriter();
        writer.Write("KEY");

        for (int i = 0; i < assets.Length; ++i) writer.Write("," + assets[i].name);
        writer.Write("\n");

        foreach (var kv in full)
		{
			writer.Write("\"" + kv.Key.Replace("\"", "\"\"") + "\"");

			for (int i = 0; i < assets.Length; ++i) 
			{
				string val = kv.Value[i];
				// A key missing from an asset falls back to the key itself. For example, with
				// assets A and B and key Hi present only in B as Hallo, the row is
				// "Hi","Hi","Hallo".
				if (string.IsNullOrEmpty(val)) val = kv.Key;
				// Newlines are escaped so every key stays on a single CSV row, and quotes inside
				// values are doubled as CSV escapes them.
				writer.Write(",\"" + val.Replace("\"", "\"\"").Replace("\n", "\\n") + "\"");
			}

			writer.Write("\n");
		}

		var tw = new StreamWriter("Assets/Resources/Localization.txt", false, System.Text.Encoding.UTF8);
        tw.Write(writer.ToString());
        tw.Flush();
        tw.Close();
	}
}
