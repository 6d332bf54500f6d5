/*
 * Selects whether the customer's or the dealership's ZIP code is used.
 */
using System;

namespace RaldeNex.Rebates
{
    [Serializable]
    public enum MSISZIPPreferenceEnum : int
    {
        /// <summary>
        /// Zero, so an unset field defaults to the customer's ZIP.
        /// </summary>
        CustomerZIP = 0,
        DealershipZIP = 1
    }
}
