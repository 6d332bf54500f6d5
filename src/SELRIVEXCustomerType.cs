/*
 * Customer type record whose ID, recipient and auto-select flag are written as attributes by
 * XmlSerializer and as members by DataContractSerializer.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace RaldeNex.Rebates
{
    [Serializable]
    [DataContract]
    public class SELRIVEXCustomerType
    {
        [DataMember]
        [XmlAttribute]
        public Int32 ID { get; set; }
        [DataMember]
        [XmlAttribute]
        public SELRIVEXRecipientType Recipient { get; set; }
        [DataMember]
        [XmlAttribute]
        public Boolean AutoSelect { get; set; }
    }
}
