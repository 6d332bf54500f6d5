/*
 * Data-contract types for program codes, each with a mask byte and an exclusion flag, grouped per
 * rebate ID; they hold data only.
 */
using System;
using System.Runtime.Serialization;

namespace RaldeNex.Rebates
{
    [Serializable]
    [DataContract]
    public class SELRIVEXRebateProgram
    {
        [DataMember]
        public string Code { get; set; }

        [DataMember]
        public Byte IsMask { get; set; }

        [DataMember]        
        public bool Excluded { get; set; }        
    }

    [Serializable]
    [DataContract]
    public class SELRIVEXRebateProgramData
    {
        [DataMember]
        public int RebateID { get; set; }

        [DataMember]
        public SELRIVEXRebateProgram[] Programs { get; set; }
    }
}
