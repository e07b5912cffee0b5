using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests
{
    /// <summary>
    /// 006's Windows sign-in to the local instance NetSDK: the stand-in as the instance and the
    /// SQL Server Browser, a local Kerberos realm as the Windows domain.
    /// </summary>
    public class WindowsSignInTests
    {
        private static readonly string Exe = Harness.Exe("006_fenreriaBeginningCSharpDatabases", "Connection_Sql");

        [Fact]
        public void IntegratedLoginToNetSdkOpensThenCloses()
        {
            Harness.StartServer();
            var realm = Path.Combine(Path.GetTempPath(), "realm-" + Path.GetRandomFileName());
            // realm.sh must set up the realm in the temporary folder and exit with 0 within a
            // minute before the program runs.
            var setup = Harness.Start("bash", Harness.Quote(Path.Combine(Harness.Root, "stubs/Domain/realm.sh")) + " " + Harness.Quote(realm), Harness.Root);
            Assert.True(setup.WaitForExit(60000));
            Assert.Equal(0, setup.ExitCode);
            try
            {
                // KRB5_CONFIG and KRB5CCNAME point Kerberos at this realm's configuration and
                // ticket cache instead of the system ones.
                var output = Harness.Run(Exe, null, "KRB5_CONFIG=" + realm + "/krb5.conf", "KRB5CCNAME=FILE:" + realm + "/ccache");
                Assert.Equal("Connection Successfully Opened!\nFinally Block: Connection Closed.", output.Trim());
            }
            finally
            {
                // The KDC keeps running after the script and records its process id in kdc.pid; it
                // is killed here even when the run fails.
                Process.GetProcessById(int.Parse(File.ReadAllText(Path.Combine(realm, "kdc.pid")).Trim())).Kill();
            }
        }

        [Fact]
        public void WithNoServerAnsweringTheSqlExceptionIsPrintedThenTheConnectionClosed()
        {
            Harness.StopServer();
            var output = Harness.Run(Exe).Trim();
            Assert.StartsWith("System.Data.SqlClient.SqlException", output);
            Assert.EndsWith("Finally Block: Connection Closed.", output);
            Assert.DoesNotContain("Successfully Opened", output);
        }
    }
}
