/*
 * Manufacturer record holding an ID, a name, a rebate ZIP preference, an integer make array and
 * rebate customer types. It declares a data contract namespace but sets no XmlRoot.
 */
using System;
using System.Runtime.Serialization;

namespace RaldeNex.Rebates
{
    [Serializable]
    [DataContract(Namespace = "http://raldenex/synevio")]
    public class SELRIVEXManufacturer
    {
        [DataMember]
        public Int32 ID { get; set; }
        [DataMember]
        public String Name { get; set; }
        [DataMember]
        public MSISZIPPreferenceEnum RebateZIPPreference { get; set; }
        [DataMember]
        public Int32[] Make { get; set; }
        [DataMember]
        public SELRIVEXRebateCustomerType[] CustomerTypes { get; set; }
    }
}
