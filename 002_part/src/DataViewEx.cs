/*
 * Reads ContactName and Country for every customer from the Northwind database, filters them
 * through a DataView to German customers, and prints each row's columns tab-separated, then waits
 * for Enter.
 */
using System;
using System.Data;
using System.Data.SqlClient;

class DataViewEx
{
	static void Main()
	{
		string strConn = System.Configuration.ConfigurationManager.ConnectionStrings["Northwind"].ConnectionString;
		
		SqlConnection cnNw = new SqlConnection(strConn);

		try
		{
			string sql = "SELECT ContactName, Country FROM Customers";
			SqlDataAdapter myAdapter = new SqlDataAdapter();
			myAdapter.SelectCommand = new SqlCommand(sql, cnNw);

			DataSet ds = new DataSet();
			// Fill opens the closed connection itself and closes it afterwards, so no explicit
			// Open is needed.
			myAdapter.Fill(ds, "Customers");

			DataTable dt = ds.Tables["Customers"];

			DataView dsCusGermany = new DataView(dt, "Country = 'Germany'", 
				"Country", DataViewRowState.Added|DataViewRowState.CurrentRows);

			foreach (DataRowView rowView in dsCusGermany)
			{
				// Column count comes from the underlying table, so both selected columns print.
				for (int i = 0; i < dsCusGermany.Table.Columns.Count; i++)
					Console.Write(rowView[i] + "\t");

				Console.WriteLine();
			}
		}
		catch(System.Exception ex)
		{
			Console.WriteLine("Error Orccured: " + ex.Message);
			cnNw.Close();
		}
		finally
		{
			cnNw.Close();
			Console.ReadLine();
		}
	}
}
