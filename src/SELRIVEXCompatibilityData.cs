/*
 * Data contract for rebate compatibility: an integer array labelled as incompatible by customer
 * type, plus a compatibility matrix with one entry per rebate.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace RaldeNex.Rebates
{
    [Serializable]
    [DataContract]
    public class SELRIVEXCompatibilityData
    {
        [DataMember]
        public Int32[] IncompatibleByCustomerType { get; set; }

        [DataMember]
        public SELRIVEXCompatibilityMatrix[] Compatibilities { get; set; }
    }
}
