// Stand-in SQL Server: the catalogs, each one SQLite database built from db/<Catalog>.sql, and the
// T-SQL that the parts send, run on SQLite.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServer
{
    /// <summary>
    /// A stored procedure of a catalog's script: its parameter names in order and its statements.
    /// </summary>
    class Procedure
    {
        public string Name;
        public List<string> Parameters = new List<string>();
        public string Body;
    }

    /// <summary>
    /// An error that goes back to the client as an ERROR token.
    /// </summary>
    class SqlError : Exception
    {
        public int Number;

        public SqlError(int number, string message) : base(message)
        {
            Number = number;
        }
    }

    /// <summary>
    /// The catalogs the stand-in serves: master and tempdb, empty, and one a script of db/.
    /// </summary>
    class Catalogs
    {
        private readonly string folder;
        private readonly Dictionary<string, string> files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public readonly Dictionary<string, Dictionary<string, Procedure>> Procedures = new Dictionary<string, Dictionary<string, Procedure>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The databases live in a folder of the port's, made anew at each start: only one
        /// stand-in listens on a port.
        /// </summary>
        public Catalogs(string scripts, int port)
        {
            folder = Path.Combine(Path.GetTempPath(), "sqlserver-stand-in-" + port);
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
            Directory.CreateDirectory(folder);
            Create("master", "");
            Create("tempdb", "");
            foreach (var script in Directory.GetFiles(scripts, "*.sql"))
                Create(Path.GetFileNameWithoutExtension(script), File.ReadAllText(script));
        }

        private void Create(string name, string script)
        {
            files[name] = Path.Combine(folder, name + ".db");
            Procedures[name] = new Dictionary<string, Procedure>(StringComparer.OrdinalIgnoreCase);
            using (var conn = Open(name))
            {
                var engine = new Engine(conn, Procedures[name]);
                script = Regex.Replace(script, @"^\s*--.*$", "", RegexOptions.Multiline);
                foreach (var batch in Regex.Split(script, @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
                {
                    var proc = Regex.Match(batch, @"^\s*CREATE\s+PROC(?:EDURE)?\s+([\w\[\]\.]+)(.*?)\bAS\b(.*)$", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                    if (proc.Success)
                    {
                        var p = new Procedure { Name = proc.Groups[1].Value.Trim('[', ']'), Body = proc.Groups[3].Value };
                        foreach (Match m in Regex.Matches(proc.Groups[2].Value, @"@\w+"))
                            p.Parameters.Add(m.Value);
                        Procedures[name][p.Name] = p;
                    }
                    else if (batch.Trim().Length > 0)
                        engine.Execute(null, batch, new Dictionary<string, object>(), false);
                }
                AddConversions(conn);
            }
        }

        /// <summary>
        /// Opens a catalog, or null where the stand-in has none of that name.
        /// </summary>
        public SqliteConnection Open(string name)
        {
            string file;
            if (!files.TryGetValue(name, out file)) return null;
            var conn = new SqliteConnection("Data Source=" + file);
            conn.Open();
            conn.CreateFunction<object, string, object>("sqlconvert", Convert, true);
            conn.CreateFunction<object, object>("day", v => IsNull(v) ? null : (object)(long)ToDate(v).Day, true);
            conn.CreateFunction<object, object>("month", v => IsNull(v) ? null : (object)(long)ToDate(v).Month, true);
            conn.CreateFunction<object, object>("year", v => IsNull(v) ? null : (object)(long)ToDate(v).Year, true);
            using (var cmd = conn.CreateCommand())
            {
                cmd.CommandText = "PRAGMA foreign_keys=ON";
                cmd.ExecuteNonQuery();
            }
            return conn;
        }

        /// <summary>
        /// SQL Server converts a string written into a datetime, money, float or bit column to
        /// that type; SQLite keeps the string. A trigger a table converts each such column of an
        /// inserted or updated row, so that dates order as dates; the rows of the script are
        /// converted once, here.
        /// </summary>
        private static void AddConversions(SqliteConnection conn)
        {
            var tables = new List<string>();
            using (var cmd = conn.CreateCommand())
            {
                cmd.CommandText = "SELECT name FROM sqlite_master WHERE type='table' AND name NOT LIKE 'sqlite%'";
                using (var r = cmd.ExecuteReader())
                    while (r.Read()) tables.Add(r.GetString(0));
            }
            foreach (var table in tables)
            {
                var sets = new List<string>();
                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandText = "PRAGMA table_info([" + table + "])";
                    using (var r = cmd.ExecuteReader())
                        while (r.Read())
                        {
                            var type = TypeOf(r.GetString(2));
                            if (type != 0x26 && type != 0xE7)
                                sets.Add("[" + r.GetString(1) + "]=sqlconvert([" + r.GetString(1) + "],'" + r.GetString(2) + "')");
                        }
                }
                if (sets.Count == 0) continue;
                var update = " BEGIN UPDATE [" + table + "] SET " + string.Join(",", sets) + " WHERE rowid=NEW.rowid; END";
                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandText = "CREATE TRIGGER [" + table + "_insert] AFTER INSERT ON [" + table + "]" + update + ";"
                        + "CREATE TRIGGER [" + table + "_update] AFTER UPDATE ON [" + table + "]" + update + ";"
                        + "UPDATE [" + table + "] SET " + string.Join(",", sets);
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// The TDS type a declared SQLite column type is sent as: int, bit, money, float,
        /// datetime, or nvarchar for the rest.
        /// </summary>
        public static byte TypeOf(string declared)
        {
            var t = (declared ?? "").ToLowerInvariant();
            if (t.Contains("char") || t.Contains("text")) return 0xE7;
            if (t.Contains("int")) return 0x26;
            if (t == "bit") return 0x68;
            if (t.Contains("money")) return 0x6E;
            if (t.Contains("float") || t.Contains("real") || t.Contains("double") || t.Contains("decimal") || t.Contains("numeric")) return 0x6D;
            if (t.Contains("date")) return 0x6F;
            return 0xE7;
        }

        public static bool IsNull(object v)
        {
            return v == null || v is DBNull;
        }

        public static object Convert(object value, string declared)
        {
            if (IsNull(value)) return null;
            var text = value as string;
            try
            {
                switch (TypeOf(declared))
                {
                    case 0x6F: return ToDate(value).ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
                    case 0x6E: return text != null && text.Trim() == "" ? 0.0 : Math.Round(System.Convert.ToDouble(value, CultureInfo.InvariantCulture), 4);
                    default: return text != null && text.Trim() == "" ? 0.0 : System.Convert.ToDouble(value, CultureInfo.InvariantCulture);
                }
            }
            catch (FormatException)
            {
                throw new SqlError(245, "Conversion failed when converting the nvarchar value '" + value + "' to data type " + declared + ".");
            }
        }

        private static readonly string[] DateFormats = { "yyyy-MM-dd HH:mm:ss.fff", "yyyy-MM-dd", "M/d/yyyy", "d-MMM-yyyy" };

        public static DateTime ToDate(object value)
        {
            if (value is DateTime d) return d;
            var text = System.Convert.ToString(value, CultureInfo.InvariantCulture).Trim();
            if (text == "") return new DateTime(1900, 1, 1);
            if (DateTime.TryParseExact(text, DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) return d;
            throw new SqlError(241, "Conversion failed when converting date and/or time from character string.");
        }
    }

    /// <summary>
    /// Runs T-SQL on one catalog's SQLite connection and writes what it returns as TDS tokens:
    /// statements split at semicolons, DELETE without FROM, EXEC of the catalog's procedures.
    /// </summary>
    class Engine
    {
        private readonly SqliteConnection conn;
        private readonly Dictionary<string, Procedure> procedures;

        public Engine(SqliteConnection conn, Dictionary<string, Procedure> procedures)
        {
            this.conn = conn;
            this.procedures = procedures;
        }

        /// <summary>
        /// Runs a batch; each statement's result set and count go to the writer (none where it is
        /// null), closed by DONE, or DONEINPROC inside a procedure or RPC.
        /// </summary>
        public void Execute(TokenWriter w, string sql, Dictionary<string, object> parameters, bool inProc)
        {
            foreach (var statement in Split(sql, ';'))
            {
                var exec = Regex.Match(statement, @"^EXEC(?:UTE)?\s+([\w\[\]\.]+)\s*(.*)$", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                if (exec.Success)
                {
                    var args = Split(exec.Groups[2].Value, ',').Select(a => Argument(a, parameters)).ToList();
                    Call(w, exec.Groups[1].Value.Trim('[', ']'), args, null);
                    continue;
                }
                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandText = Regex.Replace(statement, @"^DELETE\s+(?!FROM\b)", "DELETE FROM ", RegexOptions.IgnoreCase);
                    foreach (var p in parameters)
                        cmd.Parameters.AddWithValue(p.Key, p.Value ?? DBNull.Value);
                    try
                    {
                        // A statement's tokens join the response only once it has run through.
                        var tokens = w == null ? null : new TokenWriter();
                        using (var r = cmd.ExecuteReader())
                        {
                            long rows = r.FieldCount > 0 ? Results(tokens, r) : r.RecordsAffected;
                            tokens?.Done(inProc ? TokenWriter.DONEINPROC : TokenWriter.DONE, TokenWriter.MORE | TokenWriter.COUNT, rows);
                        }
                        w?.Bytes(tokens.ToArray());
                    }
                    catch (SqliteException e)
                    {
                        throw new SqlError(e.Message.Contains("constraint") ? 547 : 50000, e.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Runs a procedure as one unit: on an error its changes are undone and the error goes on.
        /// Arguments come by position, or by name where names are given.
        /// </summary>
        public void Call(TokenWriter w, string name, List<object> args, List<string> names)
        {
            Procedure proc;
            if (!procedures.TryGetValue(name, out proc))
                throw new SqlError(2812, "Could not find stored procedure '" + name + "'.");
            var parameters = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < proc.Parameters.Count; i++) parameters[proc.Parameters[i]] = null;
            for (int i = 0; i < args.Count && (names != null || i < proc.Parameters.Count); i++)
                parameters[names != null && names[i] != "" ? names[i] : proc.Parameters[i]] = args[i];
            Run("SAVEPOINT proc");
            try
            {
                Execute(w, proc.Body, parameters, true);
            }
            catch
            {
                Run("ROLLBACK TO proc");
                Run("RELEASE proc");
                throw;
            }
            Run("RELEASE proc");
        }

        public void Run(string sql)
        {
            using (var cmd = conn.CreateCommand())
            {
                cmd.CommandText = sql;
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// An argument of EXEC: a parameter of the batch, or a whole number.
        /// </summary>
        private static object Argument(string arg, Dictionary<string, object> parameters)
        {
            object value;
            if (arg.StartsWith("@")) return parameters.TryGetValue(arg, out value) ? value : null;
            return long.Parse(arg, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Splits at the separator where it stands outside quotes, brackets and comments.
        /// </summary>
        public static List<string> Split(string sql, char separator)
        {
            var parts = new List<string>();
            var part = new StringBuilder();
            for (int i = 0; i < sql.Length; i++)
            {
                char c = sql[i];
                char close = c == '\'' ? '\'' : c == '"' ? '"' : c == '[' ? ']' : '\0';
                if (close != '\0')
                {
                    int end = sql.IndexOf(close, i + 1);
                    while (close == '\'' && end >= 0 && end + 1 < sql.Length && sql[end + 1] == '\'')
                        end = sql.IndexOf(close, end + 2);
                    end = end < 0 ? sql.Length - 1 : end;
                    part.Append(sql, i, end - i + 1);
                    i = end;
                }
                else if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
                {
                    int end = sql.IndexOf('\n', i);
                    i = end < 0 ? sql.Length : end;
                    part.Append('\n');
                }
                else if (c == separator)
                {
                    parts.Add(part.ToString());
                    part.Clear();
                }
                else part.Append(c);
            }
            parts.Add(part.ToString());
            return parts.Select(p => p.Trim()).Where(p => p.Length > 0).ToList();
        }

        /// <summary>
        /// COLMETADATA and one ROW a record, each column typed from its declared type.
        /// </summary>
        private static long Results(TokenWriter w, SqliteDataReader r)
        {
            var types = new byte[r.FieldCount];
            if (w != null)
            {
                w.Byte(0x81);
                w.Short((ushort)r.FieldCount);
            }
            for (int i = 0; i < r.FieldCount; i++)
            {
                types[i] = Catalogs.TypeOf(r.GetDataTypeName(i));
                if (w == null) continue;
                w.Int(0);
                w.Short(0x0001);
                w.Byte(types[i]);
                if (types[i] == 0xE7)
                {
                    w.Short(8000);
                    w.Bytes(TokenWriter.Collation);
                }
                else w.Byte((byte)(types[i] == 0x68 ? 1 : types[i] == 0x26 ? 4 : 8));
                w.BVarChar(r.GetName(i));
            }
            long rows = 0;
            while (r.Read())
            {
                rows++;
                if (w == null) continue;
                w.Byte(0xD1);
                for (int i = 0; i < types.Length; i++)
                    Value(w, types[i], r.GetValue(i));
            }
            return rows;
        }

        private static void Value(TokenWriter w, byte type, object v)
        {
            if (Catalogs.IsNull(v))
            {
                if (type == 0xE7) w.Short(0xFFFF); else w.Byte(0);
                return;
            }
            var inv = CultureInfo.InvariantCulture;
            switch (type)
            {
                case 0x26:
                    w.Byte(4); w.Int(System.Convert.ToInt32(v, inv));
                    break;
                case 0x68:
                    w.Byte(1); w.Byte((byte)(System.Convert.ToDouble(v, inv) != 0 ? 1 : 0));
                    break;
                case 0x6E:
                    long money = (long)Math.Round(System.Convert.ToDecimal(Catalogs.Convert(v, "money"), inv) * 10000);
                    w.Byte(8); w.Int((int)(money >> 32)); w.Int((int)money);
                    break;
                case 0x6D:
                    w.Byte(8); w.Bytes(BitConverter.GetBytes(System.Convert.ToDouble(Catalogs.Convert(v, "float"), inv)));
                    break;
                case 0x6F:
                    var d = Catalogs.ToDate(v);
                    w.Byte(8);
                    w.Int((d.Date - new DateTime(1900, 1, 1)).Days);
                    w.Int((int)Math.Round(d.TimeOfDay.TotalMilliseconds * 0.3));
                    break;
                default:
                    var s = v is double x ? x.ToString(inv) : System.Convert.ToString(v, inv);
                    var bytes = Encoding.Unicode.GetBytes(s.Length > 4000 ? s.Substring(0, 4000) : s);
                    w.Short((ushort)bytes.Length); w.Bytes(bytes);
                    break;
            }
        }
    }
}
