// Stand-in for Microsoft SQL Server: a minimal TDS listener on 127.0.0.1 that runs BusMap's stored procedures on SQLite.
// Speaks just enough TDS 7.4 for System.Data.SqlClient: PRELOGIN (no encryption), LOGIN7 (any user),
// SQL batches, RPC calls (procedures and sp_executesql), attention and transaction-manager requests.
// Usage: dotnet SqlServerStub.dll <port> <database-file> <sql-script>
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// Accepts TCP clients on the loopback port and gives each one a thread and a session id, the first
/// being 52. It reassembles request messages from packets and hands them to Session, which
/// dispatches by message type, lets Db do the work and answers through Tds. Requests on one
/// connection are handled strictly one after another.
/// </summary>
static class Program
{
    static int nextSpid = 51;

    static int Main(string[] args)
    {
        if (args.Length != 3) { Console.Error.WriteLine("usage: SqlServerStub <port> <database-file> <sql-script>"); return 2; }
        int port = int.Parse(args[0], CultureInfo.InvariantCulture);
        try { Db.Open(args[1], args[2]); }
        catch (Exception e) { Console.Error.WriteLine("cannot open database: " + e.Message); return 1; }
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine($"listening on {port}");
        while (true)
        {
            var client = listener.AcceptTcpClient();
            int spid = Interlocked.Increment(ref nextSpid);
            new Thread(() => Serve(client, spid)) { IsBackground = true }.Start();
        }
    }

    static void Serve(TcpClient client, int spid)
    {
        using var _ = client;
        client.NoDelay = true;
        var s = client.GetStream();
        var session = new Session { Stream = s, Socket = client.Client, Spid = spid };
        try
        {
            while (true)
            {
                var (type, msg) = ReadMessage(s);
                if (msg == null) return;
                session.Handle(type, msg);
            }
        }
        catch (IOException) { }
        catch (Exception e) { Console.Error.WriteLine($"connection {spid}: {e}"); }
    }

    // Reassembles one message from packets until the EOM bit (status 0x01); reset-connection bits are ignored.
    static (byte, byte[]) ReadMessage(Stream s)
    {
        var data = new MemoryStream();
        var header = new byte[8];
        while (true)
        {
            if (!ReadFull(s, header, 8)) return (0, null);
            int len = header[2] << 8 | header[3];
            if (len < 8) throw new IOException("bad packet length");
            var body = new byte[len - 8];
            if (!ReadFull(s, body, body.Length)) return (0, null);
            data.Write(body);
            if ((header[1] & 0x01) != 0) return (header[0], data.ToArray());
        }
    }

    static bool ReadFull(Stream s, byte[] buf, int n)
    {
        int got = 0;
        while (got < n)
        {
            int k = s.Read(buf, got, n - got);
            if (k == 0) return false;
            got += k;
        }
        return true;
    }
}

sealed class Session
{
    public Stream Stream;
    public Socket Socket;
    public int Spid;
    int packetSize = 4096;
    static readonly Regex ProcText = new(@"^(?:EXEC(?:UTE)?\s+)?(?<name>[\w\[\]\.]+)\s*;?$", RegexOptions.IgnoreCase);

    public void Handle(byte type, byte[] msg)
    {
        switch (type)
        {
            case 0x12: Send(PreLogin()); break;
            case 0x10: Send(Login(msg)); break;
            case 0x01: Send(Batch(msg)); break;
            case 0x03: Send(Rpc(msg)); break;
            case 0x06: { var w = new Tds(); w.Done(0xFD, 0x20, 0, 0); Send(w.ToArray()); break; }
            case 0x0E: Send(TransactionManager(msg)); break;
            default: { var w = new Tds(); w.Error($"unsupported TDS message type 0x{type:X2}", ""); w.Done(0xFD, 0x02, 0, 0); Send(w.ToArray()); break; }
        }
    }

    // Splits a response into packets of the negotiated size (type 0x04, EOM on the last).
    void Send(byte[] payload)
    {
        int chunk = packetSize - 8, off = 0;
        byte id = 1;
        do
        {
            int n = Math.Min(chunk, payload.Length - off);
            bool last = off + n >= payload.Length;
            var pkt = new byte[n + 8];
            pkt[0] = 0x04; pkt[1] = (byte)(last ? 0x01 : 0x00);
            pkt[2] = (byte)((n + 8) >> 8); pkt[3] = (byte)(n + 8);
            pkt[4] = (byte)(Spid >> 8); pkt[5] = (byte)Spid; pkt[6] = id++;
            Buffer.BlockCopy(payload, off, pkt, 8, n);
            Stream.Write(pkt, 0, pkt.Length);
            off += n;
        } while (off < payload.Length);
        Stream.Flush();
    }

