using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using RaldeNex;


namespace RaldeNex.Rebates
{
    /// <summary>
    /// Maps a transaction type onto the coarser lease/retail split used by lender codes and value
    /// pairs.
    /// </summary>
    public static class SELRIVEXRebateExtention
    {
        public static SELRIVEXLeaseRetailTypeEnum TransactionTypeToLeaseRetailEnum(this SELRIVEXTransactionTypeEnum trantype)
        {
            // Lease is tested before retail, so a type that both checks accept maps to Lease. A
            // type that neither accepts maps to Unknown rather than throwing.
            if (SELRIVEXRebate.IsTransactionTypeLease(trantype))
                return SELRIVEXLeaseRetailTypeEnum.Lease;
            else if (SELRIVEXRebate.IsTransactionTypeRetail(trantype))
                return SELRIVEXLeaseRetailTypeEnum.Retail;
            else
                return SELRIVEXLeaseRetailTypeEnum.Unknown;
        }

        /// <summary>
        /// Splits a free-form option string into codes. "|", ";", "," and spaces all act as
        /// separators, so "A1|B2; C3" gives ["A1","B2","C3"].
        /// </summary>
        public static string[] OptionCodeToArray(string OptionCode)
        {
            // Null, empty or whitespace-only input returns null rather than an empty array, so
            // callers must check for null.
            if (string.IsNullOrWhiteSpace(OptionCode))
                return null;
            else
                return OptionCode.Replace("|", ",").Replace(";", ",").Split(new string[] { ",", " " }, StringSplitOptions.RemoveEmptyEntries).Where(f => !string.IsNullOrWhiteSpace(f)).Select(f => f.Trim()).ToArray();
        }
    }

    /// <summary>
    /// A lender code paired with the kind of deal (lease or retail) it applies to.
    /// </summary>
    [DataContract]
    public class SELRIVEXRebateLenderCode
    {
        [DataMember]
        public string Code { get; set; }

        [DataMember]
        public SELRIVEXLeaseRetailTypeEnum Type { get; set; }
    }

    /// <summary>
    /// Request parameters for an incentive lookup. They are serialized with DataContract, so every
    /// member that must cross the wire carries DataMember.
    /// </summary>
    [DataContract]
    public class SELRIVEXRebateParams
    {
        [DataMember]
        public string Account { get; set; }

        [DataMember]
        public int VehicleID { get; set; }

        [DataMember]
        public int ZIP { get; set; }

        [DataMember]
        public int? DealerZIP { get; set; }

        [DataMember]
        public int? RegionID { get; set; }

        [DataMember]
        public DateTime Date { get; set; }

        [DataMember]
        public int ExpirationOffsetDays { get; set; }

        [DataMember]
        public SELRIVEXRebateVehicleOwn VehicleOwn { get; set; }

        [DataMember]
        public decimal? MSRP { get; set; }

        [DataMember]
        public decimal? DestinationCharge { get; set; }

        [DataMember]
        public decimal? Invoice { get; set; }

        [DataMember]
        public string VIN { get; set; }

        [DataMember]
        public string[] Option { get; set; }

        [DataMember]
        public SELRIVEXRequestExtraInfo ExtraInfo { get; set; }

        [DataMember]
        public bool NoAvailableToAllDealerCash { get; set; }

        [DataMember]
        public int[] RegionIDs { get; set; }

        /// <summary>
        /// DataContractSerializer does not run constructors or initializers. If this member is
        /// absent from the payload, a deserialized instance gets false, not the true set here.
        /// </summary>
        [DataMember]
        public bool useInMem { get; set; } = true;

        [DataMember]
        public SELRIVEXVehicleEligibilityEnum VehicleEligibility { get; set; }
    }

