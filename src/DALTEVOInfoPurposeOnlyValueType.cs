using System;

namespace RaldeNex.Rebates
{
    //This Enum defines what kind of value should be returned by the API with SELRIVEXRebateCategoryTypeEnum.InfoPurposeOnly
    [Serializable]
    public enum DALTEVOInfoPurposeOnlyValueType : int
    {
        Undefined = 0,
        /// <summary>
        /// Zero means no special value; NumOfPayments asks the API for a payment count.
        /// </summary>
        NumOfPayments = 1
    }
}
