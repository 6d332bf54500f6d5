/*
 * Names who receives a rebate: the customer or the dealer.
 */
using System;

namespace RaldeNex.Rebates
{
    [Serializable]
    public enum SELRIVEXRecipientType : int
    {
        /// <summary>
        /// Zero, the default of an unset field.
        /// </summary>
        Undefined = 0,
        Customer = 1,
        Dealer = 2
    }
}
