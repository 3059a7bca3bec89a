// Stand-in for SQL Server, so that EmployeeSerWithAttrs can run and be tested here:
// loads src/northwind.sql into SQLite and answers, on localhost port 1433, the parts of TDS
// that the program's client (Mono's System.Data.SqlClient) uses: PRELOGIN, LOGIN7,
// the sp_executesql RPC and the SQL batch, each statement answered as FOR XML AUTO.
using System.Net;
using System.Net.Sockets;
using System.Text;
using Microsoft.Data.Sqlite;

var db = new SqliteConnection("Data Source=:memory:");
db.Open();
using (SqliteCommand load = db.CreateCommand())
{
	load.CommandText = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "northwind.sql"));
	load.ExecuteNonQuery();
}

// the client resolves localhost to 127.0.0.1 and ::1
var listeners = new[] { new TcpListener(IPAddress.Loopback, 1433), new TcpListener(IPAddress.IPv6Loopback, 1433) };
foreach (TcpListener listener in listeners)
	listener.Start();
Console.WriteLine("SQL Server stand-in listening on localhost:1433");
await Task.WhenAll(listeners.Select(async listener =>
{
	while (true)
	{
		TcpClient client = await listener.AcceptTcpClientAsync();
		_ = Task.Run(() => Serve(client));
	}
}));

void Serve(TcpClient client)
{
	using (client)
	{
		NetworkStream stream = client.GetStream();
		try
		{
			byte[] message;
			while ((message = Receive(stream, out byte type)) != null)
			{
				switch (type)
				{
					case 0x12: Send(stream, Tds.Prelogin); break;
					case 0x10: Send(stream, Tds.LoginAck(message)); break;
					case 0x03: Send(stream, Query(Tds.RpcStatement(message, out var parameters), parameters)); break;
					case 0x01: Send(stream, Query(Tds.BatchStatement(message), [])); break;
				}
			}
		}
		catch (Exception e)
		{
			Console.Error.WriteLine(e);
		}
	}
}

byte[] Query(string statement, List<(string, object)> parameters)
{
	lock (db)
		return Tds.XmlResult(ForXml.Run(db, statement, parameters));
}

// a message is one or more packets, the last with the end-of-message bit; other status bits
// (such as the reset-connection bit of a pooled connection) change nothing here
static byte[] Receive(Stream stream, out byte type)
{
	var message = new MemoryStream();
	var header = new byte[8];
	type = 0;
	do
	{
		if (stream.ReadAtLeast(header, 8, throwOnEndOfStream: false) < 8)
			return null;
		type = header[0];
		var body = new byte[(header[2] << 8 | header[3]) - 8];
		stream.ReadExactly(body);
		message.Write(body);
	} while ((header[1] & 0x01) == 0);
	return message.ToArray();
}

// the answer goes out as tabular result packets of at most 4096 bytes, the client's smallest packet size
static void Send(Stream stream, byte[] message)
{
	int offset = 0;
	do
	{
		int length = Math.Min(4096 - 8, message.Length - offset);
		bool last = offset + length == message.Length;
		stream.Write([0x04, (byte)(last ? 0x01 : 0x00), (byte)((length + 8) >> 8), (byte)(length + 8), 0, 0, 1, 0]);
		stream.Write(message, offset, length);
		offset += length;
	} while (offset < message.Length);
}

/// <summary>
/// The TDS messages: what the client sends is read, what it needs is written.
/// </summary>
static class Tds
{
	// SQL_Latin1_General_CP1_CI_AS: LCID 0x0409 with its flags, then the sort ID
	static readonly byte[] Collation = [0x09, 0x04, 0xD0, 0x00, 0x34];

	// VERSION 16.0, ENCRYPTION not supported (so LOGIN7 arrives in clear), INSTOPT accepted
	public static readonly byte[] Prelogin =
	[
		0x00, 0, 16, 0, 6,
		0x01, 0, 22, 0, 1,
		0x02, 0, 23, 0, 1,
		0xFF,
		16, 0, 0x03, 0xE8, 0, 0,
		0x02,
		0x00,
	];

