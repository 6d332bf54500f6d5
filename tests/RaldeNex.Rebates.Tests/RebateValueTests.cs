/*
 * Tests for rebate values: certificate codes and the cash they yield, cap-cost term totals with
 * their add-ons, term names, lease/retail classification, and the two slot containers. Certificate
 * tests store a code as a number in a value slot and read cash back from it. Cap-cost tests build
 * one base rebate with four add-ons, then change its selection, customer types, generic flag and
 * type. Each change shows which add-ons the total still counts. The slot tests show how writes
 * behave on empty containers and how repeated transaction types replace a pair.
 */
using System.Linq;
using RaldeNex.Rebates;
using Xunit;

namespace RaldeNex.Rebates.Tests
{
    // Jobs 3, 4 and 8: certificate values and codes, cap-cost term values with add-ons, and the
    // lease/retail classification with its value slots.
    public class RebateValueTests
    {
        /// <summary>
        /// Builds a term for a month range with a per-recipient value for each pair given.
        /// </summary>
        static SELRIVEXRebateTerm Term(int start, int end, params (SELRIVEXRecipientType, decimal)[] values)
        {
            // Value is created first so the indexer writes in the loop have a container to land
            // in.
            var term = new SELRIVEXRebateTerm { Start = start, End = end, Value = new SELRIVEXRecipientValue() };
            foreach (var (recipient, value) in values)
                term.Value[recipient] = value;
            return term;
        }

        /// <summary>
        /// Certificate fixture: base value 500, CERT-A with quantity 1 and CERT-B with quantity 2.
        /// </summary>
        static SELRIVEXRebate Certificate()
        {
            var rebate = new SELRIVEXRebate
            {
                Type = SELRIVEXRebateTypeEnum.Certificate,
                CertificateBaseValue = 500m,
                CertificateCodeQtys = new[] { new SELRIVEXCertificateCodeQty { Code = "CERT-A", Qty = 1 }, new SELRIVEXCertificateCodeQty { Code = "CERT-B", Qty = 2 } }
            };
            // A Retail pair must exist because indexer writes to an empty lease/retail value are
            // dropped, as LeaseRetailValueSlots shows.
            rebate.Value.Add(SELRIVEXTransactionTypeEnum.Retail, 0m);
            return rebate;
        }

        [Fact]
        public void ACertificateCodeSelectsItsQuantityTimesTheBaseValue()
        {
            var rebate = Certificate();
            rebate.SetCertificateCode(SELRIVEXLeaseRetailTypeEnum.Retail, "CERT-B");

            // The slot holds the code's position, 1 for CERT-B, and cash is its quantity times the
            // base: 2 × 500 = 1000.
            Assert.Equal(1, rebate.ValueInt(SELRIVEXLeaseRetailTypeEnum.Retail));
            Assert.Equal("CERT-B", rebate.GetCertificateCode(SELRIVEXLeaseRetailTypeEnum.Retail));
            Assert.Equal(1000m, rebate.ActualCash(SELRIVEXLeaseRetailTypeEnum.Retail));
        }

        [Fact]
        public void CertificateRulesFallBackToTheRawSlotValue()
        {
            var rebate = Certificate();
            rebate.SetCertificateCode(SELRIVEXLeaseRetailTypeEnum.Retail, "CERT-B");
            // An unknown code leaves the rebate reporting CERT-A and 1 × 500 = 500.
            rebate.SetCertificateCode(SELRIVEXLeaseRetailTypeEnum.Retail, "NO-SUCH-CODE");
            Assert.Equal("CERT-A", rebate.GetCertificateCode(SELRIVEXLeaseRetailTypeEnum.Retail));
            Assert.Equal(500m, rebate.ActualCash(SELRIVEXLeaseRetailTypeEnum.Retail));

            // A slot value of 5 matches no code of the two, so there is no code and the raw 5 is
            // the cash.
            rebate.Value[SELRIVEXLeaseRetailTypeEnum.Retail] = 5m;
            Assert.Null(rebate.GetCertificateCode(SELRIVEXLeaseRetailTypeEnum.Retail));
            Assert.Equal(5m, rebate.ActualCash(SELRIVEXLeaseRetailTypeEnum.Retail));

            rebate.Value[SELRIVEXLeaseRetailTypeEnum.Retail] = 2.5m;
            // A fractional slot value of 2.5 reads back as the integer 2.
            Assert.Equal(2, rebate.ValueInt(SELRIVEXLeaseRetailTypeEnum.Retail));

            // On a Cash rebate the code is ignored: setting CERT-A leaves the slot at 1, reports
            // no code and pays the raw 1.
            var cash = Certificate();
            cash.Type = SELRIVEXRebateTypeEnum.Cash;
            cash.Value[SELRIVEXLeaseRetailTypeEnum.Retail] = 1m;
            cash.SetCertificateCode(SELRIVEXLeaseRetailTypeEnum.Retail, "CERT-A");
            Assert.Null(cash.GetCertificateCode(SELRIVEXLeaseRetailTypeEnum.Retail));
            Assert.Equal(1m, cash.ActualCash(SELRIVEXLeaseRetailTypeEnum.Retail));
        }

