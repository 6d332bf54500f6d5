/*
 * Holds a VIN and a list of vehicle IDs for it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace RaldeNex.Rebates
{
	[Serializable]
	[System.Runtime.Serialization.DataContractAttribute(Namespace = "http://raldenex/synevio")]
	[XmlRoot(Namespace = "http://raldenex/synevio")]
	public class SELRIVEXRebateVINVehicleIdList
	{
		/// <summary>
		/// Starts as an empty list, so VehicleIDs is not null unless List is set to null.
		/// </summary>
		List<int> _list = new List<int>();

		/// <summary>
		/// A get-only alias that returns the same list object as List.
		/// </summary>
		[DataMember()]
		public List<int> VehicleIDs
		{
			get
			{
				return this.List;
			}
		}

		[DataMember()]
		public string VIN { get; set; }
		
		public List<int> List
		{
			get { return _list; }
			set { _list = value; }
		}
	}
}
