/*
 * Pairs a transaction type with its allowed term range, serialized under one fixed namespace for
 * both data contracts and XML.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace RaldeNex.Rebates
{
    [DataContract(Namespace = "http://raldenex/mscan")]
    [Serializable]
    [XmlRoot(Namespace = "http://raldenex/mscan")]
    public class SELRIVEXTransactionTypeMaxTerm
    {
        [DataMember]
        public SELRIVEXTransactionTypeEnum Type { get; set; }

        /// <summary>
        /// Upper bound of the range, for example 14 for a special lease of 12 to 14 months.
        /// </summary>
        [DataMember]
        public int Term { get; set; }

        [DataMember]
        public int MinTerm { get; set; }
    }
}
