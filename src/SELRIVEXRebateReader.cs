/*
 * Turns the ordered result sets of one SqlDataReader into SELRIVEXRebate objects. The first set
 * creates one rebate per REBATE_ID in a dictionary that every later pass shares. Each later set
 * adds one kind of detail to those rebates: lenders, customer types, certificate codes, terms and
 * values, tiers, maximum terms, availability flags and options. The result sets must arrive in
 * this exact order, because the reader moves forward with NextResult and never goes back. Each row
 * is first copied into a JObject by ToJObject, where a missing key stands for a SQL NULL, and some
 * columns carry XML that Deserialize reads.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.Data.Sql;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace RaldeNex.Rebates
{
    /// <summary>
    /// Stateless helpers; all state for one load lives in the locals of LoadFromDataReader.
    /// </summary>
    public static class SELRIVEXRebateReader
    {
        /// <summary>
        /// Consumes the reader's result sets in a fixed order. It returns null as soon as one
        /// expected set is missing, and it throws when a non-CCRInc rebate has no lender rows or
        /// when a term row has a value but no transaction type. Later sets only decorate rebates
        /// created by the first set.
        /// </summary>
        public static IEnumerable<SELRIVEXRebate> LoadFromDataReader(SqlDataReader reader)
        {
            // Keyed by REBATE_ID. Every later pass looks rebates up here, so rows in later sets
            // whose REBATE_ID never appeared in the first set are dropped without error.
            var rebateMap = new Dictionary<int, SELRIVEXRebate>();
            // Load Rebate
            while (reader.Read())
            {
                var r = ToJObject(reader);
                // If REBATE_ID repeats in the first set, only the first row fills the fields and
                // later duplicates are ignored.
                if (!rebateMap.TryGetValue(r.Value<int>("REBATE_ID"), out SELRIVEXRebate rebate))
                {
                    rebate = new SELRIVEXRebate()
                    {
                        ID = r.Value<int>("REBATE_ID"),
                    };
                    rebateMap.Add(rebate.ID, rebate);

                    rebate.ReceipientType = (SELRIVEXRecipientType)r.Value<int>("REBATE_RECIPIENT_ID");
                    rebate.IsGeneric = r.Value<int>("IS_GENERIC") == 1;
                    rebate.MinCreditScore = r.Value<int>("MIN_CREDIT_SCORE");
                    rebate.MaxCreditScore = r.Value<int>("MAX_CREDIT_SCORE");
                    rebate.Type = (SELRIVEXRebateTypeEnum)r.Value<int>("REBATE_TYPE_ID");
                    // ToJObject stores only double, not decimal, so the value is read as double
                    // and converted; a NULL column is absent and gives null.
                    rebate.CertificateBaseValue = r["CERTIFICATE_VALUE"] == null ? (decimal?)null : (decimal)r.Value<double>("CERTIFICATE_VALUE");
                    rebate.Name = r.Value<string>("NAME");
                    rebate.NameDisplay = r.Value<string>("NAME_DISPLAY");
                    // Certificate rebates always require manual input, whatever IS_MANUAL_VALUE
                    // says.
                    rebate.ManualValueInputRequired = (r.Value<int>("IS_MANUAL_VALUE") != 0) || (rebate.Type == SELRIVEXRebateTypeEnum.Certificate);
                    // Unlike the line above, this holds only for the exact value 1; an
                    // IS_MANUAL_VALUE of 2 makes input manual but leaves the default value
                    // unemptied.
                    rebate.defaultValueisEmpty = r.Value<int>("IS_MANUAL_VALUE") == 1;
                    rebate.StartDate = r.Value<DateTime>("START_DATE");
                    // Moves the stop to the last millisecond of the stop day, so a STOP_DATE at
                    // midnight becomes 23:59:59.999 of that day and the whole day counts as
                    // included.
                    rebate.StopDate = r.Value<DateTime>("STOP_DATE").AddDays(1).AddMilliseconds(-1);
                    rebate.RevisionDate = r.Value<DateTime>("REVISION_DATE");
                    rebate.VehicleStartDate = r["VEHICLE_START_DATE"] == null ? (DateTime?)null : r.Value<DateTime>("VEHICLE_START_DATE");
                    // Same inclusive end-of-day shift as StopDate, applied only when the column is
                    // not NULL.
                    rebate.VehicleStopDate = r["VEHICLE_STOP_DATE"] == null ? (DateTime?)null : r.Value<DateTime>("VEHICLE_STOP_DATE").AddDays(1).AddMilliseconds(-1);
                    rebate.AvailableToAll = r.Value<int>("IS_AVAILABLE_TO_ALL") != 0;
                    rebate.Number = r.Value<string>("NUMBER");
                    rebate.IdentCode = r["IDENT_CODE"] == null ? null : r.Value<string>("IDENT_CODE");
                    rebate.CashCanBeUsedAsCCR = r.Value<int>("USE_CASH_AS_CCR") != 0;
                    // SpecifyKind only relabels the stored time as UTC; it does not convert it
                    // from any other zone.
                    rebate.UpdateTS = DateTime.SpecifyKind(r.Value<DateTime>("EDITED_TS"), DateTimeKind.Utc);
                    rebate.CategoryID = (r["CATEGORY_ID"] == null) ? (int?)null : r.Value<int>("CATEGORY_ID");
                    rebate.SubcategoryID = (r["SUBCATEGORY_ID"] == null) ? (int?)null : r.Value<int>("SUBCATEGORY_ID");
                    // The column holds XML; an empty string also gives null through Deserialize.
                    rebate.LoyaltyConquest = r["LOYALTY_CONQUEST"] == null ? null : Deserialize<SELRIVEXLoyaltyConquest>(r.Value<string>("LOYALTY_CONQUEST"));
                    rebate.VINSpecific = r.Value<int>("IS_VINSPECIFIC") != 0;
                    rebate.IsDealerSpecific = r.Value<int>("IS_DEALERSPECIFIC") != 0;
                    rebate.ValueType = (SELRIVEXRebateValueTypeEnum)r.Value<int>("VALUE_TYPE_ID");
                    rebate.InfoPurposeOnly = r.Value<int>("IS_INFOONLY") != 0;
                    rebate.IPOValue = r["IPO_VALUE"] == null ? (int?)null : r.Value<int>("IPO_VALUE");
                    rebate.IPOValueType = r["REBATE_IPO_VALUETYPE_ID"] == null ? (DALTEVOInfoPurposeOnlyValueType?)null : (DALTEVOInfoPurposeOnlyValueType)r.Value<int>("REBATE_IPO_VALUETYPE_ID");
                    rebate.Order = r.Value<int>("ORDER_NO");
                }
            }

            // TransactionFinancialInstitution
            if (!reader.NextResult())
                return null;
            // Lender rows grouped per rebate ID, kept in the order the reader returns them.
            var map_TranFin = new Dictionary<int, List<SELRIVEXTranFinancial>>();
            while (reader.Read())
            {
                var r = ToJObject(reader);
                if (rebateMap.TryGetValue(r.Value<int>("REBATE_ID"), out SELRIVEXRebate rebate))
                {
                    if (!map_TranFin.TryGetValue(rebate.ID, out List<SELRIVEXTranFinancial> tranfins))
                    {
                        tranfins = new List<SELRIVEXTranFinancial>();
                        map_TranFin.Add(rebate.ID, tranfins);
                    }
                    var tranfin = new SELRIVEXTranFinancial()
                    {
                        TransactionType = (SELRIVEXTransactionTypeEnum)r.Value<int>("TRANSACTION_TYPE_ID"),
                        FinancialInstitutionID = r.Value<int>("FINANCIAL_INSTITUTION_ID"),
                        LenderCode = r.Value<string>("LENDER_CODE"),
                        FinancialInstitution = r.Value<string>("NAME"),
                    };
                    tranfins.Add(tranfin);
                }
            }
            foreach (var rebate in rebateMap.Values)
            {
                // Every rebate gets an array here, empty when it had no lender rows, so the checks
                // below never see null.
                rebate.SELRIVEXTranFinancials = map_TranFin.TryGetValue(rebate.ID, out List<SELRIVEXTranFinancial> tranfins) ? tranfins.ToArray() : new SELRIVEXTranFinancial[0];

                // Non-CCRInc rebates collapse their lender list into single fields taken from the
                // first row, then drop the list; CCRInc rebates keep the full array.
                if (rebate.Type != SELRIVEXRebateTypeEnum.CCRInc)
                {
                    if (rebate.SELRIVEXTranFinancials.Length != 0)
                    {
                        var tranFin = rebate.SELRIVEXTranFinancials[0];

                        // The "_ANY_" lender code maps to FinancialInstitutionID 0 rather than the
                        // row's own ID.
                        if (tranFin.LenderCode == "_ANY_")
                            rebate.FinancialInstitutionID = 0;
                        else
                            rebate.FinancialInstitutionID = tranFin.FinancialInstitutionID;

                        rebate.LenderCode = tranFin.LenderCode;
                        rebate.FinancialInstitution = tranFin.FinancialInstitution;

                        rebate.TransactionType = tranFin.TransactionType;
                        // With two or more lender rows and a LeaseRetailType of Unknown, the first
                        // row's transaction type is replaced by Any. With one row, the first row's
                        // type stands.
                        if (rebate.LeaseRetailType == SELRIVEXLeaseRetailTypeEnum.Unknown && rebate.SELRIVEXTranFinancials.Length > 1)
                            rebate.TransactionType = SELRIVEXTransactionTypeEnum.Any;
                        rebate.SELRIVEXTranFinancials = null;
                    }
                    else
                    {
                        // A rebate with no rows in this result set has an empty list and stops
                        // the load here.
                        throw new SELRIVEXRebateException(SELRIVEXRebateException.CodeEnum.NoTransactionFinancialInstitution, $"No TransactionFinancialInstitution record is found for RebateID:{rebate.ID}");
                    }
                }
                else // (rebate.Type == SELRIVEXRebateTypeEnum.CCRInc)
                {
                    // CCRInc rebates get SpecialLease whatever their lender rows say, and their
                    // SELRIVEXTranFinancials array is left in place.
                    rebate.TransactionType = SELRIVEXTransactionTypeEnum.SpecialLease;
                }
            }


            // MNFEmployeeType
            if (!reader.NextResult())
                return null;
            var map_CustTypes = new Dictionary<int, List<SELRIVEXCustomerType>>();
            while (reader.Read())
            {
                var r = ToJObject(reader);
                // Rows for generic rebates are skipped, so a generic rebate never gets
                // CustomerTypes from this set.
                if (rebateMap.TryGetValue(r.Value<int>("REBATE_ID"), out SELRIVEXRebate rebate) && !rebate.IsGeneric)
                {
                    if (!map_CustTypes.TryGetValue(rebate.ID, out List<SELRIVEXCustomerType> custTypes))
                    {
                        custTypes = new List<SELRIVEXCustomerType>();
                        map_CustTypes.Add(rebate.ID, custTypes);
                    }

                    custTypes.Add(new SELRIVEXCustomerType()
                    {
                        ID = r.Value<int>("MNF_EMPLOYEE_TYPE_ID"),
                        Recipient = (SELRIVEXRecipientType)r.Value<int>("REBATE_RECIPIENT_ID"),
                        AutoSelect = r.Value<int>("AUTO_SELECT") != 0,
                    });
                }
            }
            // Only rebates with at least one row get an array; the others keep whatever
            // CustomerTypes they were constructed with.
            foreach (var kv in map_CustTypes)
            {
                var rebate = rebateMap[kv.Key];
                rebate.CustomerTypes = kv.Value.ToArray();
            }

            // RebateCertificateCode
            if (!reader.NextResult())
                return null;
            var map_CertCodeQty = new Dictionary<int, List<SELRIVEXCertificateCodeQty>>();
            while (reader.Read())
            {
                var r = ToJObject(reader);
                if (rebateMap.TryGetValue(r.Value<int>("REBATE_ID"), out SELRIVEXRebate rebate))
                {
                    if (!map_CertCodeQty.TryGetValue(rebate.ID, out List<SELRIVEXCertificateCodeQty> certCodeQty))
                    {
                        certCodeQty = new List<SELRIVEXCertificateCodeQty>();
                        map_CertCodeQty.Add(rebate.ID, certCodeQty);
                    }

                    certCodeQty.Add(new SELRIVEXCertificateCodeQty()
                    {
                        Code = r["CODE"] == null ? null : r.Value<string>("CODE"),
                        Qty = r.Value<int>("QUANTITY"),
                    });
                }
            }
            foreach (var kv in map_CertCodeQty)
            {
                var rebate = rebateMap[kv.Key];
                rebate.CertificateCodeQtys = kv.Value.ToArray();
            }

            // RebateTerm
            if (!reader.NextResult())
                return null;
            // The first map collects terms for rebates that have them. The second collects
            // per-transaction-type maximums for manual-value rebates without a lease/retail type.
            var map_rebateTerms = new Dictionary<int, List<SELRIVEXRebateTerm>>();
            var map_rebateMaxValues = new Dictionary<int, SELRIVEXLeaseRetailTypeValue>();
            while (reader.Read())
            {
                var r = ToJObject(reader);
                if (rebateMap.TryGetValue(r.Value<int>("REBATE_ID"), out SELRIVEXRebate rebate))
                {
                    if (r["TRANSACTION_TYPE_ID"] == null && r["VALUE"] != null) // ONLY True for Old Data Processed with old Database code
                        throw new SELRIVEXRebateException(SELRIVEXRebateException.CodeEnum.IncorrectTranTypeForValue, $"Unknown Transaction Type For Value. RebateID:{rebate.ID}"); // LEGACY HANDLING

                    // A NULL TRANSACTION_TYPE_ID falls back to the rebate's own type, which the
                    // lender pass above has already set.
                    SELRIVEXTransactionTypeEnum transactionType = r["TRANSACTION_TYPE_ID"] == null ? rebate.TransactionType : (SELRIVEXTransactionTypeEnum)r.Value<int>("TRANSACTION_TYPE_ID"); // ONLY for OLD Data
                    SELRIVEXRecipientType recipientType = r["REBATE_RECIPIENT_ID"] == null ? rebate.ReceipientType : (SELRIVEXRecipientType)r.Value<int>("REBATE_RECIPIENT_ID"); // ONLY for OLD Data

                    // Lease and APR rebates always build terms. Other types build a term only when
                    // the range is not the full 0 to 1000, which stands for "no term limit".
                    if (GetLeaseRetailType(rebate.Type) != SELRIVEXLeaseRetailTypeEnum.Unknown || r.Value<int>("TERM_START") != 0 || r.Value<int>("TERM_END") != 1000) // True for valid SELRIVEXRebateTerm for Retail/Lease
                    {
                        // Create SELRIVEXRebateTerm
                        if (!map_rebateTerms.TryGetValue(rebate.ID, out List<SELRIVEXRebateTerm> terms))
                        {
                            terms = new List<SELRIVEXRebateTerm>();
                            map_rebateTerms.Add(rebate.ID, terms);
                        }

                        // Rows with the same start and end share one term, so each recipient's
                        // value lands in one SELRIVEXRecipientValue; the transaction type of the
                        // first such row is the one kept.
                        var term = terms.FirstOrDefault(f => f.Start == r.Value<int>("TERM_START") && f.End == r.Value<int>("TERM_END"));
                        if (term == null)
                        {
                            term = new SELRIVEXRebateTerm()
                            {
                                Start = r.Value<int>("TERM_START"),
                                End = r.Value<int>("TERM_END"),
                                TransactionType = transactionType,
                                Value = new SELRIVEXRecipientValue(),
                            };
                            terms.Add(term);
                        }
                        // A NULL VALUE leaves the term with no value for that recipient.
                        if (r["VALUE"] != null) // ONLY for Old Data
                            term.Value[recipientType] = (decimal)r.Value<double>("VALUE");
                    }

                    // For rebates that are neither lease nor retail, each row also adds a flat
                    // value keyed by transaction type, independent of the term work above.
                    if (GetLeaseRetailType(rebate.Type) == SELRIVEXLeaseRetailTypeEnum.Unknown) // True for SELRIVEXRebate for not Retail/Lease
                    {
                        // NULL VALUE counts as 0 here, but such rows never update the maximums
                        // below.
                        var value = r["VALUE"] == null ? 0 : (decimal)r.Value<double>("VALUE");
                        if (rebate.ManualValueInputRequired && r["VALUE"] != null)
                        {
                            // MaxValue keeps the smallest value seen across rows: values 500 then
                            // 300 give 300, and a third row of 400 leaves it at 300.
                            if (rebate.MaxValue != null)
                                rebate.MaxValue = Math.Min(value, rebate.MaxValue.Value);
                            else
                                rebate.MaxValue = value;

                            if (!map_rebateMaxValues.TryGetValue(rebate.ID, out SELRIVEXLeaseRetailTypeValue maxValues))
                            {
                                maxValues = new SELRIVEXLeaseRetailTypeValue();
                                map_rebateMaxValues.Add(rebate.ID, maxValues);
                            }
                            // Records each row's value per transaction type, before the zeroing
                            // below, so the maximums keep the real numbers.
                            maxValues.Add(transactionType, value);

                            // When the default must be empty, the value stored in rebate.Value is
                            // 0, while MaxValue and maxValues keep the real amount.
                            if (rebate.defaultValueisEmpty)
                            {
                                value = 0;
                            }
                        }
                        rebate.Value.Add(transactionType, value);
                    }
                }
            }
            foreach (var kv in map_rebateTerms)
            {
                var rebate = rebateMap[kv.Key];
                rebate.Terms = kv.Value.ToArray();
            }
            // Per-type maximums are kept only when there is more than one entry; a single maximum
            // is already covered by MaxValue.
            foreach (var kv in map_rebateMaxValues)
            {
                if (kv.Value.Values != null && kv.Value.Values.Length > 1)
                {
                    var rebate = rebateMap[kv.Key];
                    rebate.MaxValues = kv.Value;
                }
            }

            // RebateTiers
            if (!reader.NextResult())
                return null;
            var map_rebateTiers = new Dictionary<int, List<SELRIVEXRebateTier>>();
            while (reader.Read())
            {
                var r = ToJObject(reader);
                if (rebateMap.TryGetValue(r.Value<int>("REBATE_ID"), out SELRIVEXRebate rebate))
                {
                    if (!map_rebateTiers.TryGetValue(rebate.ID, out List<SELRIVEXRebateTier> tiers))
                    {
                        tiers = new List<SELRIVEXRebateTier>();
                        map_rebateTiers.Add(rebate.ID, tiers);
                    }
                    tiers.Add(new SELRIVEXRebateTier()
                    {
                        TierNo = r.Value<byte>("TIER_NO"),
                        Name = r.Value<string>("NAME"),
                    });
                }
            }
            foreach (var kv in map_rebateTiers)
            {
                var rebate = rebateMap[kv.Key];
                rebate.Tiers = kv.Value.ToArray();
            }

            // RebateDealers
            if (!reader.NextResult())
                return null;

            // RebateTransactionTypeMaxTerm
            var map_RebateTransactionTypeMaxTerm = new Dictionary<int, List<SELRIVEXTransactionTypeMaxTerm>>();
            // This second call skips past the dealer result set without reading any of its rows.
            if (!reader.NextResult())
                return null;
            while (reader.Read())
            {
                var r = ToJObject(reader);
                if (rebateMap.TryGetValue(r.Value<int>("REBATE_ID"), out SELRIVEXRebate rebate))
                {
                    if (!map_RebateTransactionTypeMaxTerm.TryGetValue(rebate.ID, out List<SELRIVEXTransactionTypeMaxTerm> tranTypeTerms))
                    {
                        tranTypeTerms = new List<SELRIVEXTransactionTypeMaxTerm>();
                        map_RebateTransactionTypeMaxTerm.Add(rebate.ID, tranTypeTerms);
                    }
                    tranTypeTerms.Add(new SELRIVEXTransactionTypeMaxTerm()
                    {
                        Type = (SELRIVEXTransactionTypeEnum)r.Value<int>("TRANSACTION_TYPE_ID"),
                        Term = r.Value<int>("TERM"),
                        MinTerm = (r.ContainsKey("MIN_TERM") ? r.Value<int>("MIN_TERM") : 0),
                    });
                }
            }
            foreach (var kv in map_RebateTransactionTypeMaxTerm)
            {
                var rebate = rebateMap[kv.Key];
                rebate.MaxTerm = kv.Value.ToArray();
            }

            // AvailableToAll, ExpirationRule
            if (!reader.NextResult())
                return null;
            while (reader.Read())
            {
                var r = ToJObject(reader);
                if (rebateMap.TryGetValue(r.Value<int>("REBATE_ID"), out SELRIVEXRebate rebate))
                {
                    // Overrides the IS_AVAILABLE_TO_ALL value read from the first set for every
                    // rebate that has a row here.
                    rebate.AvailableToAll = r.Value<int>("IS_AVAILABLE_TO_ALL") != 0;
                    rebate.OptionRequired = r.Value<int>("OPTION_REQUIRED") != 0;
                }
            }

            // Skips one more result set without reading its rows; without this call, the options
            // pass below would read the wrong set.
            if (!reader.NextResult())
                return null;

            // RebateOptions
            if (!reader.NextResult())
                return null;
            // Each option entry is a tuple of three parts. Item1 says whether the code had "&".
            // Item2 is the list of (code, excluded) pairs. Item3 is the optional value.
            var map_RebateOptions = new Dictionary<int, List<Tuple<bool, List<Tuple<string, bool>>, double?>>>();
            while (reader.Read())
            {
                var r = ToJObject(reader);
                if (rebateMap.TryGetValue(r.Value<int>("REBATE_ID"), out SELRIVEXRebate rebate))
                {
                    if (!map_RebateOptions.TryGetValue(rebate.ID, out List<Tuple<bool, List<Tuple<string, bool>>, double?>> options))
                    {
                        options = new List<Tuple<bool, List<Tuple<string, bool>>, double?>>();
                        map_RebateOptions.Add(rebate.ID, options);
                    }

                    // CODE is split on ";" after the "&" marks are removed. The pieces are sorted
                    // while still carrying "!" and then stripped of it. A piece is excluded if it
                    // had a leading "!" or the row's IS_EXCLUDED is nonzero. For "A&;!C", Item1 is
                    // true, "!C" becomes ("C", true), and "A" becomes ("A", IS_EXCLUDED != 0).
                    options.Add(
                        new Tuple<bool, List<Tuple<string, bool>>, double?>(
                            r.Value<string>("CODE").Contains("&"),
                            r.Value<string>("CODE").Replace("&", "").Split(';').OrderBy(z => z).Select(t => new Tuple<string, bool>(t.Replace("!", ""), r.Value<int>("IS_EXCLUDED") != 0 || t.StartsWith("!"))).ToList(),
                            (r["VALUE"] == null) ? (double?)null : r.Value<double>("VALUE")
                        )
                    );
                }
            }
            foreach (var kv in map_RebateOptions)
            {
                var rebate = rebateMap[kv.Key];
                rebate.OptionValue = kv.Value;
                // Flattens every code from every entry of the rebate into one distinct list,
                // dropping the excluded flags.
                rebate.Option = kv.Value.SelectMany(a => a.Item2, (a, b) => b.Item1).Distinct().ToArray();
                if (rebate.Option.Length == 0)
                    rebate.Option = null;
            }

            // A percent-of-MSRP rebate whose only value is 0 is turned into a manual dollar rebate
            // with no maximum.
            foreach (var rebate in rebateMap.Values)
            {
                if (rebate.ValueType == SELRIVEXRebateValueTypeEnum.PctMSRPIncludingDFC && rebate.Value.Values != null && rebate.Value.Values.Length == 1 && rebate.Value.Values[0].Value == 0)
                {
                    rebate.ManualValueInputRequired = true;
                    rebate.ValueType = SELRIVEXRebateValueTypeEnum.Dollar;
                    rebate.MaxValue = null;
                }
            }

            // Hands back the dictionary's own value collection rather than a copy, so the caller
            // enumerates the rebates built above.
            return rebateMap.Values;
        }

        /// <summary>
        /// Reads XML into T with an XmlSerializer built for the empty default namespace, and
        /// returns default(T) for null or empty input. The XmlResolver is set to null, so the
        /// parser fetches nothing from outside the string while reading.
        /// </summary>
        public static T Deserialize<T>(string xml)
        {
            if (string.IsNullOrEmpty(xml))
                return default(T);

            var ser = new XmlSerializer(typeof(T), "");
            using (var sr = new StringReader(xml))
            using (var tr = new XmlTextReader(sr) { XmlResolver = null })
                return (T)ser.Deserialize(tr);
        }
        /// <summary>
        /// Copies the current row into a JObject by column name and skips NULL columns entirely,
        /// which is why callers test r["X"] == null for NULL. Guids become 32 hex digits without
        /// hyphens. Any column type not listed here, such as decimal, throws
        /// NotImplementedException and stops the whole load. If two columns share a name, the later
        /// one overwrites the earlier.
        /// </summary>
        static JObject ToJObject(SqlDataReader reader)
        {
            var obj = new JObject();
            for (int i = 0; i < reader.FieldCount; i++)
            {
                var name = reader.GetName(i);
                switch (reader.GetFieldType(i).Name)
                {
                    case "DateTime":
                        if (!reader.IsDBNull(i))
                            obj[name] = reader.GetDateTime(i);
                        break;
                    case "Boolean":
                        if (!reader.IsDBNull(i))
                            obj[name] = reader.GetBoolean(i);
                        break;
                    case "Byte":
                        if (!reader.IsDBNull(i))
                            obj[name] = reader.GetByte(i);
                        break;
                    case "Int16":
                        if (!reader.IsDBNull(i))
                            obj[name] = reader.GetInt16(i);
                        break;
                    case "Int32":
                        if (!reader.IsDBNull(i))
                            obj[name] = reader.GetInt32(i);
                        break;
                    case "Int64":
                        if (!reader.IsDBNull(i))
                            obj[name] = reader.GetInt64(i);
                        break;
                    case "Single":
                        if (!reader.IsDBNull(i))
                            obj[name] = reader.GetFloat(i);
                        break;
                    case "Guid":
                        if (!reader.IsDBNull(i))
                            obj[name] = reader.GetGuid(i).ToString("N");
                        break;
                    case "Double":
                        if (!reader.IsDBNull(i))
                            obj[name] = reader.GetDouble(i);
                        break;
                    case "String":
                        if (!reader.IsDBNull(i))
                            obj[name] = reader.GetString(i);
                        break;
                    default:
                        throw new NotImplementedException("Field not supported: '" + reader.GetFieldType(i).Name + "'");
                }
            }
            return obj;
        }

        /// <summary>
        /// Lease and CashOrLease map to Lease, APR maps to Retail, and every other rebate type
        /// gives Unknown. The term and value passes above branch on this result.
        /// </summary>
        public static SELRIVEXLeaseRetailTypeEnum GetLeaseRetailType(SELRIVEXRebateTypeEnum type)
        {
            var result = SELRIVEXLeaseRetailTypeEnum.Unknown;
            switch (type)
            {
                case SELRIVEXRebateTypeEnum.Lease:
                case SELRIVEXRebateTypeEnum.CashOrLease:
                    result = SELRIVEXLeaseRetailTypeEnum.Lease;
                    break;
                case SELRIVEXRebateTypeEnum.APR:
                    result = SELRIVEXLeaseRetailTypeEnum.Retail;
                    break;
            }
            return result;
        }
    }

}
