using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The project's folder, the stand-in SQL Server the tests share, and the programs as their
    /// users start them.
    /// </summary>
    static class Harness
    {
        public static readonly string Root = FindRoot();
        private static Process server;

        private static string FindRoot()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "EnterpriseApplications.slnx"))) dir = dir.Parent;
            return dir.FullName;
        }

        /// <summary>
        /// Starts the stand-in once, on 127.0.0.1:1433 with the catalogs of db/, for the whole run.
        /// </summary>
        public static void StartServer()
        {
            if (server != null) return;
            server = Start("dotnet", Quote(Path.Combine(Root, "stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll")) + " --db " + Quote(Path.Combine(Root, "db")), Root);
            var started = server;
            EventHandler stop = (s, e) => { if (!started.HasExited) started.Kill(); };
            AppDomain.CurrentDomain.DomainUnload += stop;
            AppDomain.CurrentDomain.ProcessExit += stop;
            var line = server.StandardOutput.ReadLine();
            if (line == null || !line.Contains("listening"))
                Assert.Fail("the stand-in did not start: " + server.StandardError.ReadToEnd());
        }

        /// <summary>
        /// Stops the stand-in; the next StartServer starts it afresh. The pools of this process
        /// forget their connections to it.
        /// </summary>
        public static void StopServer()
        {
            StartServer();
            server.Kill();
            server.WaitForExit();
            server = null;
            System.Data.SqlClient.SqlConnection.ClearAllPools();
        }

        public static string Quote(string s)
        {
            return "\"" + s + "\"";
        }

        public static Process Start(string file, string args, string dir, params string[] environment)
        {
            var info = new ProcessStartInfo(file, args)
            {
                WorkingDirectory = dir,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            foreach (var variable in environment)
                info.EnvironmentVariables[variable.Split('=')[0]] = variable.Substring(variable.IndexOf('=') + 1);
            return Process.Start(info);
        }

        /// <summary>
        /// Runs a built console program under Mono, presses Enter, and returns what it printed.
        /// </summary>
        public static string Run(string exe, string dir = null, params string[] environment)
        {
            var p = Start("mono", Quote(exe), dir ?? Path.GetDirectoryName(exe), environment);
            p.StandardInput.WriteLine();
            p.StandardInput.Close();
            var output = p.StandardOutput.ReadToEndAsync();
            Assert.True(p.WaitForExit(60000), exe + " did not end");
            return output.Result + p.StandardError.ReadToEnd();
        }

        public static string Exe(string part, string name)
        {
            return Path.Combine(Root, part, "bin", "Debug", "net48", name + ".exe");
        }

        public static T Field<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(form);
        }

        /// <summary>
        /// Runs a step of a window, closing each message box it shows with the answer given;
        /// returns their captions and texts, "caption: text".
        /// </summary>
        public static List<string> Answering(Action step, DialogResult answer = DialogResult.OK)
        {
            var shown = new List<string>();
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    shown.Add(box.Text + ": " + Field<string>(box, "msgbox_text"));
                    box.DialogResult = answer;
                }
            };
            timer.Start();
            try
            {
                step();
            }
            finally
            {
                timer.Dispose();
            }
            return shown;
        }
    }
}
