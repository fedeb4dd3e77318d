// The SQLite side of the SQL Server stand-in: builds the database file from the project's SQL script,
// runs procedures (stored as SQLite SQL in SYS_PROCEDURES) and plain SQL, and turns the results into
// TDS COLMETADATA/ROW tokens.
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Net.Sockets;
using Microsoft.Data.Sqlite;
using SQLitePCL;

/// <summary>
/// Runs every request on one SQLite connection. Open builds the database file from the script on
/// first use, and Build stores each CREATE PROCEDURE body as text in SYS_PROCEDURES. Run executes
/// SQL in its own transaction, and Encode turns each result set into TDS tokens. Unlike SQL Server,
/// one lock serializes all calls, so sessions never run at the same time.
/// </summary>
sealed class ResultSet { public byte[] Tokens; public int Rows; }

sealed class Outcome { public List<ResultSet> Sets = new(); public int Affected; }

static class Db
{
    static readonly object Lock = new();
    static SqliteConnection conn;
    static Socket watched; // the client of the running call: an attention from it, or its hang-up, interrupts the query
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    static readonly Regex Placeholder = new(@"@[A-Za-z_][A-Za-z0-9_]*");
    static readonly Regex GoLine = new(@"^\s*GO\s*$", RegexOptions.IgnoreCase);
    static readonly Regex CreateProc = new(@"^CREATE\s+PROC(?:EDURE)?\s+(?<name>[^\s(]+)(?<decl>.*?)\bAS\b(?<body>.*)$",
        RegexOptions.IgnoreCase | RegexOptions.Singleline);
    static readonly Regex LeadingNoise = new(@"^(\s+|--[^\n]*(\n|$)|/\*.*?\*/)+", RegexOptions.Singleline);

