/*
 * Reads the UK employees from the Northwind database into an in-memory DataTable, renames the
 * first one, adds a new row and prints first name, last name and city of every row; nothing is
 * written back to the database.
 */
using System;
using System.Data;
using  System.Data.SqlClient;



class ModifyDataTable
{
    static void Main()
    {
        string connstr = System.Configuration.ConfigurationManager.ConnectionStrings["Northwind"].ConnectionString;
        SqlConnection conn = new SqlConnection(connstr);
        try
        {
            string sql = "SELECT * FROM Employees WHERE Country = 'UK'";
            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = new SqlCommand(sql, conn);
            DataSet ds = new DataSet();
            // Fill opens the closed connection itself and closes it again afterwards.
            da.Fill(ds , "Employees");
            
            DataTable dt = ds.Tables["Employees"];

            dt.Columns["FirstName"].AllowDBNull = false;

            // Throws if the query returned no rows; the catch below reports it.
            dt.Rows[0]["FirstName"] = "Sample Press";

            DataRow dr = dt.NewRow();
            dr["FirstName"] = "Alex";
            dr["LastName"] = "Morgan";
            dr["TitleOfCourtesy"] = "Mr.";
            dr["City"] = "Birmingham";
            // The row is added only in memory, so the loop prints it last.
            dt.Rows.Add(dr);

            foreach(DataRow dr2 in dt.Rows)
                Console.WriteLine("{0} {1} {2}", dr2["FirstName"].ToString().PadRight(15),
                                                 dr2["LastName"].ToString().PadLeft(25),
                                                 dr2["City"]);
        }
        catch(Exception e)
        {
            Console.WriteLine("Error Orccured: " + e.Message);
            conn.Close();
        }
        finally
        {
            conn.Close();
            Console.ReadLine();
        }
      }
}