    public static class SELRIVEXRebateParamsExtension
    {
        /// <summary>
        /// Returns a copy that shares no arrays or nested objects with the source, so either one
        /// can be edited without affecting the other. A null source gives null.
        /// </summary>
        public static SELRIVEXRebateParams DeepClone(this SELRIVEXRebateParams src)
        {
            if (src == null)
                return null;

            else
                return new SELRIVEXRebateParams()
                {
                    Account = src.Account,
                    VehicleID = src.VehicleID,
                    ZIP = src.ZIP,
                    DealerZIP = src.DealerZIP,
                    RegionID = src.RegionID,
                    Date = src.Date,
                    ExpirationOffsetDays = src.ExpirationOffsetDays,
                    VehicleOwn = src.VehicleOwn == null ? null : new Func<SELRIVEXRebateVehicleOwn>(() =>
                    {
                        // Each owned-vehicle item is rebuilt field by field, so changes to the
                        // clone's items do not reach the original.
                        var VehicleOwnsrc = src.VehicleOwn;
                        return new SELRIVEXRebateVehicleOwn()
                        {
                            Item = VehicleOwnsrc == null ? null : VehicleOwnsrc.Item == null ? null : VehicleOwnsrc.Item.Select
                            (f => new SELRIVEXRebateVehicleOwnItem()
                            {
                                IsLease = f.IsLease,
                                FinancedBy = f.FinancedBy,
                                SoldDays = f.SoldDays,
                                IsTradeIn = f.IsTradeIn,
                                LeaseEnds = f.LeaseEnds,
                                MailerReceived = f.MailerReceived,
                                Make = f.Make,
                                Model = f.Model,
                                Year = f.Year
                            }
                            )
                            .ToArray()
                        };

                    })(),
                    MSRP = src.MSRP,
                    DestinationCharge = src.DestinationCharge,
                    Invoice = src.Invoice,
                    VIN = src.VIN,
                    Option = src.Option == null ? null : src.Option.Select(f => f).ToArray(),
                    ExtraInfo = src.ExtraInfo == null ? null : new SELRIVEXRequestExtraInfo() 
                    { 
                        ConnectionString = src.ExtraInfo?.ConnectionString, 
                        EnvironmentName = src.ExtraInfo?.EnvironmentName 
                    },
                    NoAvailableToAllDealerCash = src.NoAvailableToAllDealerCash,
                    RegionIDs = src.RegionIDs == null ? null : src.RegionIDs.Select(f => f).ToArray(),
                    useInMem = src.useInMem,
                    VehicleEligibility = src.VehicleEligibility
                };
        }
    }

    /// <summary>
    /// Serializable as well as DataContract, so this program entry can be used by both binary and
    /// data-contract serialization.
    /// </summary>
    [Serializable]
    [DataContract]
    public class SELRIVEXRebateProgram
    {
        [DataMember]
        public string Code { get; set; }

        [DataMember]
        public Byte IsMask { get; set; }

        [DataMember]        
        public bool Excluded { get; set; }        
    }

    [Serializable]
    [DataContract]
    public class SELRIVEXRebateProgramData
    {
        /// <summary>
        /// Groups the program codes attached to one rebate ID.
        /// </summary>
        [DataMember]
        public int RebateID { get; set; }

        [DataMember]
        public SELRIVEXRebateProgram[] Programs { get; set; }
    }
}

namespace RaldeNex.Rebates
{
    /// <summary>
    /// Sorts offers with non-generic ones first and generic ones after, then by name within each
    /// group.
    /// </summary>
    public class SELRIVEXRebateComparer : IComparer<SELRIVEXRebate>
    {
        public int Compare(SELRIVEXRebate x, SELRIVEXRebate y)
        {
            int result;
            // Mapping the flag to 0/1 makes false sort before true.
            result = (x.IsGeneric ? 1 : 0).CompareTo(y.IsGeneric ? 1 : 0);
            if (result == 0)
                result = string.Compare(x.Name, y.Name);
            return result;
        }
    }

    /// <summary>
    /// Carries a machine-readable reason alongside the message, so callers can branch on Code
    /// instead of parsing text.
    /// </summary>
    public class SELRIVEXRebateException : Exception
    {
        public readonly CodeEnum Code;
        public SELRIVEXRebateException(CodeEnum Code, string Message) : base(Message) { this.Code = Code;}

        public enum CodeEnum
        {
            NoTransactionFinancialInstitution,
            NoValueForCashProgram,
            IncorrectTranTypeForValue
        }
    }
}