        static SELRIVEXRebate CapCost()
        {
            var customer = SELRIVEXRecipientType.Customer;
            var types = new[] { new SELRIVEXCustomerType { ID = 7 } };
            // Base cap-cost rebate for customer type 7 with terms 24-36 (Customer 500, Dealer 100)
            // and 39-48 (Customer 700). The add-ons are 2 (30-36, 50), 3 (12-72, 25), the
            // unselected 4 (24-36, 1000) and 5 (30-42, 9).
            return new SELRIVEXRebate
            {
                ID = 1,
                Type = SELRIVEXRebateTypeEnum.CCR,
                Selected = true,
                CustomerTypes = types,
                Terms = new[] { Term(24, 36, (customer, 500m), (SELRIVEXRecipientType.Dealer, 100m)), Term(39, 48, (customer, 700m)) },
                CCRIncrementals = new[]
                {
                    new SELRIVEXRebate { ID = 2, Selected = true, CustomerTypes = types, Terms = new[] { Term(30, 36, (customer, 50m)) } },
                    new SELRIVEXRebate { ID = 3, Selected = true, CustomerTypes = types, Terms = new[] { Term(12, 72, (customer, 25m)) } },
                    new SELRIVEXRebate { ID = 4, Selected = false, CustomerTypes = types, Terms = new[] { Term(24, 36, (customer, 1000m)) } },
                    new SELRIVEXRebate { ID = 5, Selected = true, CustomerTypes = types, Terms = new[] { Term(30, 42, (customer, 9m)) } }
                }
            };
        }

        [Fact]
        public void CapCostTermValuesAddTheSelectedCompatibleAddOns()
        {
            var rebate = CapCost();
            var onlyThree = new[] { new SELRIVEXCompatibilityMatrix { RebateID = 1, CompatibilityList = new[] { 3 } } };

            Assert.Equal(500m, rebate.GetCCR(0, 7, SELRIVEXRecipientType.Customer));
            // 575 = 500 + 50 from add-on 2 + 25 from add-on 3. Add-on 4 is unselected, and add-on
            // 5's 30-42 only partly overlaps 24-36.
            Assert.Equal(575m, rebate.GetTotalTermIndexValue(0, 7, SELRIVEXRecipientType.Customer, null));
            // When a compatibility entry for rebate 1 is given, only the add-ons it lists count:
            // 500 + 25 = 525.
            Assert.Equal(525m, rebate.GetTotalTermIndexValue(0, 7, SELRIVEXRecipientType.Customer, onlyThree));
            var addOns = rebate.GetSelectedCCRAddOns(0, 7, SELRIVEXRecipientType.Customer, null);
            Assert.Equal(new[] { 2, 3 }, addOns.Select(a => a.ID));
            // Each returned add-on carries its term value in its Retail slot.
            Assert.Equal(50m, addOns[0].Value[SELRIVEXLeaseRetailTypeEnum.Retail]);
            Assert.Equal("24-36 mo", rebate.Terms[0].TermName(rebate));
            // ValueTypes lists the recipients that hold a value on the term, here Customer and
            // Dealer.
            Assert.Equal(new[] { SELRIVEXRecipientType.Customer, SELRIVEXRecipientType.Dealer }, rebate.Terms[0].ValueTypes());
        }

