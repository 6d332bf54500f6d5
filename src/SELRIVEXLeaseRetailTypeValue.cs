/*
 * Holds decimal values keyed by transaction type and lets callers read and write them by
 * lease/retail category. The indexer maps each pair's transaction type to a category through
 * SELRIVEXRebateExtention.TransactionTypeToLeaseRetailEnum, and a pair typed Any matches every
 * category. Add keeps at most one pair per transaction type, and Assign rebuilds the array from
 * another instance by calling Add for each pair.
 */
using System;
using System.Data;
using System.Linq;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Runtime.Serialization;


namespace RaldeNex.Rebates
{
	#pragma warning disable 1591

	[Serializable]
	[System.Runtime.Serialization.DataContractAttribute()]
	public partial class SELRIVEXLeaseRetailTypeValue
	{
		[System.Xml.Serialization.XmlIgnore]
		public decimal this[SELRIVEXLeaseRetailTypeEnum index]
		{			
			get 
			{ 
				// Returns the value of the first pair that matches, where an Any pair matches any
				// index; gives zero when Values is null or no pair matches.
				var a = Values == null ? null : Values.Where(f => f.Type == SELRIVEXTransactionTypeEnum.Any  || SELRIVEXRebateExtention.TransactionTypeToLeaseRetailEnum(f.Type) == index).Select(f => new { value = f.Value }).FirstOrDefault();
				if (a != null)
					return a.value;
				return decimal.Zero;
			}
			set
			{
				// The setter only overwrites existing matching pairs, Any ones included; it never
				// adds a pair, so setting a category with no match changes nothing.
				var li =  Values == null ? null : Values.Where(f => f.Type == SELRIVEXTransactionTypeEnum.Any || SELRIVEXRebateExtention.TransactionTypeToLeaseRetailEnum(f.Type) == index);
				if (li != null)
					foreach(var o in li)
						o.Value = value;
			}
		}

		public bool Contains(SELRIVEXLeaseRetailTypeEnum index)
		{
			// Any pairs get no special match here, unlike in the indexer; only the mapped category
			// of each pair is compared.
			return Values == null ? false : Values.Any(f => SELRIVEXRebateExtention.TransactionTypeToLeaseRetailEnum(f.Type) == index);
		}

		[System.Runtime.Serialization.DataMemberAttribute()]
		public SELRIVEXTransactionTypeValuePair[] Values;

		public void Add(SELRIVEXTransactionTypeEnum TranType, decimal Value)
		{
			// Works on a list copy; Values is replaced only when a new pair is appended, otherwise
			// the existing pair object is updated in place.
			var list = Values == null ? new List<SELRIVEXTransactionTypeValuePair>() : Values.ToList();
			var x = list.Where(f => f.Type == TranType).FirstOrDefault();
			if (x == null)
			{
				x = new SELRIVEXTransactionTypeValuePair();
				x.Type = TranType;
				list.Add(x);
				Values = list.ToArray();
			}
			x.Value = Value;
		}

		public void Assign(SELRIVEXLeaseRetailTypeValue source)
		{
			// After clearing, Values holds one pair per distinct type from source, in source
			// order; source and source.Values must not be null.
			Values = null;
			foreach(SELRIVEXTransactionTypeValuePair f in source.Values)
				this.Add(f.Type, f.Value);
		}

		public void SetAllTransactionTypeValues(decimal Value)
		{
			// When pairs exist every value is overwritten; when there are none, a single Any pair
			// is added, so the indexer then returns Value for every category.
			if (Values != null)
			{
				foreach (var v in Values)
					v.Value = Value;
			}
			else
				this.Add(SELRIVEXTransactionTypeEnum.Any, Value);
		}
	}
	
	[Serializable]
	[System.Runtime.Serialization.DataContractAttribute()]
	public partial class SELRIVEXTransactionTypeValuePair
	{

		[System.Runtime.Serialization.DataMemberAttribute()]
		[System.Xml.Serialization.XmlAttribute()]
		public SELRIVEXTransactionTypeEnum Type { get; set; }
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		[System.Xml.Serialization.XmlAttribute()]
		public decimal Value { get; set; }
	}
	#pragma warning restore 1591
}
