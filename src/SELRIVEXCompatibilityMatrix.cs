/*
 * Ties one rebate ID to an integer compatibility list.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace RaldeNex.Rebates
{
    [Serializable]
    [DataContract]
    public class SELRIVEXCompatibilityMatrix
    {
        /// <summary>
        /// XmlSerializer writes this as an attribute rather than a child element.
        /// </summary>
        [DataMember]
        [XmlAttribute]
        public Int32 RebateID { get; set; }
        /// <summary>
        /// XmlSerializer writes each array entry as a repeated CL element.
        /// </summary>
        [DataMember]
        [XmlElement("CL")]
        public Int32[] CompatibilityList { get; set; }
    }
}