    static byte[] PreLogin()
    {
        // options: VERSION, ENCRYPTION (2 = not supported), INSTOPT, THREADID, MARS (off); then the data
        byte[][] data = { new byte[] { 11, 0, 0x0C, 0x38, 0, 0 }, new byte[] { 0x02 }, new byte[] { 0 }, new byte[4], new byte[] { 0 } };
        var w = new Tds();
        int offset = data.Length * 5 + 1;
        for (int i = 0; i < data.Length; i++)
        {
            w.U8(i); w.U8(offset >> 8); w.U8(offset); w.U8(0); w.U8(data[i].Length);
            offset += data[i].Length;
        }
        w.U8(0xFF);
        foreach (var d in data) w.Bytes(d);
        return w.ToArray();
    }

    byte[] Login(byte[] m)
    {
        int requested = BitConverter.ToInt32(m, 8);
        // Only the packet size and the database name are read from LOGIN7; the name is merely
        // echoed in the ENVCHANGE, and every database name uses the same SQLite file.
        int ibDb = BitConverter.ToUInt16(m, 68), cchDb = BitConverter.ToUInt16(m, 70);
        string db = cchDb > 0 ? Encoding.Unicode.GetString(m, ibDb, cchDb * 2) : "BusMap";
        int size = requested >= 512 && requested <= 32767 ? requested : 4096;
        var w = new Tds();
        w.EnvChange(1, db, "master");
        w.U8(0xE3); w.U16(3 + Tds.Collation.Length); w.U8(7); w.U8(Tds.Collation.Length); w.Bytes(Tds.Collation); w.U8(0);
        w.EnvChange(2, "us_english", "");
        var prog = "Microsoft SQL Server";
        w.U8(0xAD); w.U16(1 + 4 + 1 + prog.Length * 2 + 4);
        w.U8(1); w.U8(0x74); w.U8(0); w.U8(0); w.U8(0x04); // interface SQL_TSQL, TDS 7.4 (big-endian on the wire)
        w.BVarChar(prog);
        w.U8(11); w.U8(0); w.U8(0x0C); w.U8(0x38);
        w.EnvChange(4, size.ToString(CultureInfo.InvariantCulture), packetSize.ToString(CultureInfo.InvariantCulture));
        w.Done(0xFD, 0, 0, 0);
        packetSize = size;
        return w.ToArray();
    }

    byte[] Batch(byte[] m)
    {
        var r = new TdsReader(m);
        r.SkipAllHeaders();
        string text = Encoding.Unicode.GetString(m, r.Pos, m.Length - r.Pos);
        var w = new Tds();
        string label = "(sql) " + Db.Head(text);
        try
        {
            var pm = ProcText.Match(text.Trim());
            string body = pm.Success ? Db.FindProcedure(pm.Groups["name"].Value) : null;
            if (body != null) label = Db.CleanName(pm.Groups["name"].Value);
            var o = Db.Run(body ?? text, new Dictionary<string, object>(), Socket);
            foreach (var set in o.Sets) { w.Bytes(set.Tokens); w.Done(0xFD, 0x11, 0xC1, set.Rows); }
            w.Done(0xFD, 0x10, 0, o.Affected);
            Console.WriteLine(label);
        }
        catch (Exception e)
        {
            Console.WriteLine($"{label} -> error: {e.Message}");
            w = new Tds();
            w.Error(e.Message, label);
            w.Done(0xFD, 0x02, 0, 0);
        }
        return w.ToArray();
    }

