using System;

namespace RaldeNex.Rebates
{
    /// <summary>
    /// Types of sale that are possible for a specific campaign/rebate.  
    /// Special Transactions are considered to be the same as the normal Lease/Retail Transactions in every way but one, Special Lease/Special Retail rebates have different minimum and maximum term lengths than their non-Special counter parts.
    /// For Example a Lease campaign/rebate might match being applied to a lease of 24-60 months, but a Special Lease would only match a lease term from 12-14 months.
    /// </summary>
    [Serializable]
    public enum SELRIVEXTransactionTypeEnum : int
    {
        /// <summary>
        /// Numeric values are serialized, so existing numbers must never be renumbered.
        /// </summary>
        SpecialLease = 1,
        StandardLease = 2,
        SpecialRetail = 3,
        StandardRetail = 4,
        /// <summary>
        /// Lease and Retail sit apart from the Special/Standard values, and Any stands well above
        /// them.
        /// </summary>
        Lease = 10,
        Retail = 11,
        /// <summary>
        /// Any is the wildcard value, set far from the others so new types can be added below it.
        /// </summary>
        Any = 1000
    }
}
