/*
 * Tells how a rebate's value is measured, stored as an int.
 */
using System;

namespace RaldeNex.Rebates
{
    [Serializable]
    public enum SELRIVEXRebateValueTypeEnum : int
    {
        /// <summary>
        /// Zero, so an unset field defaults to Dollar.
        /// </summary>
        Dollar = 0,
        PctMSRPIncludingDFC = 1,
        PctInvoice = 2
    }
}
