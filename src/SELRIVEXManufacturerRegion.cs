/*
 * Associates one manufacturer ID with its array of rebate ZIP regions, serializable as a data
 * contract or as XML in the synevio namespace.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace RaldeNex.Rebates
{
    [Serializable]
    [DataContract(Namespace = "http://raldenex/synevio")]
    [XmlRoot(Namespace = "http://raldenex/synevio")]
    public class SELRIVEXManufacturerRegion
    {
        [DataMember]
        public Int32 ManufacturerID { get; set; }

        [DataMember]
        public SELRIVEXRebateZIPRegion[] ZIPRegion { get; set; }
    }
}
