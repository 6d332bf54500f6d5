/*
 * Tests for the option-rule matcher, the option-code splitter, customer-type elimination over a
 * rebate set, and offer sorting. Each test builds its fixtures from static helpers and checks only
 * the results the rebate types return. A rebate set is switched to one customer type with
 * SetCustomerType. After that switch, the set's IsEliminated, SelectedRebates and AllRebates
 * answers and each rebate's recipient type follow that type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaldeNex.Rebates;
using Xunit;

namespace RaldeNex.Rebates.Tests
{
    // Jobs 5, 6 and 11: option rules, customer-type eligibility over a rebate set, and sorting.
    public class OptionAndSelectionTests
    {
        /// <summary>
        /// Builds one option rule as a tuple: Item1 is the all-codes flag, Item2 lists each code
        /// with a flag where true marks it as excluded, and Item3 is the optional value the rule
        /// yields.
        /// </summary>
        static Tuple<bool, List<Tuple<string, bool>>, double?> Rule(bool all, double? value, params (string, bool)[] codes)
        {
            return Tuple.Create(all, codes.Select(c => Tuple.Create(c.Item1, c.Item2)).ToList(), value);
        }

        // The rules the loaders build from the option rows "&PKG1;!PKG2" and "SUN;NAV" (value 250).
        static SELRIVEXRebate WithOptions()
        {
            return new SELRIVEXRebate
            {
                OptionValue = new List<Tuple<bool, List<Tuple<string, bool>>, double?>>
                {
                    Rule(true, null, ("PKG1", false), ("PKG2", true)),
                    Rule(false, 250, ("NAV", false), ("SUN", false))
                }
            };
        }

        [Fact]
        public void OptionOKTakesTheFirstRuleThatTheChosenCodesMeet()
        {
            var rebate = WithOptions();

            // PKG1 is chosen and PKG2 is not, so the first rule (all of PKG1 and not PKG2) is met
            // and yields its null value.
            Assert.Equal(Tuple.Create(true, (double?)null), rebate.OptionOK(SELRIVEXRebateExtention.OptionCodeToArray("PKG1|NAV")));
            // PKG2 is chosen, so the first rule fails on its exclusion; the second rule needs any
            // of NAV or SUN, NAV is chosen, so the result is true with 250.
            Assert.Equal(Tuple.Create(true, (double?)250), rebate.OptionOK(SELRIVEXRebateExtention.OptionCodeToArray("PKG1; PKG2,NAV")));
        }

        [Fact]
        public void OptionRulesForMissingExcludedAndEmptyChoices()
        {
            var rebate = WithOptions();
            // TOW meets neither rule, and null or empty choices fail too, as does a rebate with no
            // option rules.
            Assert.False(rebate.OptionOK(new[] { "TOW" }).Item1);
            Assert.False(rebate.OptionOK(null).Item1);
            Assert.False(rebate.OptionOK(new string[0]).Item1);
            Assert.False(new SELRIVEXRebate().OptionOK(new[] { "PKG1" }).Item1);

            // A rule made only of an exclusion passes for any choice that does not contain the
            // excluded code.
            var onlyExclusion = new SELRIVEXRebate { OptionValue = new List<Tuple<bool, List<Tuple<string, bool>>, double?>> { Rule(false, 10, ("X", true)) } };
            Assert.Equal(Tuple.Create(true, (double?)10), onlyExclusion.OptionOK(new[] { "Y" }));
            Assert.False(onlyExclusion.OptionOK(new[] { "X" }).Item1);

            // The splitter accepts "|", ";" and "," as separators, trims spaces and drops empty
            // pieces; a blank string gives null rather than an empty array.
            Assert.Equal(new[] { "A1", "B2", "C3", "D4" }, SELRIVEXRebateExtention.OptionCodeToArray("A1|B2; C3,,D4 "));
            Assert.Null(SELRIVEXRebateExtention.OptionCodeToArray("  "));
        }

        static SELRIVEXCustomerType[] Types(params int[] ids)
        {
            // Customer type 2 carries the Dealer recipient and every other ID carries Customer, so
            // recipient lookups show which type entry matched.
            return ids.Select(id => new SELRIVEXCustomerType { ID = id, Recipient = id == 2 ? SELRIVEXRecipientType.Dealer : SELRIVEXRecipientType.Customer }).ToArray();
        }

        static SELRIVEXRebatesData RebateSet()
        {
            // The set lists customer types 1 and 2; rebate 3 holds add-ons 4, 5 and 7, rebate 6 is
            // generic with no customer types, and 7 and 8 are unselected.
            return new SELRIVEXRebatesData
            {
                CustomerTypes = new[] { new SELRIVEXRebateCustomerType { ID = 1 }, new SELRIVEXRebateCustomerType { ID = 2 } },
                Rebates = new[]
                {
                    new SELRIVEXRebate { ID = 1, Type = SELRIVEXRebateTypeEnum.Cash, Selected = true, CustomerTypes = Types(1, 2) },
                    new SELRIVEXRebate { ID = 2, Type = SELRIVEXRebateTypeEnum.Cash, Selected = true, CustomerTypes = Types(1) },
                    new SELRIVEXRebate { ID = 3, Type = SELRIVEXRebateTypeEnum.Lease, CustomerTypes = Types(2), CCRIncrementals = new[]
                    {
                        new SELRIVEXRebate { ID = 4, Selected = true, CustomerTypes = Types(1) },
                        new SELRIVEXRebate { ID = 5, Selected = true, CustomerTypes = Types(2) },
                        new SELRIVEXRebate { ID = 7, Selected = false, CustomerTypes = Types(2) }
                    } },
                    new SELRIVEXRebate { ID = 6, Type = SELRIVEXRebateTypeEnum.Cash, Selected = true, IsGeneric = true },
                    new SELRIVEXRebate { ID = 8, Type = SELRIVEXRebateTypeEnum.Cash, Selected = false, CustomerTypes = Types(2) }
                }
            };
        }

        [Fact]
        public void ACustomerTypeEliminatesTheRebatesThatDoNotListIt()
        {
            var data = RebateSet();
            data.SetCustomerType(2);

            Assert.Equal(2, data.CustomerTypeID);
            // Rebate 1 lists both types, and the type 2 entry is Dealer.
            Assert.Equal(SELRIVEXRecipientType.Dealer, data.Rebates[0].ReceipientType);
            Assert.True(data.IsEliminated(2));
            Assert.False(data.IsEliminated(1));
            // For type 2, rebate 2 (type 1 only), add-on 4 (type 1 only) and the unselected 7 and
            // 8 drop out, leaving 3, 1, 6, 5 in that order.
            Assert.Equal(new[] { 3, 1, 6, 5 }, data.SelectedRebates().Select(r => r.ID));
            // AllRebates ignores selection and customer type, giving the top-level rebates in
            // order followed by the add-ons.
            Assert.Equal(new[] { 1, 2, 3, 6, 8, 4, 5, 7 }, data.AllRebates().Select(r => r.ID));
        }

        [Fact]
        public void EliminationRules()
        {
            var data = RebateSet();
            // The ID lookup reaches add-ons: 4 lists only type 1. A generic rebate, an unknown ID
            // and customer type 0 are never eliminated.
            Assert.True(data.IsEliminated(4, 2));
            Assert.False(data.IsEliminated(6, 2));
            Assert.False(data.IsEliminated(99, 2));
            Assert.False(data.IsEliminated(2, 0));
            Assert.True(data.Rebates[1].CustomerTypeOK(0));
            Assert.False(new SELRIVEXRebate().CustomerTypeOK(1));

            data.SetCustomerType(1);
            Assert.Equal(SELRIVEXRecipientType.Customer, data.Rebates[0].ReceipientType);
            // Rebate 3 lists only type 2, so under type 1 it has no recipient.
            Assert.Equal(SELRIVEXRecipientType.Undefined, data.Rebates[2].ReceipientType);

            data.CustomerTypes = new[] { new SELRIVEXRebateCustomerType { ID = 1 } };
            // With the set's type list cut to type 1 alone, rebate 8, which lists only type 2, is
            // no longer reported as eliminated for type 1.
            Assert.False(data.IsEliminated(8, 1));

            var empty = new SELRIVEXRebatesData();
            // A set with no rebates still stores the type ID, and both rebate lists come back
            // null.
            empty.SetCustomerType(3);
            Assert.Equal(3, empty.CustomerTypeID);
            Assert.Null(empty.SelectedRebates());
            Assert.Null(empty.AllRebates());
        }

        [Fact]
        public void OffersSortNonGenericFirstThenByName()
        {
            var offers = new List<SELRIVEXRebate>
            {
                new SELRIVEXRebate { Name = "A", IsGeneric = true },
                new SELRIVEXRebate { Name = "C" },
                new SELRIVEXRebate { Name = "B" },
                new SELRIVEXRebate { Name = "0", IsGeneric = true }
            };
            offers.Sort(new SELRIVEXRebateComparer());

            // Non-generic offers come first, then each group is ordered by name: B before C, and
            // "0" before "A".
            Assert.Equal(new[] { "B", "C", "0", "A" }, offers.Select(o => o.Name));
        }
    }
}
