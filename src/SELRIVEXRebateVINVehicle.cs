/*
 * Data contract pairing a vehicle ID with its VIN, serialized under the same explicit data
 * contract and XML root namespace as the other VIN types.
 */
using System;
using System.Xml.Serialization;


namespace RaldeNex.Rebates
{
	#pragma warning disable 1591


	[Serializable]
	[System.Runtime.Serialization.DataContractAttribute(Namespace = "http://raldenex/synevio")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace = "http://raldenex/synevio")]
	public partial class SELRIVEXRebateVINVehicle
	{

		[System.Runtime.Serialization.DataMemberAttribute()]
		public int VehicleID { get; set; }
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string VIN { get; set; }
	}
}
