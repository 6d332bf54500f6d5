/*
 * Lists vehicle-use categories that bear on eligibility, stored as int values.
 */
using System;

namespace RaldeNex.Rebates
{
    [Serializable]
    public enum SELRIVEXVehicleEligibilityEnum : int
    {
        /// <summary>
        /// Zero, the value of any unset field.
        /// </summary>
        Undefined = 0,

        Demo = 1,

        ServiceLoaner = 2,

        DriversEd = 3,

        CompanyCar = 4,
    }
}
