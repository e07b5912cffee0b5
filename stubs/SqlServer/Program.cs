// Stand-in for Microsoft SQL Server, which cannot be had here. It listens on 127.0.0.1 (port 1433
// unless --port says otherwise), speaks the Tabular Data Stream protocol as Mono's SqlClient uses
// it, and hands the SQL work to SQLite: each catalog is one SQLite database built at start from
// db/<Catalog>.sql (or the folder --db names). Sign-in is not rebuilt: any login is accepted, a
// Windows (SSPI) one unchecked. As the SQL Server Browser, on UDP 127.0.0.1:1434, it answers a
// client that names an instance with its own TCP port.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SqlServer
{
    static class Program
    {
        static void Main(string[] args)
        {
            int port = 1433;
            string scripts = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                else if (args[i] == "--db") scripts = args[i + 1];
            }
            for (var dir = new DirectoryInfo(Directory.GetCurrentDirectory()); scripts == null && dir != null; dir = dir.Parent)
                if (Directory.Exists(Path.Combine(dir.FullName, "db"))) scripts = Path.Combine(dir.FullName, "db");
            var catalogs = new Catalogs(scripts ?? "db", port);
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(() => Browser(port)) { IsBackground = true }.Start();
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + port);
            while (true)
            {
                var client = listener.AcceptTcpClient();
                new Thread(() => new Session(client, catalogs).Run()) { IsBackground = true }.Start();
            }
        }

        /// <summary>
        /// Answers CLNT_UCAST_INST (an instance by name) and CLNT_UCAST_EX with SVR_RESP: whatever
        /// instance is asked for, it is this server on its TCP port.
        /// </summary>
        static void Browser(int port)
        {
            UdpClient udp;
            try
            {
                udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 1434));
            }
            catch (SocketException)
            {
                return;
            }
            while (true)
            {
                IPEndPoint from = null;
                var request = udp.Receive(ref from);
                if (request.Length == 0 || (request[0] != 0x03 && request[0] != 0x04)) continue;
                var instance = request[0] == 0x04 ? Encoding.ASCII.GetString(request, 1, request.Length - 1).TrimEnd('\0') : "MSSQLSERVER";
                var text = Encoding.ASCII.GetBytes("ServerName;" + Environment.MachineName + ";InstanceName;" + instance
                    + ";IsClustered;No;Version;11.0.2100.60;tcp;" + port + ";;");
                var response = new byte[text.Length + 3];
                response[0] = 0x05;
                response[1] = (byte)text.Length;
                response[2] = (byte)(text.Length >> 8);
                text.CopyTo(response, 3);
                udp.Send(response, response.Length, from);
            }
        }
    }
}
