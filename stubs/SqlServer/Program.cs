// Stand-in for Microsoft SQL Server, which cannot be had here. It listens on 127.0.0.1 (port 1433
// unless --port says otherwise), speaks the Tabular Data Stream protocol as Mono's SqlClient uses
// it, and hands the SQL work to SQLite: each catalog is one SQLite database built at start from
// db/<Catalog>.sql (or the folder --db names). Sign-in is not rebuilt: any login is accepted.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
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
            var catalogs = new Catalogs(scripts ?? "db");
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + port);
            while (true)
            {
                var client = listener.AcceptTcpClient();
                new Thread(() => new Session(client, catalogs).Run()) { IsBackground = true }.Start();
            }
        }
    }
}
