/*
 * Carries one rebate's value: its ID, an optional amount, a certificate code, a cash-as-CCR flag
 * and per-term values.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;


namespace RaldeNex.Rebates
{
	#pragma warning disable 1591

	[Serializable]
	[System.Runtime.Serialization.DataContractAttribute()]
	public partial class SELRIVEXRebateValue
	{
		[System.Xml.Serialization.XmlAttribute()]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public int RebateID { get; set; }
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public decimal? Value { get; set; }
		
		/// <summary>
		/// Named "CC" as an XML element; EmitDefaultValue false leaves it out of data contract
		/// output when null, as it does for the false flag and null Terms below.
		/// </summary>
		[System.Xml.Serialization.XmlElement("CC")]
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public string CertificateCode;
		
		[System.Xml.Serialization.XmlAttribute()]
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue= false)]
		public bool UseCashAsCCR;
		
		[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
		public SELRIVEXRebateTerm[] Terms { get; set; }		
	}
}
