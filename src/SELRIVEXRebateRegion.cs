/*
 * Data contract pairing a region's integer ID with its name; DeepClone of SELRIVEXRebatesData
 * copies both fields.
 */
using System;


namespace RaldeNex.Rebates
{
	#pragma warning disable 1591

	[Serializable]
	[System.Runtime.Serialization.DataContractAttribute()]
	public partial class SELRIVEXRebateRegion
	{
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public int RegionID { get; set; }
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string Name { get; set; }

	}
}
