// The library's example: loads the rebates of rebates.xml with both loaders, over a real
// System.Data.SqlClient connection to the SQL Server stand-in of stubs/, and prints one line per rebate.
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using RaldeNex.Rebates;
using Stubs;

var data = new DataSet();
data.ReadXml(Path.Combine(AppContext.BaseDirectory, "rebates.xml"), XmlReadMode.ReadSchema);
using var server = new SqlServerStandIn(data);
using var connection = new SqlConnection(server.ConnectionString);
connection.Open();

using (var command = new SqlCommand("EXEC dbo.GetRebates", connection))
using (var reader = command.ExecuteReader())
    foreach (var rebate in SELRIVEXRebateReader.LoadFromDataReader(reader))
        Print("LoadFromDataReader", rebate);

var filled = new DataSet();
new SqlDataAdapter(new SqlCommand("EXEC dbo.GetRebates", connection)).Fill(filled);
foreach (DataRow row in filled.Tables[0].Rows)
{
    var rebate = new SELRIVEXRebate();
    rebate.LoadFromDataSet((int)row["REBATE_ID"], filled);
    Print("LoadFromDataSet", rebate);
}

static void Print(string loader, SELRIVEXRebate r)
{
    var values = r.Value.Values == null ? "-" : string.Join(" ", r.Value.Values.Select(v => v.Type + "=" + v.Value));
    var terms = r.Terms == null ? "-" : string.Join("; ", r.Terms.Select(t => t.TermName(r) + " " + string.Join(" ", t.ValueTypes().Select(v => v + "=" + t.Val(v)))));
    Console.WriteLine($"{loader}: {r.ID} {r.Name} | {r.Type} | {r.TransactionType} | {r.LeaseRetailType} | values: {values} | terms: {terms}");
}
