/*
 * Prints every customer's contact name from the configured "Northwind" database to the console,
 * reporting any exception's message and closing the connection before waiting for Enter.
 */
using System;
using System.Data.SqlClient;

namespace fenreria.BeginningCSharpDatabases.Chapter04
{
    class DataLooper
    {
        static void Main(string[] args)
        {
            string strcnn = System.Configuration.ConfigurationManager.ConnectionStrings["Northwind"].ConnectionString;

            SqlConnection cnn = new SqlConnection(strcnn);

            try
            {
                cnn.Open();

                string strsql = "SELECT ContactName FROM Customers";
                SqlCommand cmd = new SqlCommand(strsql, cnn);
                SqlDataReader reader = cmd.ExecuteReader();
   
                // Read returns false after the last row; index 0 is the only selected column,
                // ContactName.
                while (reader.Read())
                    Console.WriteLine("{0}", reader[0]);

                reader.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine("Error Orccured: " + e.Message);
            }

            finally
            {
                // Runs on success or failure.
                cnn.Close();
                Console.ReadLine();
            }
        }
    }
}
