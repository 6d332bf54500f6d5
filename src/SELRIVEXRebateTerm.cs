/*
 * Describes a rebate term as a month range with per-recipient values and a transaction type, and
 * adds extension helpers for display and lookup. TermName builds a label from the range depending
 * on the rebate type. ValueTypes and Val read the term's SELRIVEXRecipientValue and treat a
 * missing value holder as empty.
 */
using System;
using System.Data;
using System.Linq;
using System.Xml.Serialization;


namespace RaldeNex.Rebates
{
	#pragma warning disable 1591


	[Serializable]
	[System.Runtime.Serialization.DataContractAttribute()]
	public partial class SELRIVEXRebateTerm
	{
						
		[System.Xml.Serialization.XmlAttribute()]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public int Start { get; set; }
		
		[System.Xml.Serialization.XmlAttribute()]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public int End { get; set; }
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public SELRIVEXRecipientValue Value { get; set; }
		
		[System.Xml.Serialization.XmlAttribute()]
					
		[System.Runtime.Serialization.DataMemberAttribute()]
		public SELRIVEXTransactionTypeEnum TransactionType { get; set; }		
	}

	public static class SELRIVEXRebateTermExtention
	{

		public static string TermName(this SELRIVEXRebateTerm Term, SELRIVEXRebate Rebate)
		{
			string Ret = null;
			// Only CCR, CCRInc and APR rebates get a month label, and any other type gets "Value".
			// Start 0 with End 1000 reads as all terms, Start 36 with End 36 gives "36 mo", and
			// Start 24 with End 60 gives "24-60 mo".
			if (Rebate.Type == SELRIVEXRebateTypeEnum.CCR || Rebate.Type == SELRIVEXRebateTypeEnum.CCRInc || Rebate.Type == SELRIVEXRebateTypeEnum.APR)
			{
				if (Term.Start == 0 && Term.End == 1000)
					Ret = "All Eligible Terms";
				else if (Term.Start == Term.End)
					Ret = string.Format("{0} mo", Term.Start);
				else
					Ret = string.Format("{0}-{1} mo", Term.Start, Term.End);
			}
			else
				Ret = "Value";
			return Ret;
		}
		public static SELRIVEXRecipientType[] ValueTypes(this SELRIVEXRebateTerm Term)
		{
			if (Term.Value == null || Term.Value.Values == null)
				return null;
			// Gives the distinct recipient types, ordered by their enum numbers, or null when
			// there are no values.
			return Term.Value.Values.GroupBy(f => f.Type).Select(f => f.Key).OrderBy(f => (int)f).ToArray();
		}
		public static decimal Val(this SELRIVEXRebateTerm Term, SELRIVEXRecipientType index)
		{
			// Gives 0 when there is no value holder; otherwise the indexer itself gives 0 for a
			// type with no pair.
			if (Term.Value == null || Term.Value.Values == null)
				return 0M;
			else
				return Term.Value[index];
		}
	}
}
