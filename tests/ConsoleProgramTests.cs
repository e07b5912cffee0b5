using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The console programs on the stand-in's Northwind and tempdb, run as their users run them.
    /// </summary>
    public class ConsoleProgramTests
    {
        public ConsoleProgramTests()
        {
            Harness.StartServer();
        }

        [Fact]
        public void DataViewListsTheGermanCustomersContactAndCountry()
        {
            // Each line is a contact name and a country separated by a tab. Sorting the names
            // makes only the set of three contacts count, and every line must name Germany.
            var lines = Harness.Run(Harness.Exe("002_part", "DataViewEx")).Split('\n').Where(l => l.Trim() != "").ToList();
            Assert.Equal(new[] { "Anna Bergmann", "Lukas Koehler", "Marta Ziegler" }, lines.Select(l => l.Split('\t')[0]).OrderBy(n => n));
            Assert.All(lines, l => Assert.Equal("Germany", l.Split('\t')[1]));
        }

        [Fact]
        public void ConnectionOpensAndClosesOnTempdb()
        {
            var output = Harness.Run(Harness.Exe("004_fenreriaBeginningCSharpDatabases", "Connection_Sql"));
            Assert.Contains("Connection Successfully Opened!", output);
            Assert.Contains("Connection Successfully Closed!", output);
        }

        [Fact]
        public void ConnectionToACatalogThatDoesNotExistPrintsTheSqlException()
        {
            // The program reads its connection string from the .exe.config beside it. A copy in a
            // new temporary folder therefore gets a config with the catalog nosuch, while the
            // original stays as it is.
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "d1-" + Path.GetRandomFileName())).FullName;
            var exe = Harness.Exe("004_fenreriaBeginningCSharpDatabases", "Connection_Sql");
            File.Copy(exe, Path.Combine(dir, "Connection_Sql.exe"));
            File.WriteAllText(Path.Combine(dir, "Connection_Sql.exe.config"), File.ReadAllText(exe + ".config").Replace("Catalog=tempdb", "Catalog=nosuch"));
            var output = Harness.Run(Path.Combine(dir, "Connection_Sql.exe"));
            // The program must print the exception rather than crash, and must never report the
            // connection as opened.
            Assert.Contains("System.Data.SqlClient.SqlException", output);
            Assert.Contains("Cannot open database \"nosuch\"", output);
            Assert.DoesNotContain("Successfully Opened", output);
        }

        [Fact]
        public void WriteXmlSavesTheProductsNamesAndPrices()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "e1-" + Path.GetRandomFileName())).FullName;
            // The second argument is the folder where the written file is then looked for.
            // Path.Combine returns the second path as it stands only when that path is rooted;
            // otherwise, as on Unix where backslashes are ordinary characters, the file name is
            // read from inside dir.
            Harness.Run(Harness.Exe("005_part", "WriteXML"), dir);
            var xml = XDocument.Parse(File.ReadAllText(Path.Combine(dir, @"c:\BegCSharpDB\Chapter8_Examples\ProductsTable.xml")));
            Assert.Equal("MyDataSet", xml.Root.Name.LocalName);
            var products = xml.Root.Elements("Products").ToList();
            Assert.Equal(6, products.Count);
            // WriteXml writes no element for a null column, so Seasonal Jam, whose price is null,
            // has no UnitPrice element and Element gives null.
            Assert.Equal("9.5000", products.Single(p => (string)p.Element("ProductName") == "Mountain Honey").Element("UnitPrice").Value);
            Assert.Null(products.Single(p => (string)p.Element("ProductName") == "Seasonal Jam").Element("UnitPrice"));
        }

        [Fact]
        public void DataLooperPrintsEveryContactName()
        {
            var output = Harness.Run(Harness.Exe("008_fenreriaBeginningCSharpDatabases", "DataLooper"));
            // The names are compared in full sequence, so they must be printed in the order the
            // server returns the rows.
            Assert.Equal(new[] { "Marta Ziegler", "Emily Clarke", "Anna Bergmann", "Claire Dubois", "Lukas Koehler", "Jonas Huber" },
                output.Split('\n').Select(l => l.Trim()).Where(l => l != ""));
        }

        [Fact]
        public void ModifyDataTableRenamesTheFirstUkEmployeeAndAddsOneInMemory()
        {
            // There are three rows: the renamed one, one as stored, and one that exists only in
            // the program's DataTable. TrimEnd drops the column padding before EndsWith.
            var lines = Harness.Run(Harness.Exe("010_part", "ModifyDataTable")).Split('\n').Where(l => l.Trim() != "").ToList();
            Assert.Equal(3, lines.Count);
            Assert.StartsWith("Sample Press", lines[0]);
            Assert.EndsWith("Carter London", lines[0].TrimEnd());
            Assert.EndsWith("Wells Manchester", lines[1].TrimEnd());
            Assert.StartsWith("Alex", lines[2]);
            Assert.EndsWith("Morgan Birmingham", lines[2].TrimEnd());
        }

        [Fact]
        public void ReadFromDbPrintsGermanCustomersByCompanyThenCheapProducts()
        {
            var output = Harness.Run(Harness.Exe("011_part", "ReadFromDb"));
            // Substring throws if either the dashes or the products heading is missing, which
            // fails the test instead of letting it check the wrong text.
            var customers = output.Substring(0, output.IndexOf("-----"));
            var products = output.Substring(output.IndexOf("Results from PRODUCTS"));
            // The customers text is passed as the failure message, so a wrong order shows the
            // printed block.
            Assert.True(customers.IndexOf("Bergmann Feinkost") < customers.IndexOf("Koehler Handel")
                && customers.IndexOf("Koehler Handel") < customers.IndexOf("Ziegler Lebensmittel"), customers);
            Assert.DoesNotContain("Harbour Provisions", customers);
            Assert.Contains("Rye Crackers", products);
            Assert.Contains("4.2500", products);
            Assert.DoesNotContain("Harbour Tea", products);
            Assert.DoesNotContain("Seasonal Jam", products);
        }
    }
}
