using System;

namespace RaldeNex.Rebates
{
    /// <summary>
    /// Types of targeted rebates, unassigned is for Non-Targeted rebates.
    /// </summary>
    [Serializable]
    public enum SELRIVEXRebateCategoryTypeEnum
    {
        Unassigned = 0,
        Military = 1,
        CollegeGrad = 2,
        Membership = 3,
        BrandLoyalty = 4,
        Conquest = 5,
        /// <summary>
        /// Kept at 1000, apart from the targeted groups, so new groups can be numbered below it.
        /// </summary>
        InfoPurposeOnly = 1000
    }
}
