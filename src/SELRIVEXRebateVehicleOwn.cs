/*
 * Data contract for vehicles a customer owns or leases, wrapping an array of items that each
 * describe one vehicle. An item has lease and trade-in flags, year, make and model as strings, and
 * optional lease end, mailer flag, financing source and sold days.
 */
using System;
using System.Xml.Serialization;


namespace RaldeNex.Rebates
{
	#pragma warning disable 1591


	[Serializable]
	[System.Runtime.Serialization.DataContractAttribute(Namespace = "http://raldenex/synevio")]
	public partial class SELRIVEXRebateVehicleOwn
	{

		[System.Runtime.Serialization.DataMemberAttribute()]
		public SELRIVEXRebateVehicleOwnItem[] Item { get; set; }
	}
	
	[Serializable]
	[System.Runtime.Serialization.DataContractAttribute(Namespace = "http://raldenex/synevio")]
	public partial class SELRIVEXRebateVehicleOwnItem
	{

		[System.Runtime.Serialization.DataMemberAttribute()]
		public bool IsLease { get; set; }
		[System.Runtime.Serialization.DataMemberAttribute()]
		public bool IsTradeIn { get; set; }
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string Year { get; set; }
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string Make { get; set; }
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string Model { get; set; }
		/// <summary>
		/// These nullable members let a value that was not supplied stay apart from false, zero or
		/// a real date.
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute()]
		public DateTime? LeaseEnds { get; set; }
		[System.Runtime.Serialization.DataMemberAttribute()]
		public bool? MailerReceived { get; set; }
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string FinancedBy { get; set; }
		[System.Runtime.Serialization.DataMemberAttribute()]
		public int? SoldDays { get; set; }
	}
}
