/*
 * Data contract pairing a make ID with a free-text customer description for that make.
 */
using System;
using System.Runtime.Serialization;

namespace RaldeNex.Rebates
{
    [Serializable]
    [DataContract]
    public class SELRIVEXMakeCustomerDescription
    {
        [DataMember]
        public Int32 MakeID { get; set; }

        [DataMember]
        public String Description { get; set; }
    }
}
