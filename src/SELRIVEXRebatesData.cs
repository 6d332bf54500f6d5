/*
 * Holds the rebate set for one request, with its customer types, compatibilities, location and
 * vehicle, and answers which rebates apply. IsEliminated checks a rebate, found at top level or
 * inside some rebate's CCRIncrementals, against a customer type. SelectedRebates and AllRebates
 * flatten the top-level rebates and their incrementals, and SelectedRebates filters through
 * IsEliminated. SetCustomerType records the customer type that the one-argument IsEliminated uses,
 * so it must run before selection. DeepClone copies the data into new arrays and objects.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;


namespace RaldeNex.Rebates
{
	#pragma warning disable 1591

	[Serializable]
	[System.Runtime.Serialization.DataContractAttribute()]
	public partial class SELRIVEXRebatesData
	{
		#region Serialized parameters

		[System.Runtime.Serialization.DataMemberAttribute()]
		public SELRIVEXRebateCustomerType[] CustomerTypes { get; set; }
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public SELRIVEXRebate[] Rebates { get; set; }
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public SELRIVEXCompatibilityMatrix[] GeneralCompatibilities { get; set; }
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public int CustomerTypeID { get; set; }
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public int ZIP { get; set; }
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public int? DealerZIP { get; set; }
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public int RegionID { get; set; }
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public SELRIVEXRebateRegion[] Regions { get; set; }
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public int VehicleID { get; set; }
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public bool InMem { get; set; }
		#endregion

		/// <summary>
		/// These members have no DataMember attribute, so the data contract serializer skips them;
		/// DeepClone still copies them.
		/// </summary>
		public decimal? MSRP { get; set; }
		public decimal? Invoice { get; set; }
		public decimal? DestinationCharge { get; set; }
		public string VIN { get; set; }
		public List<string> Package { get; set; }


		public bool IsEliminated(int RebateID, int customerTypeID)
		{
			// Nothing is eliminated when there are fewer than two customer types or the type ID is
			// 0.
			if (CustomerTypes == null || CustomerTypes.Length < 2 || customerTypeID == 0)
				return false;

			// Searches top-level rebates first, then every CCRIncrementals list, and takes the
			// first rebate with that ID; an unknown ID gives false.
			var curr = Rebates == null ? null : Rebates.Where(f => f.ID == RebateID).FirstOrDefault();
			if (curr == null && Rebates != null)
				curr = Rebates.Where(f => f.CCRIncrementals != null).Select(a => a.CCRIncrementals).SelectMany(a => a, (a, b) => b).Where(x => x.ID == RebateID).FirstOrDefault();
			if (curr == null)
				return false;

			// A rebate is eliminated only when it is not generic and fails CustomerTypeOK for this
			// type.
			return curr.IsGeneric == false && curr.CustomerTypeOK(customerTypeID) == false;
		}

		public void SetCustomerType(int ID)
		{
			CustomerTypeID = ID;

			if (Rebates == null)
				return;
			// Only rebates with an Unknown LeaseRetailType that list this customer type get a new
			// recipient, taken from the first matching entry; CustomerTypeID is stored even when
			// Rebates is null.
			foreach (var x in Rebates.Where(f => f.LeaseRetailType == SELRIVEXLeaseRetailTypeEnum.Unknown).Where(a => a.CustomerTypes != null && a.CustomerTypes.Where(f => f.ID == ID).Any()))
			{
				x.ReceipientType = x.CustomerTypes.Where(f => f.ID == ID).FirstOrDefault().Recipient;
			}
		}

		public bool IsEliminated(int ID)
		{
			return IsEliminated(ID, this.CustomerTypeID);
		}

		public List<SELRIVEXRebate> SelectedRebates()
		{
			if (Rebates == null)
				return null;
			var rebates = new List<SELRIVEXRebate>();
			// Built in three passes: non-Unknown rebates not eliminated, Unknown rebates only when
			// Selected, then selected, non-eliminated incrementals of non-Unknown rebates;
			// Distinct applies only within the third pass.
			rebates.AddRange(Rebates.Where(a => a.LeaseRetailType != SELRIVEXLeaseRetailTypeEnum.Unknown && !this.IsEliminated(a.ID)));
			rebates.AddRange(Rebates.Where(a => a.LeaseRetailType == SELRIVEXLeaseRetailTypeEnum.Unknown && a.Selected && !this.IsEliminated(a.ID)));
			rebates.AddRange(Rebates.Where(f => f.LeaseRetailType != SELRIVEXLeaseRetailTypeEnum.Unknown).Where(f => f.CCRIncrementals != null).SelectMany(a => a.CCRIncrementals, (a, b) => new { a, b }).Where(a => a.b.Selected && !this.IsEliminated(a.b.ID)).Select(a => a.b).Distinct());
			return rebates;
		}

		public List<SELRIVEXRebate> AllRebates()
		{
			if (this.Rebates == null)
				return null;
			// Union drops duplicates by the type's default equality and keeps top-level rebates
			// first, followed by incrementals of non-Unknown rebates.
			var RebateList = this.Rebates.Union(
				(from a in Rebates.Where(f => f.LeaseRetailType != SELRIVEXLeaseRetailTypeEnum.Unknown).Where(f => f.CCRIncrementals != null)
				from b in a.CCRIncrementals
				select b).Distinct()); 
			return RebateList.ToList();
		}
	}

	public static class SELRIVEXRebatesDataExtension
	{
		/// <summary>
		/// Builds new arrays and new customer type, compatibility and region objects, and clones
		/// each rebate through its own DeepClone; null collections stay null, and CompatibilityList
		/// and Package are copied with ToArray and ToList.
		/// </summary>
		public static SELRIVEXRebatesData DeepClone(this SELRIVEXRebatesData src)
		{
			if (src == null)
				return null;
			return new SELRIVEXRebatesData
			{
				CustomerTypeID = src.CustomerTypeID,
				CustomerTypes = src.CustomerTypes == null ? null : src.CustomerTypes.Select(f => new SELRIVEXRebateCustomerType 
				{ 
					ID = f.ID,
					IsMostCommon = f.IsMostCommon,
					Name =  f.Name
				}).ToArray(),
				DealerZIP = src.DealerZIP,
				DestinationCharge = src.DestinationCharge,
				GeneralCompatibilities = src.GeneralCompatibilities == null ? null : src.GeneralCompatibilities.Select(f => new SELRIVEXCompatibilityMatrix
				{
					CompatibilityList = f.CompatibilityList == null ? null : f.CompatibilityList.ToArray(),
					RebateID = f.RebateID,
				}).ToArray(),
				Invoice = src.Invoice,
				MSRP = src.MSRP,
				InMem = src.InMem,
				Package = src.Package == null ? null : src.Package.ToList(),
				Rebates =  src.Rebates == null ? null : src.Rebates.Select(f => f.DeepClone()).ToArray(),
				RegionID = src.RegionID,
				Regions = src.Regions == null ? null : src.Regions.Select(f => new SELRIVEXRebateRegion { RegionID =f.RegionID, Name = f.Name}).ToArray(),
				VehicleID = src.VehicleID,
				VIN = src.VIN,
				ZIP = src.ZIP
			};
		}
	}
}
