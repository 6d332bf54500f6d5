/*
 * Lists the kinds of rebate as serializable, int-backed values.
 */
using System;

namespace RaldeNex.Rebates
{
    [Serializable]
    public enum SELRIVEXRebateTypeEnum : int
    {
        /// <summary>
        /// Zero, so an unset rebate type reads as Unknown.
        /// </summary>
        Unknown = 0,
        CCR = 1,
        CCRInc = 2,
        Cash = 3,
        Certificate = 4,
        APR = 5,
        Lease = 6,
        CashOrLease = 7
    }
}
