/*
 * Decides whether an owned vehicle record meets a loyalty/conquest rule item. Satisfies is the
 * only public entry point. It matches year, make and model, optionally inverts that result, then
 * applies model exclusions, lease/purchase type, sold-day and lease-end windows, mailer and lender
 * checks, and returns false at the first test that fails. Rule text fields are ';'-separated
 * option lists, where empty or "any" means no restriction. Several steps write back into the
 * vehicle argument (lower-casing Model, normalising FinancedBy, clearing SoldDays for trade-ins),
 * so the caller's object is changed after a call.
 */
using RaldeNex.Rebates;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RaldeNex.Rebates
{
    public static class SELRIVEXLoyaltyConquestExtension
    {
        /// <summary>
        /// Each ';' token is one of three forms: a "low-high" inclusive range, a year followed by
        /// extra text meaning that year or newer, or a bare year requiring equality. For example,
        /// "2015-2018" accepts 2016, "2015-" accepts 2022, and "2015" accepts only 2015.
        /// </summary>
        private static Boolean YearOK(
            this SELRIVEXLoyaltyConquestItem lci,
            SELRIVEXRebateVehicleOwnItem v)
        {
            if (string.IsNullOrEmpty(lci.Year)
                || string.Compare(lci.Year, "any", true) == 0)
                return true;
            if (string.IsNullOrEmpty(v.Year))
                return false;

            Boolean result = false;
            // Tokens are trimmed and blank ones dropped, and the loop stops at the first token
            // that matches.
            foreach (String fullY in lci.Year
                .Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries)
                .Where(f => !string.IsNullOrEmpty(f.Trim()))
                .Select(f => f.Trim())
                .ToList())
            {
                List<String> years = fullY
                    .Split(new string[] { "-" }, StringSplitOptions.RemoveEmptyEntries)
                    .Where(f => !string.IsNullOrEmpty(f.Trim()))
                    .Select(f => f.Trim())
                    .ToList();

                // One part after splitting on '-'. The text after the first space is discarded, so
                // "2015 on" becomes "2015".
                if (years.Count == 1)
                {
                    List<string> right = years[0]
                        .Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries)
                        .Where(f => !string.IsNullOrEmpty(f.Trim()))
                        .Select(f => f.Trim())
                        .ToList();

                    years[0] = right[0];

                    Decimal l = 0;
                    Decimal v1 = 0;
                    result = Decimal.TryParse(years[0], out l)
                        && Decimal.TryParse(v.Year, out v1);

                    if (result)
                    {
                        // Any text beyond the leading year, such as a trailing '-' that the split
                        // removed, turns the token into an open lower bound. Otherwise the year
                        // must match exactly.
                        if (fullY != years[0])
                            result = v1 >= l;
                        else
                            result = v1 == l;
                    }
                }
                else
                {
                    Decimal l, r, v1;
                    // Two or more parts: only the first two are used as inclusive bounds. A parse
                    // failure on either bound or on the vehicle year makes the token a non-match.
                    result
                        = Decimal.TryParse(years[0], out l)
                            && Decimal.TryParse(years[1], out r)
                            && Decimal.TryParse(v.Year, out v1)
                            && v1 >= l && v1 <= r;
                }

                if (result)
                    break;
            }

            return result;
        }

        /// <summary>
        /// Case-insensitive exact match against any ';'-separated rule make. An empty rule or "any"
        /// accepts every vehicle, but a restricted rule rejects a vehicle that has no make.
        /// </summary>
        private static Boolean MakeOK(
            this SELRIVEXLoyaltyConquestItem lci,
            SELRIVEXRebateVehicleOwnItem v)
        {
            if (string.IsNullOrEmpty(lci.Make)
                || string.Compare(lci.Make, "any", true) == 0)
                return true;
            if (string.IsNullOrEmpty(v.Make))
                return false;

            Boolean result = false;
            foreach (String m in lci.Make
                .Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries)
                .Where(f => !string.IsNullOrEmpty(f.Trim()))
                .Select(f => f.Trim())
                .ToList())
            {
                result = string.Compare(m, v.Make, true) == 0;
                if (result)
                    break;
            }

            return result;
        }

        /// <summary>
        /// Removes underscores, hyphens, slashes and spaces, so "F-150" and "f 150" compare equal
        /// once lower-cased. Null input returns null.
        /// </summary>
        private static String stripModel(String model)
        {
            return model?.Replace("_", "").Replace("-", "").Replace("/", "").Replace(" ", "");
        }

        /// <summary>
        /// Substring match: a rule model passes when its stripped, lower-cased form appears
        /// anywhere in the stripped vehicle model. For example, rule "CR-V" matches vehicle "crv
        /// ex".
        /// </summary>
        private static Boolean ModelOK(
            this SELRIVEXLoyaltyConquestItem lci,
            SELRIVEXRebateVehicleOwnItem v)
        {
            if (string.IsNullOrEmpty(lci.Model)
                || string.Compare(lci.Model, "any", true) == 0)
                return true;
            if (string.IsNullOrEmpty(v.Model))
                return false;

            Boolean result = false;
            List<String> models = lci.Model
                .Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries)
                .Where(f => !string.IsNullOrEmpty(f.Trim()))
                .Select(f => f.Trim())
                .ToList();

            // The lower-cased model is written back into v.Model, so InExcludeModel and the caller
            // later see it already lower-cased.
            v.Model = v.Model.ToLower();
            foreach (String m in models)
            {
                String l = m.ToLower();
                result = stripModel(v.Model).Contains(stripModel(l));
                if (result)
                    break;
            }

            return result;
        }

        /// <summary>
        /// Applies the same substring test as ModelOK to ExcludeModel, and true means the vehicle
        /// is rejected. With no exclusions or no vehicle model it returns false.
        /// </summary>
        private static Boolean InExcludeModel(
            this SELRIVEXLoyaltyConquestItem lci,
            SELRIVEXRebateVehicleOwnItem v)
        {
            if (string.IsNullOrEmpty(lci.ExcludeModel))
                return false;
            if (string.IsNullOrEmpty(v.Model))
                return false;

            Boolean result = false;
            List<String> models = lci.ExcludeModel
                .Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries)
                .Where(f => !string.IsNullOrEmpty(f.Trim()))
                .Select(f => f.Trim())
                .ToList();

            v.Model = v.Model.ToLower();
            foreach (String m in models)
            {
                String l = m.ToLower();
                result = stripModel(v.Model).Contains(stripModel(l));
                if (result)
                    break;
            }

            return result;
        }

        /// <summary>
        /// Lender names must be equal after lower-casing and stripping; a substring match as used
        /// for models is not enough.
        /// </summary>
        private static Boolean LenderOK(
            this SELRIVEXLoyaltyConquestItem lci,
            SELRIVEXRebateVehicleOwnItem v)
        {
            if (string.IsNullOrEmpty(lci.LenderName)
                || string.Compare(lci.LenderName, "any", true) == 0)
                return true;
            if (string.IsNullOrEmpty(v.FinancedBy))
                return false;

            Boolean result = false;
            List<String> options = lci.LenderName
                .Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries)
                .Where(f => !string.IsNullOrEmpty(f.Trim()))
                .Select(f => f.Trim())
                .ToList();

            // The normalised lender name replaces v.FinancedBy on the caller's object.
            v.FinancedBy = stripModel(v.FinancedBy.ToLower());
            foreach (String m in options)
            {
                String l = m.ToLower();
                result = v.FinancedBy == stripModel(l);
                if (result)
                    break;
            }

            return result;
        }

        /// <summary>
        /// A null rule or a null vehicle never satisfies the rule.
        /// </summary>
        public static Boolean Satisfies(this SELRIVEXLoyaltyConquestItem lci,
            SELRIVEXRebateVehicleOwnItem v)
        {
            if (lci == null || v == null)
                return false;

            // A trade-in-only rule rejects vehicles that are not trade-ins. A rule without that
            // flag accepts both kinds.
            if (lci.IsTradeIn)
                if (!v.IsTradeIn)
                    return false;

            // Clearing SoldDays means a trade-in's sold age can come only from an expired lease
            // below.
            if (v.IsTradeIn)
                v.SoldDays = null;

            Boolean result
                = YearOK(lci, v) && MakeOK(lci, v) && ModelOK(lci, v);

            // Exclude inverts the combined year/make/model match, so the rule passes only vehicles
            // that fail at least one of those three checks.
            if (lci.Exclude)
                result = !result;

            if (!result)
                return false;

            // Model exclusions run after the inversion, so they reject matching models even under
            // an Exclude rule.
            if (InExcludeModel(lci, v))
                return false;

            // Any skips this check. Otherwise a Lease rule needs a leased vehicle, and every other
            // type needs a vehicle that is not leased.
            if (lci.Type != SELRIVEXTransactionTypeEnum.Any)
                if ((lci.Type == SELRIVEXTransactionTypeEnum.Lease) != v.IsLease)
                    return false;

            // When SoldDays is absent, an expired lease supplies the age instead. A lease that
            // ended 10 days ago gives 10.
            Int32? daysSold = v.SoldDays;
            if (!daysSold.HasValue)
                if (v.IsLease && v.LeaseEnds.HasValue && v.LeaseEnds.Value < DateTime.Today.ToUniversalTime())
                    daysSold = (DateTime.Today.ToUniversalTime() - v.LeaseEnds).Value.Days;

            // A vehicle with a known age fails any rule that sets no SoldDays limit. Vehicles with
            // no age pass both of these checks.
            if (daysSold.HasValue && lci.SoldDays == null)
                return false;

            if (daysSold.HasValue && lci.SoldDays.HasValue && daysSold.Value > lci.SoldDays.Value)
                return false;

            // lease end day start must have a matching start
            if (lci.LeaseEndStart.HasValue
                && (!v.LeaseEnds.HasValue
                    || v.LeaseEnds.Value < lci.LeaseEndStart.Value))
                return false;

            // lease end day end must have a matching end
            if (lci.LeaseEndEnd.HasValue
                && (!v.LeaseEnds.HasValue
                    || v.LeaseEnds.Value > lci.LeaseEndEnd.Value))
                return false;

            // lease end must fall between today and the given number of days ahead
            if (lci.LeaseEndDays.HasValue)
            {
                if (!v.LeaseEnds.HasValue)
                    return false;
                // The lease must end between today and LeaseEndDays ahead. With 90, a lease ending
                // in 30 days passes and one ending in 120 days fails.
                if (v.LeaseEnds.Value > DateTime.Today.ToUniversalTime().AddDays(lci.LeaseEndDays.Value)
                    || v.LeaseEnds.Value < DateTime.Today)
                    return false;
            }

            // must have received mailer if the conquest schedule is applied
            if (lci.MailerRequired)
                if (!v.MailerReceived.HasValue || !v.MailerReceived.Value)
                    return false;

            // The lender test runs last, so FinancedBy is rewritten only when every earlier test
            // has passed.
            if (!LenderOK(lci, v))
                return false;

            return true;
        }
    }
}
