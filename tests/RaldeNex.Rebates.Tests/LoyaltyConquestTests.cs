/*
 * Checks SELRIVEXLoyaltyConquestItem.Satisfies against owned vehicles. Offer wraps a fragment of
 * item fields in the offer XML and deserializes it, so each test states only the rules it checks.
 * Vehicle builds a fresh 2018 Ford F-150 XLT on each call. Satisfies also changes its input: the
 * tests expect it to lower-case Model and to clear SoldDays on a trade-in. Lease dates are set
 * relative to DateTime.Today.
 */
using System;
using RaldeNex.Rebates;
using Xunit;

namespace RaldeNex.Rebates.Tests
{
    // Job 7: an owned vehicle matched against a loyalty/conquest offer read from its XML.
    public class LoyaltyConquestTests
    {
        static SELRIVEXLoyaltyConquestItem Offer(string fields)
        {
            var xml = "<SELRIVEXLoyaltyConquest xmlns=\"http://raldenex/synevio\"><Item><SELRIVEXLoyaltyConquestItem>"
                + fields + "</SELRIVEXLoyaltyConquestItem></Item></SELRIVEXLoyaltyConquest>";
            return SELRIVEXRebateReader.Deserialize<SELRIVEXLoyaltyConquest>(xml).Item[0];
        }

        static SELRIVEXRebateVehicleOwnItem Vehicle(string year = "2018", string make = "Ford", string model = "F-150 XLT")
        {
            return new SELRIVEXRebateVehicleOwnItem { Year = year, Make = make, Model = model };
        }

        [Fact]
        public void AnOwnedVehicleMeetsTheOfferReadFromXml()
        {
            // The vehicle passes every rule at once: 2018 falls in "2015 up", Ford is in the list,
            // f150 matches F-150 XLT despite case and hyphen, 90 sold days is within 180, and a
            // vehicle that is not leased counts as retail.
            var offer = Offer("<Year>2015 up</Year><Make>Toyota;Ford</Make><Model>f150</Model><SoldDays>180</SoldDays><Type>Retail</Type>");
            var vehicle = Vehicle();
            vehicle.SoldDays = 90;

            Assert.True(offer.Satisfies(vehicle));
            // Satisfies lower-cased the vehicle's Model in place.
            Assert.Equal("f-150 xlt", vehicle.Model);
            Assert.False(offer.Satisfies(Vehicle(year: "2014")));
            // Empty XML gives null rather than an exception.
            Assert.Null(SELRIVEXRebateReader.Deserialize<SELRIVEXLoyaltyConquest>(""));
        }

        [Fact]
        public void YearRules()
        {
            Assert.True(Offer("<Year>2018</Year>").Satisfies(Vehicle()));
            Assert.False(Offer("<Year>2017</Year>").Satisfies(Vehicle()));
            // Ranges include the years between their ends, and a semicolon list passes if any
            // entry does: 2018 fits "2017 up" though not 2010.
            Assert.True(Offer("<Year>2016-2019</Year>").Satisfies(Vehicle()));
            Assert.False(Offer("<Year>2012-2014</Year>").Satisfies(Vehicle()));
            Assert.True(Offer("<Year>2010; 2017 up</Year>").Satisfies(Vehicle()));
            // "any" matches even a vehicle with no year, while a set year fails it.
            Assert.True(Offer("<Year>any</Year>").Satisfies(Vehicle(year: null)));
            Assert.False(Offer("<Year>2018</Year>").Satisfies(Vehicle(year: null)));
        }

        [Fact]
        public void MakeModelAndExclusionRules()
        {
            Assert.True(Offer("<Make>ford</Make><Model>any</Model>").Satisfies(Vehicle()));
            Assert.False(Offer("<Make>Chevrolet</Make>").Satisfies(Vehicle()));
            Assert.False(Offer("<Model>Ranger</Model>").Satisfies(Vehicle()));
            Assert.False(Offer("<Model>F150</Model>").Satisfies(Vehicle(model: null)));
            // Exclude turns the make rule around: a listed make fails and any other make passes.
            Assert.False(Offer("<Make>Ford</Make><Exclude>true</Exclude>").Satisfies(Vehicle()));
            Assert.True(Offer("<Make>Ford</Make><Exclude>true</Exclude>").Satisfies(Vehicle(make: "Honda")));
            // Excluding XLT is enough to fail F-150 XLT, so excluded models match on part of the
            // name.
            Assert.False(Offer("<ExcludeModel>Raptor;XLT</ExcludeModel>").Satisfies(Vehicle()));
            Assert.False(Offer("<Make>Ford</Make>").Satisfies(null));
        }

