/*
 * Rebate category with an ID, a name and a nested subcategory array, serialized as a data contract
 * without an explicit namespace.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace RaldeNex.Rebates
{
    [Serializable]
    [DataContract]
    public class SELRIVEXRebateCategory
    {
        [DataMember]
        public Int32 ID { get; set; }
        [DataMember]
        public String Name { get; set; }
        [DataMember]
        public SELRIVEXRebateSubcategory[] Subcategory { get; set; }
    }
}
