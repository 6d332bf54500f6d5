/*
 * Bundles rebate data with compatibility data into one serializable contract, so both travel
 * together.
 */
using System;


namespace RaldeNex.Rebates
{
	#pragma warning disable 1591

	[Serializable]
	[System.Runtime.Serialization.DataContractAttribute()]
	public partial class SELRIVEXRebatesPackage
	{
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public SELRIVEXRebatesData rbdata { get; set; }
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public SELRIVEXCompatibilityData cdata { get; set; }

	}
}