	/// <summary>LOGIN7 is accepted as it comes: database, collation and packet size, LOGINACK, DONE.</summary>
	public static byte[] LoginAck(byte[] login)
	{
		var w = new BinaryWriter(new MemoryStream(), Encoding.Unicode);
		string database = Encoding.Unicode.GetString(login, BitConverter.ToUInt16(login, 68), BitConverter.ToUInt16(login, 70) * 2);
		EnvChange(w, 1, database, "master");
		w.Write((byte)0xE3);
		w.Write((ushort)8);
		w.Write((byte)7);
		w.Write((byte)5);
		w.Write(Collation);
		w.Write((byte)0);
		EnvChange(w, 4, BitConverter.ToInt32(login, 8).ToString(), "4096");

		const string server = "SQL Server stand-in";
		w.Write((byte)0xAD);
		w.Write((ushort)(1 + 4 + 1 + server.Length * 2 + 4));
		w.Write((byte)1);
		w.Write([login[7], login[6], login[5], login[4]]);   // the client's TDS version, big-endian
		BVarChar(w, server);
		w.Write([16, 0, 0x03, 0xE8]);
		Done(w, 0, 0);
		return ((MemoryStream)w.BaseStream).ToArray();
	}

	/// <summary>sp_executesql: @stmt, @params, then the values that @params declares.</summary>
	public static string RpcStatement(byte[] rpc, out List<(string, object)> parameters)
	{
		int p = BitConverter.ToInt32(rpc, 0);              // past ALL_HEADERS
		ushort procName = BitConverter.ToUInt16(rpc, p);
		p += procName == 0xFFFF ? 4 : 2 + procName * 2;    // ProcID, or the procedure's name
		p += 2;                                            // option flags
		var values = new List<(string, object)>();
		while (p < rpc.Length)
		{
			string name = Encoding.Unicode.GetString(rpc, p + 1, rpc[p] * 2);
			p += 1 + rpc[p] * 2 + 1;                       // name, status flags
			byte type = rpc[p++];
			if (type == 0xE7)                              // NVARCHAR: max length, collation, length, text
			{
				ushort length = BitConverter.ToUInt16(rpc, p + 7);
				values.Add((name, length == 0xFFFF ? null : Encoding.Unicode.GetString(rpc, p + 9, length)));
				p += 9 + (length == 0xFFFF ? 0 : length);
			}
			else if (type == 0x26)                         // INTN: max length, length, value
			{
				int length = rpc[p + 1];
				values.Add((name, length switch
				{
					0 => null,
					1 => rpc[p + 2],
					2 => BitConverter.ToInt16(rpc, p + 2),
					4 => BitConverter.ToInt32(rpc, p + 2),
					_ => (object)BitConverter.ToInt64(rpc, p + 2),
				}));
				p += 2 + length;
			}
			else
				throw new NotSupportedException($"RPC parameter type 0x{type:X2}");
		}
		parameters = values.Skip(2).ToList();
		return (string)values[0].Item2;
	}

	public static string BatchStatement(byte[] batch)
	{
		int p = BitConverter.ToInt32(batch, 0);            // past ALL_HEADERS
		return Encoding.Unicode.GetString(batch, p, batch.Length - p);
	}

	/// <summary>
	/// The answer SQL Server gives to FOR XML: one NVARCHAR column whose rows, joined, make the XML text.
	/// </summary>
	public static byte[] XmlResult(string xml)
	{
		const int rowChars = 2033;
		var w = new BinaryWriter(new MemoryStream(), Encoding.Unicode);
		w.Write((byte)0x81);
		w.Write((ushort)1);
		w.Write(0u);                                       // user type
		w.Write((ushort)0);                                // flags
		w.Write((byte)0xE7);
		w.Write((ushort)(rowChars * 2));
		w.Write(Collation);
		BVarChar(w, "XML_F52E2B61-18A1-11d1-B105-00805F49916B");
		int rows = 0;
		for (int i = 0; i < xml.Length; i += rowChars, rows++)
		{
			byte[] text = Encoding.Unicode.GetBytes(xml.Substring(i, Math.Min(rowChars, xml.Length - i)));
			w.Write((byte)0xD1);
			w.Write((ushort)text.Length);
			w.Write(text);
		}
		Done(w, 0x10, rows);
		return ((MemoryStream)w.BaseStream).ToArray();
	}

	static void EnvChange(BinaryWriter w, byte type, string value, string old)
	{
		w.Write((byte)0xE3);
		w.Write((ushort)(1 + 1 + value.Length * 2 + 1 + old.Length * 2));
		w.Write(type);
		BVarChar(w, value);
		BVarChar(w, old);
	}

	static void BVarChar(BinaryWriter w, string s)
	{
		w.Write((byte)s.Length);
		w.Write(Encoding.Unicode.GetBytes(s));
	}

	static void Done(BinaryWriter w, ushort status, long rows)
	{
		w.Write((byte)0xFD);
		w.Write(status);
		w.Write((ushort)0xC1);                             // SELECT
		w.Write(rows);
	}
}