    byte[] Rpc(byte[] m)
    {
        var r = new TdsReader(m);
        var w = new Tds();
        r.SkipAllHeaders();
        while (r.Pos < m.Length)
        {
            string name = "?";
            var call = new Tds();
            bool last = true;
            try
            {
                int nameLen = r.U16();
                if (nameLen == 0xFFFF) { int id = r.U16(); name = id == 10 ? "sp_executesql" : "procid " + id; }
                else name = r.Ucs(nameLen);
                r.U16(); // option flags
                var args = new List<(string Name, object Value)>();
                while (r.Pos < m.Length && m[r.Pos] != 0xFF && m[r.Pos] != 0x80 && m[r.Pos] != 0xFE)
                {
                    string pname = r.Ucs(r.U8());
                    r.U8(); // status flags
                    args.Add((pname.Trim().ToUpperInvariant(), r.Value()));
                }
                if (r.Pos < m.Length) { r.Pos++; last = r.Pos >= m.Length; }

                string sql;
                if (name == "sp_executesql")
                {
                    if (args.Count == 0 || args[0].Value is not string stmt) throw new Exception("sp_executesql: no statement");
                    // Only the statement and the parameter declaration list are dropped; the
                    // declared types are never checked, and the remaining arguments bind by name.
                    args.RemoveRange(0, Math.Min(2, args.Count));
                    var pm = ProcText.Match(stmt.Trim());
                    string body = pm.Success ? Db.FindProcedure(pm.Groups["name"].Value) : null;
                    name = body != null ? Db.CleanName(pm.Groups["name"].Value) : "(sql) " + Db.Head(stmt);
                    sql = body ?? stmt;
                }
                else
                {
                    sql = Db.FindProcedure(name) ?? throw new Exception($"Could not find stored procedure '{name.Trim()}'.");
                    name = Db.CleanName(name);
                }
                var dict = new Dictionary<string, object>();
                foreach (var (k, v) in args) dict[k] = v;
                var o = Db.Run(sql, dict, Socket);
                foreach (var set in o.Sets) { call.Bytes(set.Tokens); call.Done(0xFF, 0x11, 0xC1, set.Rows); }
                // Unlike SQL Server, the return status is always 0 and no output parameter values
                // are sent back.
                call.U8(0x79); call.U32(0); // RETURNSTATUS 0
                call.Done(0xFE, (ushort)(0x10 | (last ? 0 : 0x01)), 0, o.Affected);
                Console.WriteLine(name);
                w.Bytes(call.ToArray());
            }
            catch (Exception e)
            {
                Console.WriteLine($"{name} -> error: {e.Message}");
                w.Error(e.Message, name);
                w.Done(0xFE, 0x02, 0, 0);
                break; // the rest of the message cannot be parsed reliably
            }
        }
        return w.ToArray();
    }

    static byte[] TransactionManager(byte[] m)
    {
        var r = new TdsReader(m);
        r.SkipAllHeaders();
        int request = r.U16();
        var w = new Tds();
        var id = new byte[] { 1, 0, 0, 0, 0, 0, 0, 0 };
        // No transaction is actually opened: begin, commit and rollback only get a fixed
        // descriptor back, and each call still commits on its own in Db.Run, so a rollback from
        // the client undoes nothing.
        if (request == 5) { w.U8(0xE3); w.U16(11); w.U8(8); w.U8(8); w.Bytes(id); w.U8(0); }                  // begin
        else if (request == 7 || request == 8) { w.U8(0xE3); w.U16(11); w.U8(request == 7 ? 9 : 10); w.U8(0); w.U8(8); w.Bytes(id); } // commit / rollback
        w.Done(0xFD, 0, 0, 0);
        return w.ToArray();
    }
}

