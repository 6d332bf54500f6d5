/*
 * Stores decimal values keyed by recipient type in an array of pairs, read and written through an
 * indexer.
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
	public partial class SELRIVEXRecipientValue
	{
		[System.Xml.Serialization.XmlIgnore]
		public decimal this[SELRIVEXRecipientType index]
		{			
			get 
			{ 
				// A null Values, or no pair of that type, reads as zero; the first matching pair
				// wins.
				var a =Values == null ? null : Values.Where(f => f.Type == index).Select(f => new { value = f.Value}).FirstOrDefault();
				if(a == null)
					return decimal.Zero;
				return a.value;
			}
			set
			{
				// Setting a type with no pair appends one and replaces Values with a new array; an
				// existing pair is updated in place and the array reference stays.
				var list = Values == null ? new List<SELRIVEXRecipientValuePair>() : Values.ToList();
				var obj = list.Where(f => f.Type == index).FirstOrDefault();
				if (obj == null)
				{
					obj = new SELRIVEXRecipientValuePair { Type = index, Value = value };
					list.Add(obj);
					Values = list.ToArray();
				}
				else
					obj.Value = value;
			}
		}

		[System.Runtime.Serialization.DataMemberAttribute()]
		public SELRIVEXRecipientValuePair[] Values;		
	}

	#pragma warning restore 1591
}