    public static void Open(string file, string script)
    {
        bool build = !File.Exists(file);
        conn = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = file, Pooling = false }.ToString());
        conn.Open();
        Exec("PRAGMA busy_timeout = 10000");
        raw.sqlite3_progress_handler(conn.Handle, 100000, _ => watched != null && watched.Poll(0, SelectMode.SelectRead) ? 1 : 0, null);
        if (!build) return;
        try { Build(script); }
        catch { conn.Close(); SqliteConnection.ClearAllPools(); File.Delete(file); throw; }
    }

    static void Exec(string sql, SqliteTransaction tx = null)
    {
        using var cmd = conn.CreateCommand();
        cmd.Transaction = tx;
        cmd.CommandText = sql;
        cmd.ExecuteNonQuery();
    }

    // Batches separated by GO lines; "CREATE PROCEDURE name AS body" batches go to SYS_PROCEDURES, others run as is.
    static void Build(string script)
    {
        var batches = new List<string>();
        var sb = new StringBuilder();
        foreach (var line in File.ReadAllText(script).Replace("\r\n", "\n").Split('\n'))
        {
            if (GoLine.IsMatch(line)) { batches.Add(sb.ToString()); sb.Clear(); }
            else sb.Append(line).Append('\n');
        }
        batches.Add(sb.ToString());
        using var tx = conn.BeginTransaction();
        Exec("CREATE TABLE IF NOT EXISTS SYS_PROCEDURES(NAME TEXT PRIMARY KEY COLLATE NOCASE, BODY TEXT)", tx);
        int n = 0;
        foreach (var batch in batches)
        {
            n++;
            var text = LeadingNoise.Replace(batch, "");
            if (text.Trim().Length == 0) continue;
            var m = CreateProc.Match(text);
            using var cmd = conn.CreateCommand();
            cmd.Transaction = tx;
            if (m.Success)
            {
                cmd.CommandText = "INSERT OR REPLACE INTO SYS_PROCEDURES(NAME, BODY) VALUES ($n, $b)";
                cmd.Parameters.AddWithValue("$n", CleanName(m.Groups["name"].Value));
                cmd.Parameters.AddWithValue("$b", m.Groups["body"].Value.Trim());
            }
            else cmd.CommandText = batch;
            try { cmd.ExecuteNonQuery(); }
            catch (Exception e) { throw new Exception($"script batch {n} ({Head(text)}): {e.Message}", e); }
        }
        tx.Commit();
    }

    public static string Head(string s)
    {
        s = Regex.Replace(s.Trim(), @"\s+", " ");
        return s.Length > 60 ? s.Substring(0, 60) + "..." : s;
    }

    // "[dbo].[SP_X]", "dbo.SP_X ", "SP_X" -> "SP_X"
    public static string CleanName(string name)
    {
        name = name.Trim().Replace("[", "").Replace("]", "");
        // Only the last dotted part is kept, so the schema is ignored and procedures in different
        // schemas share one name, unlike SQL Server.
        int dot = name.LastIndexOf('.');
        return dot >= 0 ? name.Substring(dot + 1) : name;
    }

    public static string FindProcedure(string name)
    {
        lock (Lock)
        {
            using var cmd = conn.CreateCommand();
            cmd.CommandText = "SELECT BODY FROM SYS_PROCEDURES WHERE NAME = $n";
            cmd.Parameters.AddWithValue("$n", CleanName(name));
            return cmd.ExecuteScalar() as string;
        }
    }

    // Runs sql in one transaction; args are keyed by upper-case name with "@".
    public static Outcome Run(string sql, Dictionary<string, object> args, Socket client = null)
    {
        lock (Lock)
        {
            watched = client;
            try { return RunLocked(sql, args); } finally { watched = null; }
        }
    }

    static Outcome RunLocked(string sql, Dictionary<string, object> args)
    {
        // Each call commits on its own, and a failing statement rolls back everything the call
        // did, whereas SQL Server in autocommit mode keeps statements that already succeeded.
        using var tx = conn.BeginTransaction();
        using var cmd = conn.CreateCommand();
        cmd.Transaction = tx;
        cmd.CommandText = sql;
        // Unlike SQL Server, which rejects an undeclared variable, a placeholder with no matching
        // argument is bound to NULL.
        foreach (var spelling in Placeholder.Matches(sql).Select(m => m.Value).Distinct())
            cmd.Parameters.AddWithValue(spelling, args.TryGetValue(spelling.ToUpperInvariant(), out var v) ? v : DBNull.Value);
        var outcome = new Outcome();
        using (var reader = cmd.ExecuteReader())
        {
            do
            {
                if (reader.FieldCount == 0) continue;
                outcome.Sets.Add(Encode(reader));
            } while (reader.NextResult());
            outcome.Affected = Math.Max(0, reader.RecordsAffected);
        }
        tx.Commit();
        return outcome;
    }

    enum T { Bit, TinyInt, Int, BigInt, Float, DateTime, NVarChar, NVarCharMax }

    static ResultSet Encode(SqliteDataReader r)
    {
        int n = r.FieldCount;
        var typeNames = new string[n];
        var rows = new List<object[]>();
        for (int i = 0; i < n; i++) typeNames[i] = TypeName(r, i);
        while (r.Read())
        {
            var row = new object[n];
            r.GetValues(row);
            for (int i = 0; i < n; i++)
                if (typeNames[i] == "BLOB" && row[i] is not DBNull) typeNames[i] = TypeName(r, i);
            rows.Add(row);
        }
        var types = new T[n];
        for (int i = 0; i < n; i++) types[i] = Choose(typeNames[i], rows.Select(row => row[i]));

        var w = new Tds();
        w.U8(0x81); w.U16(n);
        for (int i = 0; i < n; i++)
        {
            w.U32(0); w.U16(0x0001); // user type, flags: nullable
            switch (types[i])
            {
                case T.Bit: w.U8(0x68); w.U8(1); break;
                case T.TinyInt: w.U8(0x26); w.U8(1); break;
                case T.Int: w.U8(0x26); w.U8(4); break;
                case T.BigInt: w.U8(0x26); w.U8(8); break;
                case T.Float: w.U8(0x6D); w.U8(8); break;
                case T.DateTime: w.U8(0x6F); w.U8(8); break;
                case T.NVarChar: w.U8(0xE7); w.U16(8000); w.Bytes(Tds.Collation); break;
                case T.NVarCharMax: w.U8(0xE7); w.U16(0xFFFF); w.Bytes(Tds.Collation); break;
            }
            var name = r.GetName(i) ?? "";
            w.BVarChar(name.Length > 128 ? name.Substring(0, 128) : name);
        }
        foreach (var row in rows)
        {
            w.U8(0xD1);
            for (int i = 0; i < n; i++) WriteValue(w, types[i], row[i]);
        }
        return new ResultSet { Tokens = w.ToArray(), Rows = rows.Count };
    }

    static string TypeName(SqliteDataReader r, int i)
    {
        try { return (r.GetDataTypeName(i) ?? "BLOB").ToUpperInvariant(); } catch { return "BLOB"; }
    }

    // Declared type first; without one GetDataTypeName gives the storage class (INTEGER/REAL/TEXT, BLOB for null).
    static T Choose(string t, IEnumerable<object> values)
    {
        if (t.Contains("BIT")) return T.Bit;
        if (t.Contains("TINYINT")) return T.TinyInt;
        if (t.Contains("BIGINT")) return T.BigInt;
        if (t.Contains("INT"))
            return values.Any(v => v is long l && (l < int.MinValue || l > int.MaxValue)) ? T.BigInt : T.Int;
        if (new[] { "FLOAT", "REAL", "DOUBLE", "NUMERIC", "DECIMAL" }.Any(t.Contains)) return T.Float;
        if (t.Contains("DATE")) return T.DateTime;
        return values.Any(v => v is not DBNull && Str(v).Length > 4000) ? T.NVarCharMax : T.NVarChar;
    }

    static void WriteValue(Tds w, T type, object v)
    {
        bool isNull = v is DBNull || v == null;
        switch (type)
        {
            case T.NVarChar:
                if (isNull) w.U16(0xFFFF);
                else { var b = Encoding.Unicode.GetBytes(Str(v)); w.U16(b.Length); w.Bytes(b); }
                return;
            case T.NVarCharMax:
                if (isNull) { w.U64(ulong.MaxValue); return; }
                var bytes = Encoding.Unicode.GetBytes(Str(v));
                w.U64((ulong)bytes.Length);
                if (bytes.Length > 0) { w.U32((uint)bytes.Length); w.Bytes(bytes); }
                w.U32(0);
                return;
        }
        if (isNull) { w.U8(0); return; }
        switch (type)
        {
            case T.Bit: w.U8(1); w.U8(ToBool(v) ? 1 : 0); break;
            case T.TinyInt: w.U8(1); w.U8((byte)ToLong(v)); break;
            case T.Int: w.U8(4); w.U32((uint)checked((int)ToLong(v))); break;
            case T.BigInt: w.U8(8); w.U64((ulong)ToLong(v)); break;
            case T.Float: w.U8(8); w.U64((ulong)BitConverter.DoubleToInt64Bits(ToDouble(v))); break;
            case T.DateTime:
                var d = v is string s ? DateTime.Parse(s, Inv, DateTimeStyles.AllowWhiteSpaces) : throw new FormatException($"not a date: {v}");
                int days = (int)(d.Date - new DateTime(1900, 1, 1)).TotalDays;
                long ticks = (long)Math.Round(d.TimeOfDay.TotalMilliseconds * 0.3);
                if (ticks >= 300L * 86400) { days++; ticks = 0; }
                w.U8(8); w.U32((uint)days); w.U32((uint)ticks);
                break;
        }
    }

    static string Str(object v) => v switch
    {
        string s => s,
        double d => d.ToString("R", Inv),
        long l => l.ToString(Inv),
        byte[] b => "0x" + Convert.ToHexString(b),
        _ => Convert.ToString(v, Inv),
    };

    static long ToLong(object v) => v switch
    {
        long l => l,
        double d => (long)Math.Round(d),
        string s when long.TryParse(s.Trim(), NumberStyles.Integer, Inv, out var l) => l,
        string s => (long)Math.Round(double.Parse(s, NumberStyles.Float, Inv)),
        _ => throw new FormatException($"not a number: {Str(v)}"),
    };

    static double ToDouble(object v) => v switch
    {
        long l => l,
        double d => d,
        string s => double.Parse(s, NumberStyles.Float, Inv),
        _ => throw new FormatException($"not a number: {Str(v)}"),
    };

    static bool ToBool(object v) => v is string s
        ? (bool.TryParse(s.Trim(), out var b) ? b : ToDouble(s) != 0)
        : ToDouble(v) != 0;
}
