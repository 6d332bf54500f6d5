/*
 * Data contract for a rebate tier, holding a byte tier number and a name, both written as XML
 * attributes by XmlSerializer.
 */
using System;
using System.Xml.Serialization;


namespace RaldeNex.Rebates
{
	#pragma warning disable 1591


	[Serializable]
	[System.Runtime.Serialization.DataContractAttribute()]
	public partial class SELRIVEXRebateTier
	{
						
		/// <summary>
		/// As a byte, TierNo is limited to 0 through 255.
		/// </summary>
		[System.Xml.Serialization.XmlAttribute()]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public byte TierNo { get; set; }
		
		[System.Xml.Serialization.XmlAttribute()]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string Name { get; set; }
	}
}
