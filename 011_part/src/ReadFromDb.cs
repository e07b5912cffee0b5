/*
 * Reads the Northwind connection string from configuration, runs one batch of two queries, and
 * prints customer and product columns to the console. One adapter fills a single DataSet with both
 * result sets. Customers are then filtered and sorted in memory. Errors print their message.
 */
using System;
using System.Data;
using System.Data.SqlClient;
class ReadFromDb
{
   static void Main(string[] args)
   {
      string connString =
    System.Configuration.ConfigurationManager.ConnectionStrings["Northwind"].ConnectionString;

   SqlConnection conn = new
   SqlConnection(connString);
try
{
      conn.Open();
      // This batch returns two result sets, and Fill loads each as its own table, in order.
      string sqlString =
"SELECT * FROM customers;SELECT * FROM products WHERE UnitPrice < 10";
      DataSet dataSet = new DataSet();
      SqlDataAdapter dataAdapter = new SqlDataAdapter();

      dataAdapter.SelectCommand = new
      SqlCommand(sqlString, conn);
      // The first result set is named "Customers" and the second gets the generated name
      // "Customers1", so products are read by index below.
      dataAdapter.Fill(dataSet, "Customers");
      DataTableCollection tSet = dataSet.Tables;
      Console.WriteLine
      ("Results from CUSTOMERS table:");
      Console.WriteLine("CompanyName".PadRight(20) +
      "ContactName".PadLeft(23));
      Console.WriteLine();
      string criteria = "Country = 'Germany'";
      string sortOrder = "CompanyName ASC";
      // Select filters the loaded rows in memory without another query, keeping German customers
      // sorted by company name.
      foreach (DataRow row in tSet["Customers"].Select(criteria, sortOrder))
         Console.WriteLine("{0}\t{1}",
                           row["CompanyName"].ToString().PadRight(25),
                           row["ContactName"]);
      Console.WriteLine();
      Console.WriteLine("----------------------------");
      Console.WriteLine
      ("Results from PRODUCTS table:");
      Console.WriteLine("ProductName".PadRight(20)
              + "UnitPrice".PadLeft(21));
        Console.WriteLine();
      foreach (DataRow row in tSet[1].Rows)
         Console.WriteLine("{0}\t{1}",
                              row["ProductName"].ToString().PadRight(25),
                              row["UnitPrice"]);

      }    
      catch (Exception e)
      {
          Console.WriteLine("Error Orccured: " + e.Message );
          conn.Close();
      }
      finally{ 
      // Waits for Enter so the output stays visible before the connection closes.
      Console.ReadLine();
      conn.Close();
      }  
   }

}
