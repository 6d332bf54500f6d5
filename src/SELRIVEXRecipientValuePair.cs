/*
 * One recipient type and decimal value entry held in SELRIVEXRecipientValue.Values; both members
 * serialize as XML attributes, and the indexer there keys on Type.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;


namespace RaldeNex.Rebates
{
	#pragma warning disable 1591


	[Serializable]
	[System.Runtime.Serialization.DataContractAttribute()]
	public partial class SELRIVEXRecipientValuePair
	{

		[System.Xml.Serialization.XmlAttribute()]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public SELRIVEXRecipientType Type { get; set; }
		
		[System.Xml.Serialization.XmlAttribute()]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public decimal Value { get; set; }
	}
}
