/*
 * Reads product names and prices from the Northwind database into a DataSet, then saves that table
 * as an XML file.
 */
using System.Data;
using System.Data.SqlClient;

class WriteXML {
    static void Main() {
        string connectionString = System.Configuration.ConfigurationManager.ConnectionStrings["Northwind"].ConnectionString;
        SqlConnection cnNorthwind = new SqlConnection(connectionString);
        cnNorthwind.Open();

        string sql = "SELECT ProductName, UnitPrice FROM Products";
        SqlDataAdapter da = new SqlDataAdapter(sql, cnNorthwind);
        DataSet ds = new DataSet("MyDataSet");
        // Fill names the table Products, and WriteXml uses the DataSet name MyDataSet as the XML
        // root element.
        da.Fill(ds, "Products");

        //Save "Products" table to XML file.
        ds.WriteXml(@"c:\BegCSharpDB\Chapter8_Examples\ProductsTable.xml");
        cnNorthwind.Close();
    }
}
