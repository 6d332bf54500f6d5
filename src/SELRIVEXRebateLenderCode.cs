/*
 * Serializable pair of a lender code and whether it applies to lease or retail.
 */
using System.Runtime.Serialization;

namespace RaldeNex.Rebates
{
    [DataContract]
    public class SELRIVEXRebateLenderCode
    {
        [DataMember]
        public string Code { get; set; }

        [DataMember]
        public SELRIVEXLeaseRetailTypeEnum Type { get; set; }
    }
}
