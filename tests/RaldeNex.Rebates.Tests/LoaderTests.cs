using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using RaldeNex.Rebates;
using Stubs;
using Xunit;

namespace RaldeNex.Rebates.Tests
{
    // Jobs 1 and 2: both loaders read the eleven result sets of example/rebates.xml from the SQL
    // Server stand-in over a real SqlConnection.
    public class LoaderTests
    {
        static DataSet ExampleData()
        {
            var data = new DataSet();
            data.ReadXml(Path.Combine(AppContext.BaseDirectory, "rebates.xml"), XmlReadMode.ReadSchema);
            return data;
        }

        static List<SELRIVEXRebate> ReadAll(DataSet data)
        {
            using (var server = new SqlServerStandIn(data))
            using (var connection = new SqlConnection(server.ConnectionString))
            {
                connection.Open();
                using (var reader = new SqlCommand("EXEC dbo.GetRebates", connection).ExecuteReader())
                    return SELRIVEXRebateReader.LoadFromDataReader(reader)?.ToList();
            }
        }

        static DataSet Fill(DataSet data)
        {
            using (var server = new SqlServerStandIn(data))
            using (var connection = new SqlConnection(server.ConnectionString))
            {
                var filled = new DataSet();
                // The connection is not opened here: Fill opens a closed connection and closes it
                // again, naming the tables Table, Table1 and so on in result-set order.
                new SqlDataAdapter("EXEC dbo.GetRebates", connection).Fill(filled);
                return filled;
            }
        }

        static SELRIVEXRebate LoadOne(int id, DataSet filled)
        {
            var rebate = new SELRIVEXRebate();
            // LoadFromDataSet fills an existing instance, so a failed or unknown load shows in
            // Loaded rather than as a null.
            rebate.LoadFromDataSet(id, filled);
            return rebate;
        }

        [Fact]
        public void LoadFromDataReaderBuildsEveryRebateFromTheResultSets()
        {
            // ToDictionary throws on a repeated ID, so this also checks that each rebate comes
            // back once.
            var rebates = ReadAll(ExampleData()).ToDictionary(r => r.ID);

            Assert.Equal(new[] { 101, 102, 103, 104 }, rebates.Keys.OrderBy(k => k));
            var cash = rebates[101];
            Assert.Equal(SELRIVEXTransactionTypeEnum.Any, cash.TransactionType);
            Assert.Equal("_ANY_", cash.LenderCode);
            Assert.Equal(0, cash.FinancialInstitutionID);
            Assert.Null(cash.SELRIVEXTranFinancials);
            Assert.Equal(1000m, cash.Value[SELRIVEXLeaseRetailTypeEnum.Lease]);
            Assert.Equal(1500m, cash.Value[SELRIVEXLeaseRetailTypeEnum.Retail]);
            Assert.Null(cash.Terms);
            Assert.Equal(new DateTime(2027, 1, 31, 23, 59, 59, 999), cash.StopDate);
            // SqlClient returns datetime values with an unspecified kind, so the UTC kind must
            // come from the loader.
            Assert.Equal(DateTimeKind.Utc, cash.UpdateTS.Value.Kind);
            Assert.True(cash.OptionRequired);
            // Sorted before comparing, so only the set of option codes is checked, not their
            // order.
            Assert.Equal(new[] { "NAV", "PKG1", "PKG2", "SUN" }, cash.Option.OrderBy(o => o));
            Assert.Equal(250d, cash.OptionOK(new[] { "NAV" }).Item2);
            // The makes stay one semicolon-joined string; splitting them is left to the matching,
            // as in the loyalty tests.
            Assert.Equal("Ford;Chevrolet", cash.LoyaltyConquest.Item[0].Make);
            Assert.Null(cash.CustomerTypes);

            var ccr = rebates[102];
            Assert.Equal(2, ccr.Terms.Length);
            Assert.Equal(500m, ccr.Terms[0].Val(SELRIVEXRecipientType.Customer));
            Assert.Equal(300m, ccr.Terms[1].Val(SELRIVEXRecipientType.Dealer));
            Assert.Equal(new[] { 1, 2 }, ccr.CustomerTypes.Select(c => c.ID));
            Assert.True(ccr.CustomerTypes[0].AutoSelect);
            Assert.Equal("Tier 2", ccr.Tiers[1].Name);
            Assert.Equal(48, ccr.MaxTerm[0].Term);
            Assert.Equal(24, ccr.MaxTerm[0].MinTerm);
            Assert.Equal(new DateTime(2026, 12, 31, 23, 59, 59, 999), ccr.VehicleStopDate);

            var certificate = rebates[103];
            Assert.True(certificate.ManualValueInputRequired);
            Assert.Equal(1m, certificate.MaxValue);
            Assert.Equal("CERT-B", certificate.GetCertificateCode(SELRIVEXLeaseRetailTypeEnum.Retail));
            Assert.Equal(1000m, certificate.ActualCash(SELRIVEXLeaseRetailTypeEnum.Retail));

            var lease = rebates[104];
            Assert.Equal(SELRIVEXLeaseRetailTypeEnum.Lease, lease.LeaseRetailType);
            // A rebate with no value rows has a null Values collection, the case the example's
            // Print shows as a dash.
            Assert.Null(lease.Value.Values);
            Assert.Equal(new[] { 24, 39 }, lease.Terms.Select(t => t.Start));
        }