// Little-endian token writer.
sealed class Tds
{
    public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // SQL_Latin1_General_CP1_CI_AS
    readonly MemoryStream ms = new();
    public void U8(int v) => ms.WriteByte((byte)v);
    public void U16(int v) { U8(v); U8(v >> 8); }
    public void U32(uint v) { U16((int)(v & 0xFFFF)); U16((int)(v >> 16)); }
    public void U64(ulong v) { U32((uint)v); U32((uint)(v >> 32)); }
    public void Bytes(byte[] b) => ms.Write(b, 0, b.Length);
    public void BVarChar(string s) { U8(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
    public void UsVarChar(string s) { U16(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
    public byte[] ToArray() => ms.ToArray();

    public void EnvChange(int type, string newValue, string oldValue)
    {
        U8(0xE3); U16(3 + 2 * (newValue.Length + oldValue.Length)); U8(type);
        BVarChar(newValue); BVarChar(oldValue);
    }

    public void Done(int token, ushort status, ushort curCmd, long count)
    {
        U8(token); U16(status); U16(curCmd); U64((ulong)count);
    }

    public void Error(string message, string proc)
    {
        if (message.Length > 4000) message = message.Substring(0, 4000);
        if (proc.Length > 128) proc = proc.Substring(0, 128);
        const string server = "BusMapStub";
        U8(0xAA);
        U16(4 + 1 + 1 + 2 + message.Length * 2 + 1 + server.Length * 2 + 1 + proc.Length * 2 + 4);
        U32(50000); U8(1); U8(16);
        UsVarChar(message); BVarChar(server); BVarChar(proc);
        U32(1);
    }
}

// Reads the client's little-endian request data, including RPC parameter values.
sealed class TdsReader
{
    readonly byte[] b;
    public int Pos;
    public TdsReader(byte[] data) { b = data; }
    public int U8() => b[Pos++];
    public int U16() { int v = BitConverter.ToUInt16(b, Pos); Pos += 2; return v; }
    public uint U32() { uint v = BitConverter.ToUInt32(b, Pos); Pos += 4; return v; }
    public ulong U64() { ulong v = BitConverter.ToUInt64(b, Pos); Pos += 8; return v; }
    public byte[] Take(int n) { var r = b.AsSpan(Pos, n).ToArray(); Pos += n; return r; }
    public string Ucs(int chars) => Encoding.Unicode.GetString(Take(chars * 2));

    // ALL_HEADERS starts with its total length (which includes the length field itself).
    public void SkipAllHeaders()
    {
        if (b.Length >= 4) { uint total = BitConverter.ToUInt32(b, 0); if (total >= 4 && total <= b.Length) Pos = (int)total; }
    }

    static readonly DateTime Epoch = new(1900, 1, 1);
    static string Date(DateTime d) => d.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);

    static object Fixed(int type, byte[] v) => type switch
    {
        0x26 or 0x30 or 0x34 or 0x38 or 0x7F => v.Length switch
        {
            1 => (long)v[0], 2 => (long)BitConverter.ToInt16(v), 4 => (long)BitConverter.ToInt32(v), _ => BitConverter.ToInt64(v)
        },
        0x68 or 0x32 => (long)(v[0] != 0 ? 1 : 0),
        0x6D or 0x3B or 0x3E => v.Length == 4 ? (double)BitConverter.ToSingle(v) : BitConverter.ToDouble(v),
        0x6F or 0x3D or 0x3A => v.Length == 4
            ? Date(Epoch.AddDays(BitConverter.ToUInt16(v, 0)).AddMinutes(BitConverter.ToUInt16(v, 2)))
            : Date(Epoch.AddDays(BitConverter.ToInt32(v, 0)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(v, 4) * 10 / 3.0))),
        _ => throw new NotSupportedException($"parameter type 0x{type:X2}"),
    };

    static object Text(int type, byte[] v) => type is 0xE7 or 0xEF or 0x63 ? Encoding.Unicode.GetString(v)
        : type is 0xA7 or 0xAF or 0x23 ? Encoding.Latin1.GetString(v) : v;

    // TYPE_INFO followed by the value; returns long, double, string, byte[] or DBNull.
    public object Value()
    {
        int type = U8();
        switch (type)
        {
            case 0x30: case 0x32: return Fixed(type, Take(1));
            case 0x34: return Fixed(type, Take(2));
            case 0x38: case 0x3B: case 0x3A: return Fixed(type, Take(4));
            case 0x7F: case 0x3E: case 0x3D: return Fixed(type, Take(8));
            case 0x26: case 0x68: case 0x6D: case 0x6F:
            {
                U8(); int len = U8();
                return len == 0 ? DBNull.Value : Fixed(type, Take(len));
            }
            case 0x6A: case 0x6C: // DECIMALN / NUMERICN
            {
                U8(); U8(); int scale = U8(); int len = U8();
                if (len == 0) return DBNull.Value;
                int sign = U8();
                var mag = new System.Numerics.BigInteger(Take(len - 1), isUnsigned: true);
                return (sign == 1 ? 1 : -1) * (double)mag / Math.Pow(10, scale);
            }
            case 0xE7: case 0xA7: case 0xEF: case 0xAF: case 0xA5: case 0xAD:
            {
                int max = U16();
                if (type is not (0xA5 or 0xAD)) Take(5); // collation
                if (max == 0xFFFF) return Plp(type);
                int len = U16();
                return len == 0xFFFF ? DBNull.Value : Text(type, Take(len));
            }
            case 0x63: case 0x23: case 0x22: // NTEXT, TEXT, IMAGE
            {
                U32();
                if (type != 0x22) Take(5);
                uint len = U32();
                return len == 0xFFFFFFFF ? DBNull.Value : Text(type, Take((int)len));
            }
            default: throw new NotSupportedException($"parameter type 0x{type:X2}");
        }
    }

    object Plp(int type)
    {
        ulong total = U64();
        if (total == ulong.MaxValue) return DBNull.Value;
        var data = new MemoryStream();
        for (uint chunk = U32(); chunk != 0; chunk = U32()) data.Write(Take((int)chunk));
        return Text(type, data.ToArray());
    }
}
