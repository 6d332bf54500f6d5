/*
 * Rule item evaluated by Satisfies in SELRIVEXLoyaltyConquestExtension. Its string fields hold
 * ';'-separated options, where empty or "any" means unrestricted. Nullable dates and day counts
 * add limits only when they are set.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace RaldeNex.Rebates
{
    [Serializable]
    [DataContract(Namespace = "http://raldenex/synevio")]
    [XmlRoot(Namespace = "http://raldenex/synevio")]
    public class SELRIVEXLoyaltyConquestItem
    {
        [DataMember]
        public String Year { get; set; }

        [DataMember]
        public String Make { get; set; }

        [DataMember]
        public String Model { get; set; }

        [DataMember]
        public String ExcludeModel { get; set; }

        /// <summary>
        /// When true, the year/make/model match is inverted before the other checks run.
        /// </summary>
        [DataMember]
        public Boolean Exclude { get; set; }

        [DataMember]
        public String LenderName { get; set; }

        [DataMember]
        public DateTime? LeaseEndStart { get; set; }

        [DataMember]
        public DateTime? LeaseEndEnd { get; set; }

        [DataMember]
        public Int32? LeaseEndDays { get; set; }

        /// <summary>
        /// Leaving this null rejects every vehicle whose sold or lease-ended age is known.
        /// </summary>
        [DataMember]
        public Int32? SoldDays { get; set; }

        [DataMember]
        public SELRIVEXTransactionTypeEnum Type { get; set; }

        [DataMember]
        public Boolean MailerRequired { get; set; }

        [DataMember]
        public Boolean IsTradeIn { get; set; }

        /// <summary>
        /// Type defaults to Any so that a new item matches both leased and non-leased vehicles.
        /// DataContractSerializer skips constructors, so items it creates without a Type keep the
        /// enum's zero value.
        /// </summary>
        public SELRIVEXLoyaltyConquestItem()
        {
            Type = SELRIVEXTransactionTypeEnum.Any;
        }
    }
}
