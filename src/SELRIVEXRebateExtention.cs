/*
 * Maps a transaction type to Lease, Retail or Unknown through SELRIVEXRebate's two checks, testing
 * lease first, and splits an option-code string into separate codes.
 */
using System;
using System.Linq;

namespace RaldeNex.Rebates
{
    public static class SELRIVEXRebateExtention
    {
        public static SELRIVEXLeaseRetailTypeEnum TransactionTypeToLeaseRetailEnum(this SELRIVEXTransactionTypeEnum trantype)
        {
            if (SELRIVEXRebate.IsTransactionTypeLease(trantype))
                return SELRIVEXLeaseRetailTypeEnum.Lease;
            else if (SELRIVEXRebate.IsTransactionTypeRetail(trantype))
                return SELRIVEXLeaseRetailTypeEnum.Retail;
            else
                return SELRIVEXLeaseRetailTypeEnum.Unknown;
        }

        public static string[] OptionCodeToArray(string OptionCode)
        {
            if (string.IsNullOrWhiteSpace(OptionCode))
                return null;
            else
                return OptionCode.Replace("|", ",").Replace(";", ",").Split(new string[] { ",", " " }, StringSplitOptions.RemoveEmptyEntries).Where(f => !string.IsNullOrWhiteSpace(f)).Select(f => f.Trim()).ToArray();
        }
    }
}
