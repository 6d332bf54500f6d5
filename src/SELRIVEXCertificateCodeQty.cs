/*
 * Serializable data contract that pairs a certificate code string with an integer quantity, and
 * checks neither value.
 */
using System;
using System.Runtime.Serialization;

namespace RaldeNex.Rebates
{
    [Serializable]
    [DataContract]
    public class SELRIVEXCertificateCodeQty
    {
        [DataMember]
        public int Qty { get; set; }

        [DataMember]
        public string Code { get; set; }
    }
}
