/*
 * Models one rebate offer and fills it from a multi-table DataSet. LoadFromDataSet finds the
 * rebate's master row in table 0 and sets the scalar fields. It then reads lender, customer-type,
 * certificate-code, term, tier, max-term, availability and option-code rows from later tables,
 * each matched on REBATE_ID. The loaded Terms, CertificateCodeQtys, CCRIncrementals and
 * OptionValue drive the query methods: term value lookups that add selected, compatible
 * incremental rebates over an overlapping term span, certificate index to code and cash
 * conversion, and option-code matching. DataMember and XmlIgnore attributes decide, member by
 * member, which of these appear in the data-contract and XML forms.
 */
namespace RaldeNex.Rebates
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Data-contract serialization writes only members marked DataMember, while XmlSerializer
    /// writes every public read-write member not marked XmlIgnore, so each member's two attributes
    /// set its presence in each format independently.
    /// </summary>
    [Serializable]
    [DataContract]
	public class SELRIVEXRebate
	{
		public const String RebateChannel = "Rebates:Channel";
		public const String Namespace = "http://raldenex/mscan";
        /// <summary>
        /// Distinct option codes collected from OptionValue during load, set to null when there are
        /// none so that EmitDefaultValue=false leaves it out of the contract.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public String[] Option;

        /// <summary>
        /// One entry per option rule from table 10: Item1 true means every non-excluded code must
        /// be present, Item2 holds (code, isExcluded) pairs, and Item3 is the value OptionOK
        /// returns when the rule matches. Excluded from both the data-contract and XML forms.
        /// </summary>
        [XmlIgnore, IgnoreDataMember]
        public List<Tuple<bool, List<Tuple<String, bool>>, double?>> OptionValue;

        [DataMember, XmlAttribute]
        public Int32 ID { get; set; }		
        [DataMember, XmlAttribute]
        public SELRIVEXRebateTypeEnum Type { get; set; }
        [DataMember, XmlAttribute]
        public SELRIVEXTransactionTypeEnum TransactionType { get; set; }
        [DataMember, XmlAttribute]
        public SELRIVEXRecipientType ReceipientType { get; set; }
        [IgnoreDataMember, XmlIgnore]
        public Int32 RegionRecipientId { get; set; }
        [DataMember(EmitDefaultValue = false), XmlAttribute]
        public Boolean IsGeneric { get; set; }
        [DataMember(EmitDefaultValue = false), XmlAttribute]
        public Boolean IsDealerSpecific { get; set; }
        /// <summary>
        /// Together with MaxCreditScore, only the exact pair 0 and 1000 counts as unrestricted in
        /// AffectedByCreditScore.
        /// </summary>
        [DataMember, XmlAttribute]
        public Int32 MinCreditScore { get; set; }
        [DataMember, XmlAttribute]
        public Int32 MaxCreditScore { get; set; }
		[DataMember, XmlAttribute]
		public String FinancialInstitution { get; set; }
        [DataMember, XmlAttribute]
        public Int32 FinancialInstitutionID { get; set; }
		[DataMember, XmlAttribute]
        public String Name { get; set; }
		[DataMember, XmlAttribute]
		public String NameDisplay { get; set; }
        /// <summary>
        /// Per-unit amount multiplied by a certificate entry's Qty in ActualCash; while null, both
        /// ActualCash and GetCertificateCode ignore the certificate list.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Decimal? CertificateBaseValue { get; set; }
        [DataMember(EmitDefaultValue = false), XmlAttribute]
        public Boolean ManualValueInputRequired { get; set; }
        [DataMember, XmlAttribute]
        public String Number { get; set; }
        [DataMember, XmlAttribute]
        public String IdentCode { get; set; }
        [DataMember, XmlAttribute]
        public DateTime StartDate { get; set; }
        [DataMember, XmlAttribute]
        public DateTime StopDate { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public DateTime? VehicleStartDate { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public DateTime? VehicleStopDate { get; set; }
        [DataMember, XmlAttribute]
        public String LenderCode { get; set; }
        [XmlIgnore]
        public String Description { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public SELRIVEXRebateTerm[] Terms { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public SELRIVEXCertificateCodeQty[] CertificateCodeQtys { get; set; }
        /// <summary>
        /// Per-transaction-type amounts, created in the constructor. For Certificate rebates the
        /// stored number is an index into CertificateCodeQtys rather than money.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public SELRIVEXLeaseRetailTypeValue Value { get; set; }
        /// <summary>
        /// Smallest VALUE seen across manual-entry term rows during load; cleared when the DFC-only
        /// case at the end of load switches ValueType to Dollar.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Decimal? MaxValue { get; set; }
		/// <summary>
		/// Per-transaction-type caps, filled only when a manual-entry rebate has more than one term
		/// row.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public SELRIVEXLeaseRetailTypeValue MaxValues { get; set; }
        /// <summary>
        /// Has no DataMember, so it is left out of the data-contract form while XmlSerializer still
        /// writes it; after loading, only CCRInc rebates keep it non-null.
        /// </summary>
        public SELRIVEXTranFinancial[] SELRIVEXTranFinancials { get; set; }
		[DataMember]
		public SELRIVEXCustomerType[] CustomerTypes { get; set; }
        /// <summary>
        /// Incremental rebates that GetTotalTermIndexValue adds on top of a CCR or APR rebate and
        /// that GetSelectedCCRAddOns returns; LoadFromDataSet does not fill this.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public SELRIVEXRebate[] CCRIncrementals { get; set; }
        /// <summary>
        /// Set false at the start of LoadFromDataSet and true only after its last step, so a
        /// missing master row or any exception during load leaves it false.
        /// </summary>
        [XmlIgnore]
        public Boolean Loaded { get; set; }

        [XmlIgnore, IgnoreDataMember]
		public Boolean? IsDisabled { get; set; }
		[DataMember(EmitDefaultValue = false), XmlAttribute]
		public Boolean Selected { get; set; }
		[DataMember(EmitDefaultValue = false)]
        public SELRIVEXRebateTier[] Tiers { get; set; }
		[DataMember(EmitDefaultValue = false), XmlAttribute]
		public Boolean UseCashAsCCR { get; set; }
		[DataMember(EmitDefaultValue = false), XmlAttribute]
        public Boolean CashCanBeUsedAsCCR { get; set; }
        [DataMember]
        public DateTime? UpdateTS { get; set; }
		[DataMember]
		public int? CategoryID { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int? SubcategoryID { get; set; }
        [XmlIgnore]
        public SELRIVEXLoyaltyConquest LoyaltyConquest { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public SELRIVEXTransactionTypeMaxTerm[] MaxTerm { get; set; }
		[DataMember(EmitDefaultValue = false), XmlAttribute]
		public Boolean VINSpecific { get; set; }
        [DataMember, XmlAttribute]
        public SELRIVEXRebateValueTypeEnum ValueType { get; set; }
		[DataMember(EmitDefaultValue = false), XmlAttribute]
		public Boolean InfoPurposeOnly { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public Int32? IPOValue { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public DALTEVOInfoPurposeOnlyValueType? IPOValueType { get; set; }
		/// <summary>
		/// Taken from OPTION_REQUIRED in table 8 when that table has a row for this rebate.
		/// </summary>
		[IgnoreDataMember, XmlIgnore]
        public Boolean OptionRequired { get; set; }
        [DataMember(EmitDefaultValue = false), XmlAttribute]
		public Boolean AvailableToAll { get; set; }
		[IgnoreDataMember, XmlIgnore]
        public Boolean? IsNational { get; set; }
        [IgnoreDataMember, XmlIgnore]
		public DateTime? EditedDate { get; set; }        
        [IgnoreDataMember, XmlIgnore]
		public Int32 Order { get; set; }
		[DataMember, XmlAttribute]
		public DateTime RevisionDate { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public SELRIVEXRebateProgram[] Programs { get; set; }
		[IgnoreDataMember, XmlIgnore]
		public Boolean defaultValueisEmpty { get; set; }

        /// <summary>
        /// Guarantees Value is non-null before LoadFromDataSet calls Add on it. The Dollar default
        /// is replaced on load by VALUE_TYPE_ID, or by enum value 0 when that column is absent.
        /// </summary>
        public SELRIVEXRebate()
		{
			Value = new SELRIVEXLeaseRetailTypeValue();
			ValueType = SELRIVEXRebateValueTypeEnum.Dollar;
		}

		/// <summary>
		/// Depends only on Type. Unknown marks types whose amounts live on the rebate's Value
		/// rather than in Terms during load, and it makes IsAutoChecked false.
		/// </summary>
		[XmlIgnore]
        public SELRIVEXLeaseRetailTypeEnum LeaseRetailType { get { return SELRIVEXRebateReader.GetLeaseRetailType(Type); } }

        /// <summary>
        /// Any counts as both lease and retail, so a rebate whose TransactionType is Any reports
        /// both IsLease and IsRetail as true.
        /// </summary>
        public static Boolean IsTransactionTypeLease(SELRIVEXTransactionTypeEnum trantype)
        {
            return trantype == SELRIVEXTransactionTypeEnum.Any ||
                   trantype == SELRIVEXTransactionTypeEnum.Lease ||
                   trantype == SELRIVEXTransactionTypeEnum.SpecialLease ||
                   trantype == SELRIVEXTransactionTypeEnum.StandardLease;
        }

        public static Boolean IsTransactionTypeRetail(SELRIVEXTransactionTypeEnum trantype)
        {
            return trantype == SELRIVEXTransactionTypeEnum.Any ||
                   trantype == SELRIVEXTransactionTypeEnum.Retail ||
                   trantype == SELRIVEXTransactionTypeEnum.SpecialRetail ||
                   trantype == SELRIVEXTransactionTypeEnum.StandardRetail;
        }

        [XmlIgnore]
        public Boolean IsLease { get { return IsTransactionTypeLease(this.TransactionType); } }

        [XmlIgnore]
        public Boolean IsRetail { get { return IsTransactionTypeRetail(this.TransactionType); } }

        /// <summary>
        /// Returns the rebate value of the given type as an integer. For certificates this is the code index; otherwise the raw value.
        /// 'ActualCash' converts a code index to the actual value.
        /// </summary>
        public Int32 ValueInt(SELRIVEXLeaseRetailTypeEnum type)
        {
            return Convert.ToInt32(Value[type]);
        }

		[XmlIgnore, IgnoreDataMember]
        public Boolean AffectedByCreditScore { get { return this.MinCreditScore != 0 || this.MaxCreditScore != 1000; } }

        [XmlIgnore, IgnoreDataMember]
        public Boolean IsAutoChecked { get { return this.LeaseRetailType != SELRIVEXLeaseRetailTypeEnum.Unknown; } }

        /// <summary>
        /// For a Certificate rebate the stored value is read as an index. With CertificateBaseValue
        /// 500 and CertificateCodeQtys[2].Qty of 3, a stored 2 returns 1500. A null base value, a
        /// null code list or an out-of-range index returns the stored number unchanged, as does
        /// every other rebate type.
        /// </summary>
        public Decimal ActualCash(SELRIVEXLeaseRetailTypeEnum type)
        {
            Decimal rebatevalue = Value[type];
            if (this.Type == SELRIVEXRebateTypeEnum.Certificate)
            {
                Int32 codeIdx = ValueInt(type);
                if (this.CertificateBaseValue.HasValue && CertificateCodeQtys != null && codeIdx > -1 && codeIdx < CertificateCodeQtys.Length)
                {
                    rebatevalue = CertificateCodeQtys[codeIdx].Qty * CertificateBaseValue.Value;
                }
            }
            return rebatevalue;
        }

        /// <summary>
        /// Uses the same guards as ActualCash, including the non-null base value. It returns null
        /// when they fail, and can also return null when the entry's CODE column was null.
        /// </summary>
        public String GetCertificateCode(SELRIVEXLeaseRetailTypeEnum type)
        {
            if (this.Type == SELRIVEXRebateTypeEnum.Certificate)
            {
                Int32 codeIdx = ValueInt(type);
                if (this.CertificateBaseValue.HasValue && CertificateCodeQtys != null && codeIdx > -1 && codeIdx < CertificateCodeQtys.Length)
                {
                    return CertificateCodeQtys[codeIdx].Code;
                }
            }
            return null;
        }

        /// <summary>
        /// Reverse of GetCertificateCode. It stores the index of the first entry whose Code
        /// matches, so duplicate codes resolve to the earliest one. An unknown code stores 0, which
        /// ActualCash then reads as the first entry. A null or empty code, or a non-certificate
        /// rebate, leaves Value untouched.
        /// </summary>
        public void SetCertificateCode(SELRIVEXLeaseRetailTypeEnum type, String Code)
        {
            if (this.Type != SELRIVEXRebateTypeEnum.Certificate || String.IsNullOrEmpty(Code)) { return; }
            var findCode = CertificateCodeQtys != null ? CertificateCodeQtys.Where(f => f.Code == Code).FirstOrDefault() : null;
            Value[type] = findCode == null ? 0 : CertificateCodeQtys.ToList().IndexOf(findCode);
        }

        /// <summary>
        /// More than one stored value gives Unknown. With exactly one, only the exact Retail type
        /// maps to Retail, and every other type (Lease, StandardRetail, Any and so on) maps to
        /// Lease.
        /// </summary>
        public SELRIVEXLeaseRetailTypeEnum SingleValueType()
        {
            if (this.Value == null || this.Value.Values == null || this.Value.Values.Length>1) return SELRIVEXLeaseRetailTypeEnum.Unknown;
            return this.Value.Values[0].Type == SELRIVEXTransactionTypeEnum.Retail ? SELRIVEXLeaseRetailTypeEnum.Retail : SELRIVEXLeaseRetailTypeEnum.Lease;
        }

        /// <summary>
        /// A CustomerTypeID of 0 acts as a wildcard. Otherwise the ID must appear in CustomerTypes,
        /// which load fills only for non-generic rebates, so callers test IsGeneric first.
        /// </summary>
        public Boolean CustomerTypeOK(Int32 CustomerTypeID)
        {
            return CustomerTypeID == 0 || (this.CustomerTypes != null && this.CustomerTypes.Where(f => f.ID == CustomerTypeID).Any());
        }

        /// <summary>
        /// Applies the same filters as GetTotalTermIndexValue but returns the matching incrementals
        /// instead of summing them. It also writes each matched term's recipient value into that
        /// incremental's Value for all transaction types, which changes the shared objects held in
        /// CCRIncrementals. Unlike GetCCR, it does not check this rebate's own Selected flag.
        /// </summary>
        public List<SELRIVEXRebate> GetSelectedCCRAddOns(Int32 TermIdx, Int32 CustomerTypeID, SELRIVEXRecipientType Recipient, SELRIVEXCompatibilityMatrix[] Compatibility)
        {
            var addOns = new List<SELRIVEXRebate>();
            if (this.IsGeneric || CustomerTypeOK(CustomerTypeID))
            {
                if (this.Terms != null && TermIdx < this.Terms.Length)
                {
                    // The first compatibility entry for this rebate's ID decides which
                    // incrementals are eligible. With no entry, every incremental passes; with
                    // one, only IDs in its CompatibilityList pass.
                    var cmps = Compatibility != null ? Compatibility.Where(f => f.RebateID == this.ID).FirstOrDefault() : null;
                    if (this.Type == SELRIVEXRebateTypeEnum.CCR || this.Type == SELRIVEXRebateTypeEnum.APR)
                    {
                        if (this.CCRIncrementals != null)
                        {
                            foreach (var incmr in this.CCRIncrementals.Where(f => cmps == null || cmps.CompatibilityList.Where(t => t == f.ID).Any()))
                            {
                                if (incmr.Selected && incmr.Terms != null && (incmr.IsGeneric || incmr.CustomerTypeOK(CustomerTypeID)))
                                {
                                    // An incremental term matches only if it lies inside the base
                                    // term or fully contains it, and the first match in the
                                    // incremental's term order is used. For a base term of 37-48,
                                    // the span 24-60 matches, while 1-36 and 40-72 do not.
                                    var incmrTerm = incmr.Terms.Where(a => a.Start >= Terms[TermIdx].Start && a.End <= Terms[TermIdx].End || a.Start <= Terms[TermIdx].Start && a.End >= Terms[TermIdx].End).FirstOrDefault();
                                    if (incmrTerm != null)
                                    {
                                        addOns.Add(incmr);
                                        incmr.Value.SetAllTransactionTypeValues(incmrTerm.Val(Recipient));
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return addOns;
        }

        /// <summary>
        /// Returns the base term's recipient value plus the value of each selected, compatible
        /// incremental with a matching term. For example, a base of 1000 plus one incremental of
        /// 250 gives 1250. It returns null when the customer-type filter fails or TermIdx is past
        /// the end of Terms. Because ret is nullable, once it is null every later addition leaves
        /// it null.
        /// </summary>
        public Decimal? GetTotalTermIndexValue(Int32 TermIdx, Int32 CustomerTypeID, SELRIVEXRecipientType Recipient, SELRIVEXCompatibilityMatrix[] Compatibility)
        {
            Decimal? ret = default(Decimal?);

            if (this.IsGeneric || CustomerTypeOK(CustomerTypeID))
            {
                if (this.Terms != null && TermIdx < this.Terms.Length)
                {
                    ret = Terms[TermIdx].Val(Recipient);

                    var cmps = Compatibility != null ? Compatibility.Where(f => f.RebateID == this.ID).FirstOrDefault() : null;
                    if (this.Type == SELRIVEXRebateTypeEnum.CCR || this.Type == SELRIVEXRebateTypeEnum.APR)
                    {
                        if (this.CCRIncrementals != null)
                        {
                            foreach (var incmr in this.CCRIncrementals.Where(f => cmps == null || cmps.CompatibilityList.Where(t => t == f.ID).Any()))
                            {
                                if (incmr.Selected && incmr.Terms != null && (incmr.IsGeneric || incmr.CustomerTypeOK(CustomerTypeID)))
                                {
                                    var incmrTerm = incmr.Terms.Where(a => a.Start >= Terms[TermIdx].Start && a.End <= Terms[TermIdx].End || a.Start <= Terms[TermIdx].Start && a.End >= Terms[TermIdx].End).FirstOrDefault();
                                    if (incmrTerm != null)
                                    {
                                        ret += incmrTerm.Val(Recipient);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns only this rebate's own term value with no incrementals, and unlike the two
        /// methods above it requires this rebate to be Selected.
        /// </summary>
        public Decimal? GetCCR(Int32 TermIdx, Int32 CustomerTypeID, SELRIVEXRecipientType Recipient)
        {
            Decimal? ret = default(Decimal?);

            if ( this.Selected && (this.IsGeneric || CustomerTypeOK(CustomerTypeID)) && this.Terms != null && TermIdx < this.Terms.Length)
                ret = Terms[TermIdx].Val(Recipient);
            
            return ret;
        }
        
		/// <summary>
		/// Walks the rules in load order and returns (true, rule value) for the first one matched
		/// by the given option codes. It returns (false, null) when there are no rules or none
		/// match; rules with an empty code list are skipped.
		/// </summary>
		public Tuple<Boolean, Double?> OptionOK(IEnumerable<String> check)
		{
			if (OptionValue == null || OptionValue.Count == 0) return new Tuple<bool, double?>(false, null);

            foreach (var opts in OptionValue)
			{
                if (opts.Item2.Count > 0)
                {
                    var and = check == null || !check.Any(); // default return true if anded list is empty
                    // When check holds codes, any excluded code present in check fails the rule; a
                    // null or empty check can never fail on exclusions.
                    if (check != null && check.Any())
                    {
                        and = true; // only if anded list actually has something in it
                        if (opts.Item2.Where(f => f.Item2).Any())
                        {
                            foreach (var o in opts.Item2.Where(f => f.Item2)) //where excluded
                            {
                                and &= !check.Any(f => f == o.Item1);
                                if (!and)
                                    break;
                            }
                        }
                    }
                    if (and)
                    {
                        // All-required mode: every included code must appear in check, so a null
                        // check fails whenever an included code exists. For rule "&A;B", check {A}
                        // fails and check {A, B} passes.
                        if (opts.Item1)
                        {
                            foreach (var o in opts.Item2.Where(f => !f.Item2)) //where included
                            {
                                and &= check != null && check.Any(f => f == o.Item1);
                                if (!and)
                                    break;
                            }
                        }
                        else
                        {
                            // Any-of mode: the rule passes if it has no included codes or at least
                            // one appears in check. For rule "A;B", check {A} passes.
                            var oi = opts.Item2.Where(f => !f.Item2); // where included
                            and = !oi.Any();
                            foreach (var o in oi)
                            {
                                and |= check != null && check.Any(f => f == o.Item1);
                                if (and)
                                    break;
                            }
                        }
                    }
                    if (and) return new Tuple<bool, double?>(true, opts.Item3);
                }
			}

            return new Tuple<bool, double?>(false, null);
        }

		/// <summary>
		/// Reads tables 0 (master), 1 (lenders), 2 (customer types), 3 (certificate codes), 4
		/// (terms), 5 (tiers), 7 (max terms), 8 (availability) and, only when the DataSet has more
		/// than 10 tables, 10 (option codes). Casts unbox directly, so each column's type must
		/// match exactly (Int32, Int16, Byte, Double) or an InvalidCastException is thrown. Fields
		/// that a path does not assign keep their previous values.
		/// </summary>
		public void LoadFromDataSet(Int32 RebateID, DataSet ds)
		{
			Loaded = false;
			// A missing master row returns quietly with Loaded still false.
			var mr = ds.Tables[0].AsEnumerable().Where(f => (Int32)f["REBATE_ID"] == RebateID).FirstOrDefault();
			if (mr == null) return;

            ID = RebateID;
            ReceipientType = (SELRIVEXRecipientType)(Int32)mr["REBATE_RECIPIENT_ID"];
            IsGeneric = (Int32)mr["IS_GENERIC"] == 1;
            MinCreditScore = (Int32)mr["MIN_CREDIT_SCORE"];
            MaxCreditScore = (Int32)mr["MAX_CREDIT_SCORE"];
			Type = (SELRIVEXRebateTypeEnum)(Int32)mr["REBATE_TYPE_ID"];
			// CERTIFICATE_VALUE is read as a Double and then converted to Decimal.
			CertificateBaseValue = mr["CERTIFICATE_VALUE"] == DBNull.Value ? (Decimal?)null : (Decimal?)(Double)mr["CERTIFICATE_VALUE"];
			Name = (String)mr["NAME"];
			NameDisplay = (String)mr["NAME_DISPLAY"];
			// Certificate rebates always require manual input, whatever the flag. MSRPOnly tests
			// for exactly 1, so other non-zero flag values mark the rebate manual without zeroing
			// its values later.
			ManualValueInputRequired = (Int32)mr["IS_MANUAL_VALUE"] != 0 | Type == SELRIVEXRebateTypeEnum.Certificate;
			Boolean MSRPOnly = (Int32)mr["IS_MANUAL_VALUE"] == 1;
			StartDate = (DateTime)mr["START_DATE"];
			// Moves the stop to the last millisecond of its day: a midnight stop becomes
			// 23:59:59.999 of the same day, so inclusive comparisons cover the whole final day.
			StopDate = ((DateTime)mr["STOP_DATE"]).AddDays(1).AddMilliseconds(-1);
			RevisionDate = (DateTime)mr["REVISION_DATE"];
			VehicleStartDate = mr["VEHICLE_START_DATE"] == DBNull.Value ? (DateTime?)null : (DateTime?)mr["VEHICLE_START_DATE"];
			VehicleStopDate = mr["VEHICLE_STOP_DATE"] == DBNull.Value ? (DateTime?)null : ((DateTime)mr["VEHICLE_STOP_DATE"]).AddDays(1).AddMilliseconds(-1);
			// Read as Int16 here, but overridden by the Byte column from table 8 when that table
			// has a row.
			AvailableToAll = (Int16)mr["IS_AVAILABLE_TO_ALL"] != 0;
			Number = (String)mr["NUMBER"];
			IdentCode = mr["IDENT_CODE"] != DBNull.Value ? (String)mr["IDENT_CODE"] : null;
			CashCanBeUsedAsCCR = (Byte)mr["USE_CASH_AS_CCR"] != 0;
            // Marks the stored timestamp as UTC without shifting its clock value.
            UpdateTS = DateTime.SpecifyKind((DateTime)mr["EDITED_TS"], DateTimeKind.Utc);
			CategoryID = mr["CATEGORY_ID"] == DBNull.Value ? (Int32?)null : (Int32)mr["CATEGORY_ID"];
			SubcategoryID = mr["SUBCATEGORY_ID"] == DBNull.Value ? (Int32?)null : (Int32)mr["SUBCATEGORY_ID"];
            // Each Columns.Contains guard lets result sets without that column still load; a
            // missing VALUE_TYPE_ID yields enum value 0.
            LoyaltyConquest = ds.Tables[0].Columns.Contains("LOYALTY_CONQUEST") && mr["LOYALTY_CONQUEST"] != DBNull.Value ? SELRIVEXRebateReader.Deserialize<SELRIVEXLoyaltyConquest>((String)mr["LOYALTY_CONQUEST"]) : null;
			VINSpecific = (Byte)mr["IS_VINSPECIFIC"] != 0;
            IsDealerSpecific = (Byte)mr["IS_DEALERSPECIFIC"] != 0;
            ValueType = (SELRIVEXRebateValueTypeEnum)(ds.Tables[0].Columns.Contains("VALUE_TYPE_ID")?(Int32)mr["VALUE_TYPE_ID"]:0);
			InfoPurposeOnly = ds.Tables[0].Columns.Contains("IS_INFOONLY") ? (Byte)mr["IS_INFOONLY"] != 0 : false;
			IPOValue = ds.Tables[0].Columns.Contains("IPO_VALUE") ? (mr["IPO_VALUE"] == DBNull.Value ? (Int32?)null : (Int32?)mr["IPO_VALUE"]) : (Int32?)null;
			IPOValueType = ds.Tables[0].Columns.Contains("REBATE_IPO_VALUETYPE_ID") ? (mr["REBATE_IPO_VALUETYPE_ID"] == DBNull.Value ? (DALTEVOInfoPurposeOnlyValueType?)null : (DALTEVOInfoPurposeOnlyValueType?)(Int32)mr["REBATE_IPO_VALUETYPE_ID"]) : (DALTEVOInfoPurposeOnlyValueType?)null;
			Order = (Int32)mr["ORDER_NO"];

			//primarily for generic, but used for both
			var tfis = new List<SELRIVEXTranFinancial>();
			// Lender rows are kept in table order, and the first one sets the rebate's lender
			// fields.
			var rows = ds.Tables[1].AsEnumerable().Where(f => (Int32)f["REBATE_ID"] == ID);
			foreach (var row in rows)
			{
				var tfi = new SELRIVEXTranFinancial
				{
					TransactionType = (SELRIVEXTransactionTypeEnum)(Int32)row["TRANSACTION_TYPE_ID"],
					FinancialInstitutionID = (Int32)row["FINANCIAL_INSTITUTION_ID"],
					LenderCode = (String)row["LENDER_CODE"],
					FinancialInstitution = (String)row["NAME"]
				};
				tfis.Add(tfi);
			}
			SELRIVEXTranFinancials = tfis.ToArray();
            if (Type != SELRIVEXRebateTypeEnum.CCRInc)
            {
                if (SELRIVEXTranFinancials.Length > 0)
                {
                    var first = SELRIVEXTranFinancials[0];
                    // The "_ANY_" lender code maps to institution ID 0 while the code and name are
                    // still copied.
                    if (first.LenderCode == "_ANY_")
                    {
                        FinancialInstitutionID = 0;
                    }
                    else
                    {
                        FinancialInstitutionID = first.FinancialInstitutionID;
                    }
                    LenderCode = first.LenderCode;
                    FinancialInstitution = first.FinancialInstitution;
                    TransactionType = first.TransactionType;
                    // When the rebate type has no fixed lease or retail kind and several lender
                    // rows exist, TransactionType becomes Any, so both IsLease and IsRetail report
                    // true.
                    if (LeaseRetailType == SELRIVEXLeaseRetailTypeEnum.Unknown && SELRIVEXTranFinancials.Length > 1) TransactionType = SELRIVEXTransactionTypeEnum.Any;
                    // Once the first lender row has been copied onto the rebate's own fields, the
                    // array is cleared. Non-CCRInc rebates therefore never keep
                    // SELRIVEXTranFinancials after loading.
                    SELRIVEXTranFinancials = null;
                }
                else
                {
                    // Every non-CCRInc rebate must have at least one lender row, otherwise loading
                    // stops here with Loaded false.
                    throw new SELRIVEXRebateException(SELRIVEXRebateException.CodeEnum.NoTransactionFinancialInstitution, String.Format("No TransactionFinancialInstitution record is found for RebateID:{0}", ID));
                }
            }
            else
            {
                // CCRInc rebates skip the lender copy, keep the full SELRIVEXTranFinancials array,
                // and are always treated as SpecialLease.
                TransactionType = SELRIVEXTransactionTypeEnum.SpecialLease;
            }

            //generic means send this to all. 
            if (!IsGeneric)
			{
				// Generic rebates skip this block, so their CustomerTypes keeps its earlier value
				// (null on a fresh instance) and CustomerTypeOK accepts only ID 0 for them.
				var cts = new List<SELRIVEXCustomerType>();
				rows = ds.Tables[2].AsEnumerable().Where(f => (Int32)f["REBATE_ID"] == ID);
				foreach (var row in rows)
				{
					cts.Add(new SELRIVEXCustomerType { ID = (Int32)row["MNF_EMPLOYEE_TYPE_ID"], Recipient = (SELRIVEXRecipientType)row["REBATE_RECIPIENT_ID"], AutoSelect = (Byte)row["AUTO_SELECT"] != 0 });
				}
				CustomerTypes = cts.ToArray();
			}

            //certificate value and codes
            if (Type != SELRIVEXRebateTypeEnum.Certificate)
            {
                // A Certificate rebate with no code rows keeps its earlier CertificateCodeQtys,
                // which is null on a fresh instance.
                CertificateCodeQtys = null;
            }
            else
            {
                rows = ds.Tables[3].AsEnumerable().Where(f => (Int32)f["REBATE_ID"] == ID);
                if (rows.Any())
                {
                    var cs = new List<SELRIVEXCertificateCodeQty>();
                    foreach (var row in rows)
                    {
                        var c = new SELRIVEXCertificateCodeQty
                        {
                            Code = row["CODE"] != DBNull.Value ? (String)row["CODE"] : null,
                            Qty = (Int32)row["QUANTITY"]
                        };
                        cs.Add(c);
                    }
                    CertificateCodeQtys = cs.ToArray();
                }
            }

			//terms
			rows = ds.Tables[4].AsEnumerable().Where(f => (Int32)f["REBATE_ID"] == ID).OrderBy(f => (Int32)f["TERM_START"]);
			// Rows arrive ordered by TERM_START, so Terms ends up in that order and TermIdx in the
			// lookup methods indexes into it.
			var ts = new List<SELRIVEXRebateTerm>();
            
			foreach (var row in rows)
			{
				// A value with no transaction type is rejected. A row with neither falls back to
				// the rebate's own TransactionType, and a missing recipient falls back to
				// ReceipientType.
				if (row["TRANSACTION_TYPE_ID"] == DBNull.Value && row["VALUE"] != DBNull.Value)
                {
                    throw new SELRIVEXRebateException(SELRIVEXRebateException.CodeEnum.IncorrectTranTypeForValue, String.Format("Unknown Transaction Type For Value. RebateID:{0}", ID));
                }
				var tranType = row["TRANSACTION_TYPE_ID"] != DBNull.Value ? (SELRIVEXTransactionTypeEnum)row["TRANSACTION_TYPE_ID"] : TransactionType;
				var recipient = row["REBATE_RECIPIENT_ID"] != DBNull.Value ? (SELRIVEXRecipientType)row["REBATE_RECIPIENT_ID"] : ReceipientType;
                // For types with no fixed lease or retail kind, a 0-1000 row switches off term
                // collection for the rest of the loop. Terms is then not assigned, even if earlier
                // rows had already built terms.
                if (SELRIVEXRebateReader.GetLeaseRetailType(Type) == SELRIVEXLeaseRetailTypeEnum.Unknown && (Int32)row["TERM_START"] == 0 && (Int32)row["TERM_END"] == 1000) ts = null;
                if (ts != null)
                {
                    // Rows with the same Start and End merge into one term, which takes its
                    // transaction type from the first such row. Each row sets the value for its
                    // own recipient, so a later row for the same recipient overwrites the earlier
                    // one.
                    var term = ts.Where(f => f.Start == (Int32)row["TERM_START"] && f.End == (Int32)row["TERM_END"]).FirstOrDefault();
                    if (term == null)
                    {
                        term = new SELRIVEXRebateTerm
                        {
                            Start = (Int32)row["TERM_START"],
                            End = (Int32)row["TERM_END"],
                            TransactionType = tranType,
                            Value = new SELRIVEXRecipientValue()
                        };
                        ts.Add(term);
                    }
                    if (row["VALUE"] != DBNull.Value) term.Value[recipient] = (Decimal)(Double)row["VALUE"];
                }
                // For these types every term row also adds an amount for its transaction type to
                // Value, using 0 when VALUE is null.
                if (SELRIVEXRebateReader.GetLeaseRetailType(Type) == SELRIVEXLeaseRetailTypeEnum.Unknown)
				{
					Decimal value = row["VALUE"] != DBNull.Value ? (Decimal)(Double)row["VALUE"] : Decimal.Zero;
					if (ManualValueInputRequired && row["VALUE"] != DBNull.Value)
					{
						// Example: rows valued 500 and 300 leave MaxValue at 300.
						this.MaxValue = MaxValue.HasValue ? Math.Min(value, MaxValue.Value) : value;	//this will ensure the minimum max value is enforced.
						// Count() re-runs the query over every term row for this rebate, including
						// rows whose VALUE is null.
						if (rows.Count() > 1)	//enter the capped values per transaction type
						{
							if (this.MaxValues == null) this.MaxValues = new SELRIVEXLeaseRetailTypeValue();
							this.MaxValues.Add(tranType, value);
						}
						// The cap is already recorded, so an MSRP-only rebate keeps its MaxValue
						// while its Value entry becomes 0.
						if (MSRPOnly) value = decimal.Zero;
					}
					this.Value.Add(tranType, value);
                }
			}
            if (ts != null) this.Terms = ts.ToArray();
            //tiers
            rows = ds.Tables[5].AsEnumerable().Where(f => (Int32)f["REBATE_ID"] == ID);
			var tiers = new List<SELRIVEXRebateTier>();
			foreach (var row in rows)
			{
				tiers.Add(new SELRIVEXRebateTier { TierNo = (Byte)row["TIER_NO"], Name = (String)row["NAME"] });
			}
			// Tiers keeps its earlier value when no tier rows exist.
			if (tiers.Any()) this.Tiers = tiers.ToArray();
			
            //max terms
			rows = ds.Tables[7].AsEnumerable().Where(f => (Int32)f["REBATE_ID"] == ID);
            // Set to null when there are no rows, so EmitDefaultValue=false leaves it out of the
            // contract.
            this.MaxTerm = rows.Any() ? rows.Select(f => new SELRIVEXTransactionTypeMaxTerm { Type = ((SELRIVEXTransactionTypeEnum)(Int32)f["TRANSACTION_TYPE_ID"]), Term = (Int32)f["TERM"] }).ToArray() : null;
			rows = ds.Tables[8].AsEnumerable().Where(f => (Int32)f["REBATE_ID"] == ID);

            if (rows.Any())
            {
                // Only the first availability row is read; its Byte flag replaces the master row's
                // IS_AVAILABLE_TO_ALL.
                this.AvailableToAll = (Byte)rows.First()["IS_AVAILABLE_TO_ALL"] != 0;
                this.OptionRequired = (Byte)rows.First()["OPTION_REQUIRED"] != 0;
            }

            if ( ds.Tables.Count > 10)
            {
                this.OptionValue = ds.Tables[10].AsEnumerable().Where(f => (Int32)f["REBATE_ID"] == ID).
                                    Select(f =>
                                    {
                                        // An '&' anywhere in CODE sets all-required mode and is
                                        // then removed. The rest splits on ';', every '!' is
                                        // stripped from each part, and a part counts as excluded
                                        // if it began with '!' or the row's IS_EXCLUDED is set.
                                        // For example, "&A;!B" gives all-required with (A,
                                        // included) and (B, excluded).
                                        var allRequired = ((String)f["CODE"]).Contains("&");
                                        var anded = ((String)f["CODE"]).Replace("&", "").Split(';').
                                                    OrderBy(z => z).
                                                    Select(t => new Tuple<String, bool>(t.Replace("!", ""), (Byte)f["IS_EXCLUDED"] != 0 || t.StartsWith("!"))).ToList();
                                        return new Tuple<bool, List<Tuple<String, bool>>, double?>(allRequired, anded
                                                    , f["VALUE"] == DBNull.Value ? (Double?)null: (Double?)f["VALUE"]);
                                    }).ToList();
                // Distinct compares whole (code, excluded) tuples, so a code that is included in
                // one rule and excluded in another appears twice in Option.
                this.Option = this.OptionValue.SelectMany(a => a.Item2).Distinct().Select(b => b.Item1).ToArray();
                if (this.Option.Length == 0) this.Option = null;
            }

            // A PctMSRPIncludingDFC rebate whose Value holds exactly one entry of 0 becomes a
            // manual-entry Dollar rebate with no cap.
            if (this.ValueType == SELRIVEXRebateValueTypeEnum.PctMSRPIncludingDFC &&// if back only DFC
                this.Value.Values!=null && this.Value.Values.Length == 1 && this.Value.Values[0].Value == 0M)
            {
                ManualValueInputRequired = true;
                this.ValueType = SELRIVEXRebateValueTypeEnum.Dollar;
                this.MaxValue = null;
            }

            // Reached only when every step above completed without throwing.
            Loaded = true;
		}
	}
}
