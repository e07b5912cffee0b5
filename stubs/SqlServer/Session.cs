// Stand-in SQL Server: one client connection, from PRELOGIN and LOGIN7 through SQL batches, RPC
// requests, transaction manager requests and attention.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using Microsoft.Data.Sqlite;

namespace SqlServer
{
    /// <summary>
    /// Reads one TDS message at a time and answers each with one reply: LOGIN7 opens the catalog's
    /// SQLite connection and Engine, which every later batch, RPC and transaction request then
    /// uses, so a failed login ends the session.
    /// </summary>
    class Session
    {
        private readonly TcpClient client;
        private readonly Catalogs catalogs;
        private readonly TdsStream io;
        private SqliteConnection conn;
        private Engine engine;
        private long transaction, transactions;
        private int packetSize;

        public Session(TcpClient client, Catalogs catalogs)
        {
            this.client = client;
            this.catalogs = catalogs;
            io = new TdsStream(client.GetStream());
        }

        public void Run()
        {
            try
            {
                TdsMessage m;
                while ((m = io.Read()) != null)
                {
                    // A pooled connection handed out again asks for a reset: an open transaction ends.
                    if ((m.Status & 0x18) != 0 && transaction != 0) EndTransaction("ROLLBACK");
                    var w = new TokenWriter();
                    switch (m.Type)
                    {
                        case 0x12: io.Write(0x04, Prelogin()); continue;
                        case 0x10: Login(m.Data, w); break;
                        case 0x01: Guard(w, TokenWriter.DONE, () => engine.Execute(w, Encoding.Unicode.GetString(m.Data, Headers(m.Data), m.Data.Length - Headers(m.Data)), new Dictionary<string, object>(), false)); break;
                        case 0x03: Guard(w, TokenWriter.DONEPROC, () => Rpc(m.Data, w)); break;
                        case 0x0E: Guard(w, TokenWriter.DONE, () => TransactionManager(m.Data, w)); break;
                        case 0x06: w.Done(TokenWriter.DONE, TokenWriter.ATTN, 0); break;
                        default: continue;
                    }
                    io.Write(0x04, w.ToArray());
                    if (engine == null) break;
                    if (packetSize > 0) io.PacketSize = packetSize;
                }
            }
            catch (IOException)
            {
            }
            finally
            {
                conn?.Dispose();
                client.Close();
            }
        }

        private static int Headers(byte[] d)
        {
            return BitConverter.ToInt32(d, 0);
        }

        /// <summary>
        /// Writes the request's tokens and a closing DONE, or the error and a DONE that marks it.
        /// </summary>
        private void Guard(TokenWriter w, byte done, Action request)
        {
            try
            {
                request();
            }
            catch (Exception e) when (e is SqlError || e is SqliteException)
            {
                var error = e as SqlError;
                // Every SQLite failure is reported as error 50000 at severity 16, where SQL Server
                // would give its own error number for each fault.
                w.Error(error != null ? error.Number : 50000, 16, e.Message);
                w.Done(done, TokenWriter.ERROR, 0);
                return;
            }
            w.Done(done, 0, 0);
        }

        /// <summary>
        /// Version, encryption not supported (so the login arrives in clear), instance accepted,
        /// thread id, no MARS.
        /// </summary>
        private static byte[] Prelogin()
        {
            return new byte[] {
                0x00, 0, 26, 0, 6, 0x01, 0, 32, 0, 1, 0x02, 0, 33, 0, 1, 0x03, 0, 34, 0, 4, 0x04, 0, 38, 0, 1, 0xFF,
                11, 0, 0x08, 0x34, 0, 0, 0x02, 0x00, 0, 0, 0, 0, 0x00 };
        }