        [Fact]
        public void CapCostValuesNeedAnEligibleSelectedRebateAndAnExistingTerm()
        {
            var rebate = CapCost();
            // Term index 2 does not exist, and type 8 is not among the rebate's customer types, so
            // both give null and no add-ons.
            Assert.Null(rebate.GetCCR(2, 7, SELRIVEXRecipientType.Customer));
            Assert.Null(rebate.GetTotalTermIndexValue(0, 8, SELRIVEXRecipientType.Customer, null));
            Assert.Empty(rebate.GetSelectedCCRAddOns(0, 8, SELRIVEXRecipientType.Customer, null));
            // 39-48 takes the add-on of 12-72 that holds it, not the partly overlapping 30-42.
            Assert.Equal(725m, rebate.GetTotalTermIndexValue(1, 7, SELRIVEXRecipientType.Customer, null));
            // A recipient never set on a term reads as 0.
            Assert.Equal(0m, rebate.Terms[1].Val(SELRIVEXRecipientType.Dealer));

            rebate.Selected = false;
            // An unselected base gives no GetCCR value, yet the total still adds its add-ons: 575.
            Assert.Null(rebate.GetCCR(0, 7, SELRIVEXRecipientType.Customer));
            Assert.Equal(575m, rebate.GetTotalTermIndexValue(0, 7, SELRIVEXRecipientType.Customer, null));

            rebate.Selected = true;
            rebate.IsGeneric = true;
            // A generic base counts for type 8 even though it lists only type 7.
            Assert.Equal(500m, rebate.GetCCR(0, 8, SELRIVEXRecipientType.Customer));
            // A generic add-on has no customer types and, like a generic base, counts for any type.
            rebate.CCRIncrementals[0].IsGeneric = true;
            rebate.CCRIncrementals[0].CustomerTypes = null;
            Assert.Equal(new[] { 2 }, rebate.GetSelectedCCRAddOns(0, 8, SELRIVEXRecipientType.Customer, null).Select(a => a.ID));
            // Add-on 3 still lists only type 7 and drops out for type 8, so the total is 500 + 50
            // = 550.
            Assert.Equal(550m, rebate.GetTotalTermIndexValue(0, 8, SELRIVEXRecipientType.Customer, null));

            rebate.Type = SELRIVEXRebateTypeEnum.Cash;
            // On a non-CCR rebate the total is the bare term value, with no add-ons.
            Assert.Equal(500m, rebate.GetTotalTermIndexValue(0, 7, SELRIVEXRecipientType.Customer, null));
            Assert.Empty(rebate.GetSelectedCCRAddOns(0, 7, SELRIVEXRecipientType.Customer, null));
        }

        [Fact]
        public void TermNamesAndValues()
        {
            var ccr = new SELRIVEXRebate { Type = SELRIVEXRebateTypeEnum.APR };
            // For an APR rebate, the 0-1000 range reads as all terms and an equal start and end
            // gives a single month; a Lease rebate's terms are just "Value".
            Assert.Equal("All Eligible Terms", Term(0, 1000).TermName(ccr));
            Assert.Equal("60 mo", Term(60, 60).TermName(ccr));
            Assert.Equal("Value", Term(24, 36).TermName(new SELRIVEXRebate { Type = SELRIVEXRebateTypeEnum.Lease }));
            var empty = new SELRIVEXRebateTerm();
            // A term with no Value container gives null recipients and 0 for any recipient.
            Assert.Null(empty.ValueTypes());
            Assert.Equal(0m, empty.Val(SELRIVEXRecipientType.Customer));
        }

        [Fact]
        public void RebatesAreClassifiedAsLeaseOrRetail()
        {
            Assert.Equal(SELRIVEXLeaseRetailTypeEnum.Lease, new SELRIVEXRebate { Type = SELRIVEXRebateTypeEnum.Lease }.LeaseRetailType);
            // CashOrLease classes as Lease, APR as Retail and CCR as neither. APR rebates are
            // auto-checked and Cash ones are not.
            Assert.Equal(SELRIVEXLeaseRetailTypeEnum.Lease, SELRIVEXRebateReader.GetLeaseRetailType(SELRIVEXRebateTypeEnum.CashOrLease));
            Assert.Equal(SELRIVEXLeaseRetailTypeEnum.Retail, SELRIVEXRebateReader.GetLeaseRetailType(SELRIVEXRebateTypeEnum.APR));
            Assert.Equal(SELRIVEXLeaseRetailTypeEnum.Unknown, SELRIVEXRebateReader.GetLeaseRetailType(SELRIVEXRebateTypeEnum.CCR));
            Assert.True(new SELRIVEXRebate { Type = SELRIVEXRebateTypeEnum.APR }.IsAutoChecked);
            Assert.False(new SELRIVEXRebate { Type = SELRIVEXRebateTypeEnum.Cash }.IsAutoChecked);

            var any = new SELRIVEXRebate { TransactionType = SELRIVEXTransactionTypeEnum.Any };
            // The Any transaction type counts as both lease and retail, but maps to Lease alone;
            // an undefined value 0 maps to Unknown.
            Assert.True(any.IsLease && any.IsRetail);
            var lease = new SELRIVEXRebate { TransactionType = SELRIVEXTransactionTypeEnum.SpecialLease };
            Assert.True(lease.IsLease && !lease.IsRetail);
            var retail = new SELRIVEXRebate { TransactionType = SELRIVEXTransactionTypeEnum.StandardRetail };
            Assert.True(retail.IsRetail && !retail.IsLease);
            Assert.Equal(SELRIVEXLeaseRetailTypeEnum.Lease, SELRIVEXTransactionTypeEnum.Any.TransactionTypeToLeaseRetailEnum());
            Assert.Equal(SELRIVEXLeaseRetailTypeEnum.Retail, SELRIVEXTransactionTypeEnum.SpecialRetail.TransactionTypeToLeaseRetailEnum());
            Assert.Equal(SELRIVEXLeaseRetailTypeEnum.Unknown, ((SELRIVEXTransactionTypeEnum)0).TransactionTypeToLeaseRetailEnum());

            // A 0-1000 credit window does not restrict the rebate, while a minimum of 700 does.
            Assert.False(new SELRIVEXRebate { MinCreditScore = 0, MaxCreditScore = 1000 }.AffectedByCreditScore);
            Assert.True(new SELRIVEXRebate { MinCreditScore = 700, MaxCreditScore = 1000 }.AffectedByCreditScore);
        }

