/*
 * Defines the request parameters for a rebate lookup as a data contract and gives them a deep
 * copy. Each property is marked as a data member, so a DataContract serializer reads and writes
 * all of them. Nullable members can carry no value, while non-nullable ones such as ZIP, VehicleID
 * and Date fall back to 0 or DateTime.MinValue when never set. The companion extension rebuilds
 * the owned-vehicle items, the extra info and the arrays as new objects, so a copy can be changed
 * without affecting the request it came from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using RaldeNex;


namespace RaldeNex.Rebates
{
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
        /// Starts as true whenever an instance is created with new, including inside DeepClone
        /// before the copied value is assigned. A DataContract serializer skips constructors and
        /// initializers when deserializing, so a payload that lacks this member leaves it false.
        /// </summary>
        [DataMember]
        public bool useInMem { get; set; } = true;

        [DataMember]
        public SELRIVEXVehicleEligibilityEnum VehicleEligibility { get; set; }
    }

    public static class SELRIVEXRebateParamsExtension
    {
        /// <summary>
        /// Copies all eighteen properties. Option and RegionIDs go through ToArray into new arrays,
        /// VehicleOwn and ExtraInfo are rebuilt as new objects, and the rest are assigned directly.
        /// Only the nine listed owned-vehicle fields and the two extra-info fields are carried
        /// over, so a field added to those types must be added here too.
        /// </summary>
        public static SELRIVEXRebateParams DeepClone(this SELRIVEXRebateParams src)
        {
            // Null in gives null out. Likewise VehicleOwn, its Item array, ExtraInfo, Option and
            // RegionIDs each stay null in the copy when they are null in src.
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
                    VehicleOwn = src.VehicleOwn == null ? null : new SELRIVEXRebateVehicleOwn()
                    {
                        Item = src.VehicleOwn.Item == null ? null : src.VehicleOwn.Item.Select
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
                    },
                    MSRP = src.MSRP,
                    DestinationCharge = src.DestinationCharge,
                    Invoice = src.Invoice,
                    VIN = src.VIN,
                    Option = src.Option == null ? null : src.Option.ToArray(),
                    ExtraInfo = src.ExtraInfo == null ? null : new SELRIVEXRequestExtraInfo() 
                    { 
                        ConnectionString = src.ExtraInfo.ConnectionString, 
                        EnvironmentName = src.ExtraInfo.EnvironmentName 
                    },
                    NoAvailableToAllDealerCash = src.NoAvailableToAllDealerCash,
                    RegionIDs = src.RegionIDs == null ? null : src.RegionIDs.ToArray(),
                    useInMem = src.useInMem,
                    VehicleEligibility = src.VehicleEligibility
                };
        }
    }
}
