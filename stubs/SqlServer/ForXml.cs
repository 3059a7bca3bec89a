// Stand-in for SQL Server, so that EmployeeSerWithAttrs can run and be tested here:
// runs a SELECT ... FOR XML AUTO [, ELEMENTS] statement on SQLite and writes its rows by the FOR XML AUTO rules.
using System.Data;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using Microsoft.Data.Sqlite;

static class ForXml
{
	static readonly Regex Clause = new Regex(@"\s+FOR\s+XML\s+AUTO\s*(,\s*ELEMENTS\s*)?$", RegexOptions.IgnoreCase);

	/// <summary>
	/// Runs the statement, less its FOR XML clause, with the parameters bound,
	/// and returns the XML text (empty when there are no rows).
	/// </summary>
	public static string Run(SqliteConnection db, string statement, IEnumerable<(string Name, object Value)> parameters)
	{
		Match forXml = Clause.Match(statement);
		if (!forXml.Success)
			throw new NotSupportedException("only SELECT ... FOR XML AUTO is served: " + statement);
		bool elements = forXml.Groups[1].Success;
		string select = statement.Substring(0, forXml.Index);

		using SqliteCommand cmd = db.CreateCommand();
		cmd.CommandText = select;
		foreach (var p in parameters)
			cmd.Parameters.AddWithValue(p.Name, p.Value ?? DBNull.Value);
		using SqliteDataReader reader = cmd.ExecuteReader();

		// SQL Server names a column as the select list writes it, and its element by the table's alias
		string[] names = Regex.Match(select, @"SELECT\s+(.*?)\s+FROM\s", RegexOptions.IgnoreCase | RegexOptions.Singleline)
			.Groups[1].Value.Split(',').Select(c => Regex.Match(c, @"(\w+)\W*$").Groups[1].Value).ToArray();
		DataTable schema = reader.GetSchemaTable();
		var levels = new List<(string Element, List<int> Columns)>();
		for (int i = 0; i < reader.FieldCount; i++)
		{
			string table = (string)schema.Rows[i]["BaseTableName"];
			Match alias = Regex.Match(select, @"\b" + Regex.Escape(table) + @"\s+AS\s+(\w+)", RegexOptions.IgnoreCase);
			string element = alias.Success ? alias.Groups[1].Value : table;
			int level = levels.FindIndex(l => l.Element == element);
			if (level < 0)
			{
				level = levels.Count;
				levels.Add((element, new List<int>()));
			}
			levels[level].Columns.Add(i);
		}

		var text = new StringBuilder();
		using (XmlWriter xml = XmlWriter.Create(text, new XmlWriterSettings { ConformanceLevel = ConformanceLevel.Fragment }))
		{
			var open = new string[levels.Count][];
			int depth = 0;
			while (reader.Read())
			{
				string[][] row = levels.Select(l => l.Columns.Select(c => Value(reader, c)).ToArray()).ToArray();
				// consecutive rows with the same parent values share the parent element
				int same = 0;
				while (same < depth && same < levels.Count - 1 && open[same].SequenceEqual(row[same]))
					same++;
				for (; depth > same; depth--)
					xml.WriteEndElement();
				for (; depth < levels.Count; depth++)
				{
					xml.WriteStartElement(levels[depth].Element);
					for (int k = 0; k < row[depth].Length; k++)
					{
						if (row[depth][k] == null)
							continue;
						string name = names[levels[depth].Columns[k]];
						if (elements)
							xml.WriteElementString(name, row[depth][k]);
						else
							xml.WriteAttributeString(name, row[depth][k]);
					}
					open[depth] = row[depth];
				}
			}
		}
		return text.ToString();
	}

	static string Value(SqliteDataReader reader, int i)
	{
		if (reader.IsDBNull(i))
			return null;
		if (reader.GetDataTypeName(i).Equals("DATETIME", StringComparison.OrdinalIgnoreCase))
		{
			DateTime value = reader.GetDateTime(i);
			return value.ToString(value.Millisecond == 0 ? "yyyy-MM-ddTHH:mm:ss" : "yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture);
		}
		return Convert.ToString(reader.GetValue(i), CultureInfo.InvariantCulture);
	}
}
