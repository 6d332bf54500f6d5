/*
 * Request-side category selection holding a category ID and an integer array of subcategory IDs.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace RaldeNex.Rebates
{
    [Serializable]
    [DataContract]
    public class SELRIVEXRequestRebateCategory
    {
        [DataMember]
        public int ID { get; set; }
        [DataMember]
        public int[] Subcategory { get; set; }
    }
}
