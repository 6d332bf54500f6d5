/*
 * Rebate customer type whose ID, name and most-common flag are written as XML attributes.
 * Manufacturer and make-level customer-type lists use it.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace RaldeNex.Rebates
{
    [Serializable]
    [DataContract]
    public class SELRIVEXRebateCustomerType
    {
        [DataMember]
        [XmlAttribute]
        public Int32 ID { get; set; }
        [DataMember]
        [XmlAttribute]
        public String Name { get; set; }
        [DataMember]
        [XmlAttribute]
        public Boolean IsMostCommon { get; set; }
    }
}
