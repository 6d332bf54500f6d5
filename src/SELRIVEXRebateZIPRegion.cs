/*
 * Maps a ZIP code, stored as an int, to the array of regions it belongs to, under an explicit data
 * contract and XML root namespace.
 */
using System;
using System.Xml.Serialization;


namespace RaldeNex.Rebates
{
	#pragma warning disable 1591


	[Serializable]
	[System.Runtime.Serialization.DataContractAttribute(Namespace = "http://raldenex/synevio")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace = "http://raldenex/synevio")]
	public partial class SELRIVEXRebateZIPRegion
	{

		[System.Runtime.Serialization.DataMemberAttribute()]
		public int ZIP { get; set; }
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public SELRIVEXRebateRegion[] Region { get; set; }
	}
}
