/*
 * Container for loyalty/conquest rule items, serialized in the synevio namespace.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace RaldeNex.Rebates
{
    [Serializable]
    [DataContract(Namespace = "http://raldenex/synevio")]
    [XmlRoot(Namespace = "http://raldenex/synevio")]
    public class SELRIVEXLoyaltyConquest
    {
        [DataMember]
        public SELRIVEXLoyaltyConquestItem[] Item { get; set; }

        /// <summary>
        /// XmlSerializer skips this flag, and it has no DataMember, so DataContractSerializer skips
        /// it too.
        /// </summary>
        [XmlIgnore]
        public bool Changed { get; set; }
    }
}
