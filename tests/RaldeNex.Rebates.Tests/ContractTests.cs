/*
 * Checks the rebate contract types without a database. Rebate() builds one lease CCR rebate with
 * its nested parts filled. DeepClone is tested by changing each part of a copy and reading the
 * source back. DataContractSerializer is tested by a round trip through a package. The environment
 * helpers are tested with a null and a named SELRIVEXRequestExtraInfo. Each test builds its own
 * objects, so the tests share no state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using RaldeNex.Rebates;
using Xunit;

namespace RaldeNex.Rebates.Tests
{
    // Jobs 9, 10 and 12: deep copies, environment-scoped keys and the wire contracts.
    public class ContractTests
    {
        /// <summary>
        /// The nested arrays, lists and objects are all set, so a part copied by reference would
        /// show up in the clone test.
        /// </summary>
        static SELRIVEXRebate Rebate()
        {
            var rebate = new SELRIVEXRebate
            {
                ID = 102,
                Name = "Lease CCR",
                Type = SELRIVEXRebateTypeEnum.CCR,
                TransactionType = SELRIVEXTransactionTypeEnum.StandardLease,
                MaxTerm = new[] { new SELRIVEXTransactionTypeMaxTerm { Type = SELRIVEXTransactionTypeEnum.StandardLease, Term = 48, MinTerm = 24 } },
                Terms = new[] { new SELRIVEXRebateTerm { Start = 24, End = 36, TransactionType = SELRIVEXTransactionTypeEnum.StandardLease, Value = new SELRIVEXRecipientValue() } },
                CustomerTypes = new[] { new SELRIVEXCustomerType { ID = 1, Recipient = SELRIVEXRecipientType.Customer } },
                LoyaltyConquest = new SELRIVEXLoyaltyConquest { Item = new[] { new SELRIVEXLoyaltyConquestItem { Make = "Ford" } } },
                CCRIncrementals = new[] { new SELRIVEXRebate { ID = 5, Name = "Add-on", TransactionType = SELRIVEXTransactionTypeEnum.SpecialLease } },
                OptionValue = new List<Tuple<bool, List<Tuple<string, bool>>, double?>> { Tuple.Create(true, new List<Tuple<string, bool>> { Tuple.Create("PKG1", false) }, (double?)null) },
                IPOValueType = DALTEVOInfoPurposeOnlyValueType.NumOfPayments
            };
            // The term value is set through the indexer after the term exists, and it is read back
            // with Val for the same recipient.
            rebate.Terms[0].Value[SELRIVEXRecipientType.Customer] = 500m;
            // Stored under a transaction type but read back under
            // SELRIVEXLeaseRetailTypeEnum.Lease, so the tests expect StandardLease to land in the
            // lease slot.
            rebate.Value.Add(SELRIVEXTransactionTypeEnum.StandardLease, 300m);
            return rebate;
        }

        [Fact]
        public void ADeepCloneOfARebateSharesNothingWithItsSource()
        {
            var source = Rebate();
            var clone = source.DeepClone();
            // Each line changes a different nested part of the copy; the asserts below read the
            // same parts of the source.
            clone.MaxTerm[0].Term = 60;
            clone.Terms[0].Value[SELRIVEXRecipientType.Customer] = 1m;
            clone.Value[SELRIVEXLeaseRetailTypeEnum.Lease] = 1m;
            clone.LoyaltyConquest.Item[0].Make = "Honda";
            clone.CCRIncrementals[0].Name = "Changed";
            clone.OptionValue[0].Item2.Clear();

            Assert.Equal(48, source.MaxTerm[0].Term);
            // Read on the clone: the copy must keep the source's values, not just hold fresh empty
            // objects.
            Assert.Equal(24, clone.MaxTerm[0].MinTerm);
            Assert.Equal(500m, source.Terms[0].Val(SELRIVEXRecipientType.Customer));
            Assert.Equal(300m, source.Value[SELRIVEXLeaseRetailTypeEnum.Lease]);
            Assert.Equal("Ford", source.LoyaltyConquest.Item[0].Make);
            Assert.Equal("Add-on", source.CCRIncrementals[0].Name);
            Assert.Single(source.OptionValue[0].Item2);
            Assert.Equal(source.IPOValueType, clone.IPOValueType);
            // Called on a null rebate it gives null instead of throwing, so DeepClone has to be an
            // extension method.
            Assert.Null(((SELRIVEXRebate)null).DeepClone());
        }

        [Fact]
        public void DeepClonesOfParamsAndRebateSets()
        {
            var request = new SELRIVEXRebateParams
            {
                ZIP = 10001,
                Option = new[] { "PKG1" },
                VehicleOwn = new SELRIVEXRebateVehicleOwn { Item = new[] { new SELRIVEXRebateVehicleOwnItem { Make = "Ford" } } },
                ExtraInfo = new SELRIVEXRequestExtraInfo { EnvironmentName = "Test" }
            };
            var requestCopy = request.DeepClone();
            requestCopy.Option[0] = "NAV";
            requestCopy.VehicleOwn.Item[0].Make = "Honda";
            requestCopy.ExtraInfo.EnvironmentName = "Prod";
            // The tuple holds three source values, unchanged after the copy was edited, and the
            // copy's ZIP, which must have been carried over.
            Assert.Equal(("PKG1", "Ford", "Test", 10001), (request.Option[0], request.VehicleOwn.Item[0].Make, request.ExtraInfo.EnvironmentName, requestCopy.ZIP));

            var data = new SELRIVEXRebatesData { Rebates = new[] { Rebate() }, Package = new List<string> { "P1" }, MSRP = 30000m, CustomerTypes = new[] { new SELRIVEXRebateCustomerType { ID = 1, Name = "Employee" } } };
            var dataCopy = data.DeepClone();
            dataCopy.Rebates[0].Name = "Changed";
            dataCopy.Package.Add("P2");
            dataCopy.CustomerTypes[0].Name = "Supplier";
            // Same pattern: the source keeps its name, its single package and its customer type
            // name, while the copy still has the MSRP of 30000.
            Assert.Equal(("Lease CCR", 1, "Employee", 30000m), (data.Rebates[0].Name, data.Package.Count, data.CustomerTypes[0].Name, dataCopy.MSRP));
        }

        [Fact]
        public void KeysArePrefixedOutsideTheDefaultEnvironment()
        {
            // A null ExtraInfo is a valid receiver: it counts as the default environment, has no
            // connection string and gives the key unprefixed.
            SELRIVEXRequestExtraInfo none = null;
            Assert.True(none.IsDefaultEnvironment());
            Assert.Null(none.GetConnectionString());
            Assert.Equal("Rebates:Channel", none.getDefaultKey(() => SELRIVEXRebate.RebateChannel));
            // The lower-case name counts as default while a blank name resolves to the upper-case
            // one, so the check ignores case.
            Assert.True(new SELRIVEXRequestExtraInfo { EnvironmentName = "_scan_" }.IsDefaultEnvironment());
            Assert.Equal("_SCAN_", new SELRIVEXRequestExtraInfo { EnvironmentName = "  " }.GetEnvironmentName());

            // A named environment returns its own connection string, and its keys get the name and
            // a colon in front, so Rebates:Channel becomes Test:Rebates:Channel.
            var test = new SELRIVEXRequestExtraInfo { EnvironmentName = "Test", ConnectionString = "Data Source=test" };
            Assert.False(test.IsDefaultEnvironment());
            Assert.Equal("Data Source=test", test.GetConnectionString());
            Assert.Equal("Test:Rebates:Channel", test.getDefaultKey(() => SELRIVEXRebate.RebateChannel));
        }

        [Fact]
        public void APackageSurvivesADataContractRoundTrip()
        {
            var package = new SELRIVEXRebatesPackage
            {
                rbdata = new SELRIVEXRebatesData { Rebates = new[] { Rebate() }, CustomerTypeID = 2, MSRP = 30000m },
                cdata = new SELRIVEXCompatibilityData { Compatibilities = new[] { new SELRIVEXCompatibilityMatrix { RebateID = 102, CompatibilityList = new[] { 5 } } } }
            };
            var serializer = new DataContractSerializer(typeof(SELRIVEXRebatesPackage));
            var stream = new MemoryStream();
            serializer.WriteObject(stream, package);
            stream.Position = 0;
            var back = (SELRIVEXRebatesPackage)serializer.ReadObject(stream);

            var rebate = back.rbdata.Rebates[0];
            Assert.Equal(2, back.rbdata.CustomerTypeID);
            // MSRP was set to 30000 but comes back null, so it is not part of the wire contract;
            // CustomerTypeID is.
            Assert.Null(back.rbdata.MSRP);
            Assert.Equal(new[] { 5 }, back.cdata.Compatibilities[0].CompatibilityList);
            Assert.Equal(500m, rebate.Terms[0].Val(SELRIVEXRecipientType.Customer));
            Assert.Equal(300m, rebate.Value[SELRIVEXLeaseRetailTypeEnum.Lease]);
            Assert.Equal(24, rebate.MaxTerm[0].MinTerm);
            Assert.Equal(DALTEVOInfoPurposeOnlyValueType.NumOfPayments, rebate.IPOValueType);
            // LoyaltyConquest and OptionValue are also lost in the round trip, unlike the term
            // values, value table, MinTerm and IPOValueType checked above.
            Assert.Null(rebate.LoyaltyConquest);
            Assert.Null(rebate.OptionValue);
        }

        [Fact]
        public void SmallContractHelpers()
        {
            // GetName gives a display text that can differ from the member name; an undefined
            // value such as 9 gives an empty string.
            Assert.Equal("Monthly Payments", DALTEVOInfoPurposeOnlyValueType.NumOfPayments.GetName());
            Assert.Equal("Undefined", DALTEVOInfoPurposeOnlyValueType.Undefined.GetName());
            Assert.Equal(string.Empty, ((DALTEVOInfoPurposeOnlyValueType)9).GetName());
            Assert.False(new SELRIVEXRebateUpdate().UpdateTSDefined());
            Assert.True(new SELRIVEXRebateUpdate { UpdateTS = new DateTime(2026, 12, 1) }.UpdateTSDefined());
        }
    }
}
