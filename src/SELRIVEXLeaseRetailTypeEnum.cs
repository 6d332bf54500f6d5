/*
 * Marks a deal as lease or retail, stored as an int.
 */
using System;

namespace RaldeNex.Rebates
{
    [Serializable]
    public enum SELRIVEXLeaseRetailTypeEnum : int
    {
        /// <summary>
        /// Zero, the value of any unset field.
        /// </summary>
        Unknown = 0,
        Lease = 1,
        Retail = 2
    }
}
