/*
 * Reads the "tempdb" connection string from the application configuration, opens and then closes
 * one SQL Server connection, and prints each success or the full SqlException text to the console.
 */
using System; 
using System.Data.SqlClient;

namespace fenreria.BeginningCSharpDatabases.Chapter03
{
    class Connection_Sql
    {
        static void Main()
        {
                SqlConnection cnn = new SqlConnection();
                string strcnn = System.Configuration.ConfigurationManager.ConnectionStrings["tempdb"].ConnectionString;  //specify Login parameters
                cnn.ConnectionString = strcnn;  //pass string to the ConnectionString property

                try
                {
                    cnn.Open();  //open the connection to the database
                    Console.WriteLine("Connection Successfully Opened!");
                    // Close is reached only when Open succeeded; a failed Open jumps straight to
                    // the catch and skips both success messages.
                    cnn.Close();
                    Console.WriteLine("Connection Successfully Closed!");
                }
                catch (SqlException ex)
                {
                    Console.WriteLine(ex.ToString());
                }
            }
        }
    }
