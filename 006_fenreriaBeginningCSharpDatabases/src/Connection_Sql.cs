/*
 * Tries to open a SQL Server connection to a local named instance with Windows authentication,
 * prints success or the exception text, and closes the connection whether or not opening worked.
 */
using System;
using System.Data.SqlClient;
namespace fenreria.BeginningCSharpDatabases.Chapter03
{
	class Connection_Sql
    {
        static void Main()
        {
            SqlConnection cn;
            cn = new SqlConnection();
            // The five-second timeout bounds how long Open waits before throwing.
            cn.ConnectionString = 
                "Server=(local)\\NetSDK;" +
                "Integrated Security=SSPI;" +
                "Connection Timeout=5;";
            try
            {
				cn.Open();
				Console.WriteLine("Connection Successfully Opened!");
			}
            catch (SqlException ex)
            {
                Console.WriteLine(ex.ToString());
            }
            finally
            {
                // This also runs after a failed Open, when the connection was never opened.
                cn.Close();
                Console.WriteLine("Finally Block: Connection Closed.");
            }
        }
    }
}
