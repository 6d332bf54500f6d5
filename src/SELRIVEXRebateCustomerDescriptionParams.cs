/*
 * Extends SELRIVEXRebateParams with a RebateID data member, and unlike most sibling contracts it
 * is not marked Serializable.
 */
using System;
using System.Runtime.Serialization;

namespace RaldeNex.Rebates
{
    [DataContract]
    public class SELRIVEXRebateCustomerDescriptionParams : SELRIVEXRebateParams
    {
        [DataMember]
        public Int32 RebateID { get; set; }
    }
}