        /// <summary>
        /// Any user and password are accepted, and an integrated login unchecked; the catalog
        /// named must exist.
        /// </summary>
        private void Login(byte[] d, TokenWriter w)
        {
            int offset = d[68] | d[69] << 8, length = d[70] | d[71] << 8;
            string database = Encoding.Unicode.GetString(d, offset, length * 2);
            // An empty catalog name means master here, while SQL Server would use the login's
            // default database.
            if (database == "") database = "master";
            conn = catalogs.Open(database);
            if (conn == null)
            {
                w.Error(4060, 11, "Cannot open database \"" + database + "\" requested by the login. The login failed.");
                w.Done(TokenWriter.DONE, TokenWriter.ERROR, 0);
                return;
            }
            engine = new Engine(conn, catalogs.Procedures[database]);
            packetSize = BitConverter.ToInt32(d, 8);
            w.EnvChange(1, database, "master");
            w.EnvChange(7, TokenWriter.Collation, new byte[0]);
            w.LoginAck(new[] { d[7], d[6], d[5], d[4] });
            w.EnvChange(4, packetSize.ToString(), io.PacketSize.ToString());
            w.Done(TokenWriter.DONE, 0, 0);
        }

        /// <summary>
        /// sp_executesql runs its statement with the parameters after the declaration; any other
        /// name is a procedure of the catalog.
        /// </summary>
        private void Rpc(byte[] d, TokenWriter w)
        {
            int pos = Headers(d), length = d[pos] | d[pos + 1] << 8;
            pos += 2;
            string name;
            if (length == 0xFFFF)
            {
                name = d[pos] == 10 ? "sp_executesql" : "#" + d[pos];
                pos += 2;
            }
            else
            {
                name = Encoding.Unicode.GetString(d, pos, length * 2);
                pos += length * 2;
            }
            pos += 2;
            var names = new List<string>();
            var values = new List<object>();
            while (pos < d.Length && d[pos] != 0x80 && d[pos] != 0xFF)
            {
                int n = d[pos++];
                names.Add(Encoding.Unicode.GetString(d, pos, n * 2));
                pos += n * 2 + 1;
                values.Add(Value(d, ref pos));
            }
            if (name.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
            {
                var parameters = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                for (int i = 2; i < values.Count; i++) parameters[names[i]] = values[i];
                engine.Execute(w, (string)values[0], parameters, true);
            }
            else engine.Call(w, name, values, names);
            w.ReturnStatus(0);
        }

        /// <summary>
        /// A parameter's TYPE_INFO and value, for the types the parts send: int and nvarchar.
        /// </summary>
        private static object Value(byte[] d, ref int pos)
        {
            byte type = d[pos++];
            int len;
            if (type == 0x26)
            {
                len = d[pos + 1];
                pos += 2 + len;
                return len == 0 ? null : len == 8 ? BitConverter.ToInt64(d, pos - 8) : (object)BitConverter.ToInt32(d, pos - 4);
            }
            if (type != 0xE7)
                throw new SqlError(8016, "The stand-in does not take parameters of TDS type 0x" + type.ToString("X2") + ".");
            len = d[pos + 7] | d[pos + 8] << 8;
            pos += 9;
            if (len == 0xFFFF) return null;
            pos += len;
            return Encoding.Unicode.GetString(d, pos - len, len);
        }

        /// <summary>
        /// Begin, commit and roll back, from SqlTransaction; each tells the client the
        /// transaction's descriptor.
        /// </summary>
        private void TransactionManager(byte[] d, TokenWriter w)
        {
            int pos = Headers(d), request = d[pos] | d[pos + 1] << 8;
            long old = transaction;
            // Only begin (5), commit (7) and roll back (8) act; any other request, such as a save
            // point, gets just the closing DONE, unlike SQL Server.
            if (request == 5)
            {
                engine.Run("BEGIN");
                transaction = ++transactions;
                w.EnvChange(8, BitConverter.GetBytes(transaction), new byte[0]);
            }
            else if (request == 7 || request == 8)
            {
                EndTransaction(request == 7 ? "COMMIT" : "ROLLBACK");
                w.EnvChange((byte)(request == 7 ? 9 : 10), new byte[0], BitConverter.GetBytes(old));
            }
        }

        private void EndTransaction(string sql)
        {
            transaction = 0;
            try
            {
                engine.Run(sql);
            }
            catch (SqliteException) when (sql == "ROLLBACK")
            {
                // The transaction was already undone.
            }
        }
    }
}
