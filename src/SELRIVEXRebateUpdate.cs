/*
 * Data contract carrying an ID and an update timestamp, with a check for whether the timestamp has
 * been set.
 */
using System;
using System.Xml.Serialization;


namespace RaldeNex.Rebates
{
	#pragma warning disable 1591
	
	[Serializable]
	[System.Runtime.Serialization.DataContractAttribute()]
	public partial class SELRIVEXRebateUpdate
	{
						
		[System.Xml.Serialization.XmlAttribute()]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public int ID { get; set; }
		
		[System.Xml.Serialization.XmlAttribute()]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public System.DateTime UpdateTS { get; set; }

		// Supporting methods
		
		public bool UpdateTSDefined()
		{
			// An unassigned DateTime defaults to DateTime.MinValue, so that value is read as not
			// set.
			return this.UpdateTS != System.DateTime.MinValue;
		}
	}
}
