using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

/// <summary>
/// One product table read from a CSV file: the first line names the columns, each further line is
/// a row keyed by them. Fields are separated by ';'; numbers are read the same in every culture.
/// </summary>
public class EcoItemElementCalcInfo
{
	private string csvPath;
	private List<Dictionary<string, object>> list;

	public EcoItemElementCalcInfo(string _csvPath)
	{
		this.csvPath = _csvPath;
	}

	/// <summary>
	/// Null until the table is loaded.
	/// </summary>
	public List<Dictionary<string, object>> List
	{
		get
		{
			return list;
		}
	}

	public IEnumerator loadAndParseTBLAsync()
	{
		string[] lines = File.ReadAllLines(this.csvPath);
		yield return null;

		string[] header = lines[0].Split(';');
		List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
		for (int i = 1; i < lines.Length; i++) {
			if (lines[i].Trim().Length == 0) {
				continue;
			}
			string[] fields = lines[i].Split(';');
			Dictionary<string, object> row = new Dictionary<string, object>();
			for (int c = 0; c < header.Length && c < fields.Length; c++) {
				float number;
				if (float.TryParse(fields[c].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out number)) {
					row[header[c].Trim()] = number;
				} else {
					row[header[c].Trim()] = fields[c].Trim();
				}
			}
			rows.Add(row);
		}
		this.list = rows;
	}
}