        [Fact]
        public void TradeInAndTransactionTypeRules()
        {
            Assert.False(Offer("<IsTradeIn>true</IsTradeIn>").Satisfies(Vehicle()));
            var tradeIn = Vehicle();
            tradeIn.IsTradeIn = true;
            // 900 sold days would break a days-sold limit, but for a trade-in Satisfies clears
            // SoldDays and passes.
            tradeIn.SoldDays = 900;
            Assert.True(Offer("<IsTradeIn>true</IsTradeIn>").Satisfies(tradeIn));
            Assert.Null(tradeIn.SoldDays);

            var leased = Vehicle();
            leased.IsLease = true;
            Assert.True(Offer("<Type>Lease</Type>").Satisfies(leased));
            Assert.False(Offer("<Type>Retail</Type>").Satisfies(leased));
            Assert.False(Offer("<Type>Lease</Type>").Satisfies(Vehicle()));
        }

        [Fact]
        public void DaysSoldAndLeaseEndRules()
        {
            var sold = Vehicle();
            sold.SoldDays = 200;
            // Even with no SoldDays field some days-sold limit applies, and 200 days exceeds it.
            Assert.False(Offer("").Satisfies(sold));
            Assert.False(Offer("<SoldDays>180</SoldDays>").Satisfies(sold));

            var expired = Vehicle();
            expired.IsLease = true;
            expired.LeaseEnds = DateTime.Today.AddDays(-10);
            // A lease that ended 10 days ago counts as sold 10 days ago: over a limit of 5, within
            // 30.
            Assert.False(Offer("<SoldDays>5</SoldDays>").Satisfies(expired));
            Assert.True(Offer("<SoldDays>30</SoldDays>").Satisfies(expired));

            var ending = Vehicle();
            ending.LeaseEnds = DateTime.Today.AddDays(30);
            // A lease ending in 30 days passes a LeaseEndDays of 90 and fails 20; a vehicle with
            // no lease end fails the rule.
            Assert.True(Offer("<LeaseEndDays>90</LeaseEndDays>").Satisfies(ending));
            Assert.False(Offer("<LeaseEndDays>20</LeaseEndDays>").Satisfies(ending));
            Assert.False(Offer("<LeaseEndDays>90</LeaseEndDays>").Satisfies(Vehicle()));
            // The window runs from 20 to 40 days ahead, written in the sortable s format; 30 days
            // is inside it, 50 and 10 are outside.
            var window = "<LeaseEndStart>" + DateTime.Today.AddDays(20).ToString("s") + "</LeaseEndStart><LeaseEndEnd>" + DateTime.Today.AddDays(40).ToString("s") + "</LeaseEndEnd>";
            Assert.True(Offer(window).Satisfies(ending));
            ending.LeaseEnds = DateTime.Today.AddDays(50);
            Assert.False(Offer(window).Satisfies(ending));
            ending.LeaseEnds = DateTime.Today.AddDays(10);
            Assert.False(Offer(window).Satisfies(ending));
        }

        [Fact]
        public void MailerAndLenderRules()
        {
            var vehicle = Vehicle();
            Assert.False(Offer("<MailerRequired>true</MailerRequired>").Satisfies(vehicle));
            vehicle.MailerReceived = true;
            Assert.True(Offer("<MailerRequired>true</MailerRequired>").Satisfies(vehicle));

            Assert.False(Offer("<LenderName>Ally Financial</LenderName>").Satisfies(vehicle));
            // The lender name matches FinancedBy despite case and a hyphen in place of the space,
            // and a semicolon list passes on any entry.
            vehicle.FinancedBy = "ALLY-Financial";
            Assert.True(Offer("<LenderName>Chase;Ally Financial</LenderName>").Satisfies(vehicle));
            Assert.False(Offer("<LenderName>Capital One</LenderName>").Satisfies(vehicle));
        }
    }
}