        [Fact]
        public void LoadFromDataSetGivesTheSameRebatesAsTheReader()
        {
            // LoadFromDataSet does not read the optional MIN_TERM column, so it is left out here.
            var data = ExampleData();
            // The results are compared as serialized text, so a MinTerm filled only by the reader
            // would make every comparison fail.
            data.Tables[7].Columns.Remove("MIN_TERM");
            var filled = Fill(data);
            var serializer = new System.Runtime.Serialization.DataContractSerializer(typeof(SELRIVEXRebate));
            // Serializing both rebates and comparing the text checks every data member at once,
            // with no equality method needed.
            Func<SELRIVEXRebate, string> wire = r =>
            {
                var s = new MemoryStream();
                serializer.WriteObject(s, r);
                return System.Text.Encoding.UTF8.GetString(s.ToArray());
            };

            foreach (var read in ReadAll(data))
            {
                var loaded = LoadOne(read.ID, filled);
                Assert.True(loaded.Loaded);
                Assert.Equal(wire(read), wire(loaded));
            }
            Assert.Equal(SELRIVEXTransactionTypeEnum.Any, LoadOne(101, filled).TransactionType);
            Assert.Equal(750m, LoadOne(102, filled).Terms[1].Val(SELRIVEXRecipientType.Customer));
        }

        [Fact]
        public void ATermValueWithoutATransactionTypeStopsBothLoaders()
        {
            var data = ExampleData();
            // Adds a value row for rebate 102 whose fourth column, the transaction type, is
            // DBNull.
            data.Tables[4].Rows.Add(102, 60, 72, DBNull.Value, 1, 100.0);

            var fromReader = Assert.Throws<SELRIVEXRebateException>(() => ReadAll(data));
            Assert.Equal(SELRIVEXRebateException.CodeEnum.IncorrectTranTypeForValue, fromReader.Code);
            var fromDataSet = Assert.Throws<SELRIVEXRebateException>(() => LoadOne(102, Fill(data)));
            Assert.Equal(SELRIVEXRebateException.CodeEnum.IncorrectTranTypeForValue, fromDataSet.Code);
        }

        [Fact]
        public void AMissingResultSetMakesTheReaderReturnNull()
        {
            var data = ExampleData();
            // Removing the last of the eleven result sets makes the reader give null rather than
            // throw.
            data.Tables.RemoveAt(10);

            Assert.Null(ReadAll(data));
        }

        [Fact]
        public void LoadFromDataSetNeedsALenderRowAndAKnownId()
        {
            var data = ExampleData();
            foreach (var row in data.Tables[1].Select("REBATE_ID = 104"))
                row.Delete();
            var filled = Fill(data);

            var rebate = new SELRIVEXRebate();
            // After the deletes, rebate 104 has no row in result set 1, which the loader reports
            // as NoTransactionFinancialInstitution.
            var error = Assert.Throws<SELRIVEXRebateException>(() => rebate.LoadFromDataSet(104, filled));
            Assert.Equal(SELRIVEXRebateException.CodeEnum.NoTransactionFinancialInstitution, error.Code);
            Assert.False(rebate.Loaded);

            // An ID with no rows throws nothing: the rebate stays unloaded with ID 0.
            var unknown = LoadOne(999, filled);
            Assert.False(unknown.Loaded);
            Assert.Equal(0, unknown.ID);
        }
    }
}
