// Stand-in SQL Server: the Tabular Data Stream framing and the response tokens it writes.
// Only what Mono's SqlClient reads from a server is written here.
using System;
using System.IO;
using System.Text;

namespace SqlServer
{
    /// <summary>
    /// One client message: the packets up to the one marked end of message, joined.
    /// </summary>
    class TdsMessage
    {
        public byte Type;
        public byte Status;
        public byte[] Data;
    }

    /// <summary>
    /// Reads client messages from the socket's stream and writes server messages to it, split into
    /// packets no larger than the packet size the login settled on.
    /// </summary>
    class TdsStream
    {
        private readonly Stream stream;
        public int PacketSize = 4096;

        public TdsStream(Stream stream)
        {
            this.stream = stream;
        }

        public TdsMessage Read()
        {
            var data = new MemoryStream();
            var header = new byte[8];
            TdsMessage message = null;
            while (true)
            {
                if (!Fill(header)) return null;
                var body = new byte[((header[2] << 8) | header[3]) - 8];
                if (!Fill(body)) return null;
                if (message == null) message = new TdsMessage { Type = header[0], Status = header[1] };
                data.Write(body, 0, body.Length);
                if ((header[1] & 0x01) != 0) break;
            }
            message.Data = data.ToArray();
            return message;
        }

        private bool Fill(byte[] buffer)
        {
            int done = 0;
            while (done < buffer.Length)
            {
                int n = stream.Read(buffer, done, buffer.Length - done);
                if (n <= 0) return false;
                done += n;
            }
            return true;
        }

        public void Write(byte type, byte[] data)
        {
            int chunk = PacketSize - 8, offset = 0;
            byte id = 1;
            do
            {
                int n = Math.Min(chunk, data.Length - offset);
                bool last = offset + n >= data.Length;
                var packet = new byte[n + 8];
                packet[0] = type;
                packet[1] = (byte)(last ? 0x01 : 0x00);
                packet[2] = (byte)((n + 8) >> 8);
                packet[3] = (byte)(n + 8);
                // In every packet, bytes 4 and 5 (the SPID) and byte 7 stay zero, whereas SQL
                // Server puts the session's process id into the SPID of its replies.
                packet[6] = id++;
                Array.Copy(data, offset, packet, 8, n);
                stream.Write(packet, 0, packet.Length);
                offset += n;
            } while (offset < data.Length);
            stream.Flush();
        }
    }

    /// <summary>
    /// Builds a token stream: login acknowledgement, environment changes, result sets, errors and
    /// the DONE tokens that close each statement.
    /// </summary>
    class TokenWriter
    {
        public const byte DONE = 0xFD, DONEPROC = 0xFE, DONEINPROC = 0xFF;
        public const ushort MORE = 0x01, ERROR = 0x02, COUNT = 0x10, ATTN = 0x20;

        // Latin1_General_CI_AS
        public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        private readonly MemoryStream buffer = new MemoryStream();
        private readonly BinaryWriter w;

        public TokenWriter()
        {
            w = new BinaryWriter(buffer, Encoding.Unicode);
        }

        public byte[] ToArray()
        {
            w.Flush();
            return buffer.ToArray();
        }

        public void Byte(byte b) { w.Write(b); }
        public void Bytes(byte[] b) { w.Write(b); }
        public void Short(ushort v) { w.Write(v); }
        public void Int(int v) { w.Write(v); }

        public void BVarChar(string s)
        {
            w.Write((byte)s.Length);
            w.Write(Encoding.Unicode.GetBytes(s));
        }

        public void UsVarChar(string s)
        {
            w.Write((ushort)s.Length);
            w.Write(Encoding.Unicode.GetBytes(s));
        }

        /// <summary>
        /// A token whose body is preceded by its two-byte length.
        /// </summary>
        public void Sized(byte token, Action<TokenWriter> body)
        {
            var inner = new TokenWriter();
            body(inner);
            var bytes = inner.ToArray();
            w.Write(token);
            w.Write((ushort)bytes.Length);
            w.Write(bytes);
        }

        public void EnvChange(byte type, string newValue, string oldValue)
        {
            Sized(0xE3, t => { t.Byte(type); t.BVarChar(newValue); t.BVarChar(oldValue); });
        }

        public void EnvChange(byte type, byte[] newValue, byte[] oldValue)
        {
            Sized(0xE3, t =>
            {
                t.Byte(type);
                t.Byte((byte)newValue.Length); t.Bytes(newValue);
                t.Byte((byte)oldValue.Length); t.Bytes(oldValue);
            });
        }

        public void LoginAck(byte[] tdsVersion)
        {
            Sized(0xAD, t =>
            {
                t.Byte(1);
                t.Bytes(tdsVersion);
                t.BVarChar("Microsoft SQL Server");
                // The server name and version are fixed here, whereas a real SQL Server reports
                // its own.
                t.Bytes(new byte[] { 11, 0, 0x08, 0x34 });
            });
        }

        public void Error(int number, byte severity, string message)
        {
            Sized(0xAA, t =>
            {
                t.Int(number);
                t.Byte(1);
                t.Byte(severity);
                t.UsVarChar(message);
                t.BVarChar(Environment.MachineName);
                t.BVarChar("");
                t.Int(1);
            });
        }

        public void ReturnStatus(int value)
        {
            w.Write((byte)0x79);
            w.Write(value);
        }

        public void Done(byte token, ushort status, long count)
        {
            w.Write(token);
            w.Write(status);
            w.Write((ushort)0xC1);
            w.Write(count);
        }
    }
}
