/*
 * Response contracts for a VIN lookup. Each SELRIVEXRebateVINRebate pairs a VIN string with arrays
 * of vehicle IDs and rebate IDs, and SELRIVEXRebateVINResponse carries an array of them. Both set
 * an explicit data contract and XML root namespace, so their serialized names use that namespace.
 */
using System;
using System.Xml.Serialization;


namespace RaldeNex.Rebates
{
	#pragma warning disable 1591


	[Serializable]
	[System.Runtime.Serialization.DataContractAttribute(Namespace = "http://raldenex/synevio")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace = "http://raldenex/synevio")]
	public partial class SELRIVEXRebateVINRebate
	{

		[System.Runtime.Serialization.DataMemberAttribute()]
		public string VIN { get; set; }
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public int[] VehicleID { get; set; }
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public int[] RebateID { get; set; }
	}

	
	[Serializable]
	[System.Runtime.Serialization.DataContractAttribute(Namespace = "http://raldenex/synevio")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace = "http://raldenex/synevio")]
	public partial class SELRIVEXRebateVINResponse
	{
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public SELRIVEXRebateVINRebate[] VIN { get; set; }
	}
}
