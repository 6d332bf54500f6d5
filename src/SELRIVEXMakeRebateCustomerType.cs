/*
 * Lists the rebate customer types for one make ID, serializable as a data contract or as XML in
 * the synevio namespace.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace RaldeNex.Rebates
{
    [Serializable]
    [DataContract(Namespace = "http://raldenex/synevio")]
    [XmlRoot(Namespace = "http://raldenex/synevio")]
    public class SELRIVEXMakeRebateCustomerType
    {
        [DataMember]
        public Int32 MakeID { get; set; }

        [DataMember]
        public SELRIVEXRebateCustomerType[] CustomerType { get; set; }
    }
}
