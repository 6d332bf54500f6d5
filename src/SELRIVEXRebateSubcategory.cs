/*
 * Serializable data contract holding a rebate subcategory's integer ID and name, with no behavior
 * of its own.
 */
using System;


namespace RaldeNex.Rebates
{
	#pragma warning disable 1591


	[Serializable]
	[System.Runtime.Serialization.DataContractAttribute()]
	public partial class SELRIVEXRebateSubcategory
	{
							
		[System.Runtime.Serialization.DataMemberAttribute()]
		public int ID { get; set; }
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string Name { get; set; }
	}
}
