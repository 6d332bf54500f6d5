/*
 * Data contract wrapping an array of per-make customer descriptions, which stays null until it is
 * assigned.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace RaldeNex.Rebates
{
    [Serializable]
    [DataContract]
    public class SELRIVEXCustomerDescription
    {
        [DataMember]
        public SELRIVEXMakeCustomerDescription[] MakeCustomerDescription { get; set; }
    }
}