        [Fact]
        public void SingleValueTypeLooksAtTheOnlyValuePair()
        {
            var rebate = new SELRIVEXRebate();
            // The type comes from a single value pair, following later edits to that pair; no
            // pairs or two pairs give Unknown.
            Assert.Equal(SELRIVEXLeaseRetailTypeEnum.Unknown, rebate.SingleValueType());
            rebate.Value.Add(SELRIVEXTransactionTypeEnum.Retail, 1m);
            Assert.Equal(SELRIVEXLeaseRetailTypeEnum.Retail, rebate.SingleValueType());
            rebate.Value.Values[0].Type = SELRIVEXTransactionTypeEnum.StandardLease;
            Assert.Equal(SELRIVEXLeaseRetailTypeEnum.Lease, rebate.SingleValueType());
            rebate.Value.Add(SELRIVEXTransactionTypeEnum.Retail, 2m);
            Assert.Equal(SELRIVEXLeaseRetailTypeEnum.Unknown, rebate.SingleValueType());
        }

        [Fact]
        public void LeaseRetailValueSlots()
        {
            var value = new SELRIVEXLeaseRetailTypeValue();
            value[SELRIVEXLeaseRetailTypeEnum.Lease] = 9m;
            // The write to an empty value is dropped: no pairs are created and Contains stays
            // false.
            Assert.Null(value.Values);
            Assert.False(value.Contains(SELRIVEXLeaseRetailTypeEnum.Lease));

            value.Add(SELRIVEXTransactionTypeEnum.StandardLease, 1m);
            value.Add(SELRIVEXTransactionTypeEnum.Retail, 2m);
            // A second Add with an existing transaction type replaces that pair, so there are 2
            // pairs and Lease reads 3.
            value.Add(SELRIVEXTransactionTypeEnum.StandardLease, 3m);
            Assert.Equal(2, value.Values.Length);
            Assert.Equal(3m, value[SELRIVEXLeaseRetailTypeEnum.Lease]);
            Assert.Equal(2m, value[SELRIVEXLeaseRetailTypeEnum.Retail]);
            Assert.True(value.Contains(SELRIVEXLeaseRetailTypeEnum.Retail));
            Assert.False(value.Contains(SELRIVEXLeaseRetailTypeEnum.Unknown));

            var copy = new SELRIVEXLeaseRetailTypeValue();
            // The copy keeps Lease at 3 after the source's pairs are all set to 4.
            copy.Assign(value);
            value.SetAllTransactionTypeValues(4m);
            Assert.Equal(4m, value[SELRIVEXLeaseRetailTypeEnum.Retail]);
            Assert.Equal(3m, copy[SELRIVEXLeaseRetailTypeEnum.Lease]);

            var wildcard = new SELRIVEXLeaseRetailTypeValue();
            // Called before any Add, SetAllTransactionTypeValues makes Retail read 5 even after
            // Add(Retail, 2). A later Retail write of 6 then lands on every pair.
            wildcard.SetAllTransactionTypeValues(5m);
            wildcard.Add(SELRIVEXTransactionTypeEnum.Retail, 2m);
            Assert.Equal(5m, wildcard[SELRIVEXLeaseRetailTypeEnum.Retail]);
            wildcard[SELRIVEXLeaseRetailTypeEnum.Retail] = 6m;
            Assert.All(wildcard.Values, pair => Assert.Equal(6m, pair.Value));
        }

        [Fact]
        public void RecipientValueSlots()
        {
            var value = new SELRIVEXRecipientValue();
            // An unset recipient reads 0, and overwriting one keeps the same pair array instance.
            // A new recipient adds a pair, giving 2.
            Assert.Equal(0m, value[SELRIVEXRecipientType.Dealer]);
            value[SELRIVEXRecipientType.Dealer] = 100m;
            var pairs = value.Values;
            value[SELRIVEXRecipientType.Dealer] = 150m;
            Assert.Same(pairs, value.Values);
            value[SELRIVEXRecipientType.Customer] = 50m;
            Assert.Equal(150m, value[SELRIVEXRecipientType.Dealer]);
            Assert.Equal(50m, value[SELRIVEXRecipientType.Customer]);
            Assert.Equal(2, value.Values.Length);
        }
    }
}
