/*
 * Maps a DALTEVOInfoPurposeOnlyValueType to a display label through an extension method.
 * NumOfPayments reads "Monthly Payments", and any value without a case returns an empty string
 * instead of throwing.
 */
using RaldeNex.Rebates;
using System.Xml.Serialization;

namespace RaldeNex.Rebates
{
    public static class DALTEVOInfoPurposeOnlyValueTypeExtension
    {
        public static string GetName(this DALTEVOInfoPurposeOnlyValueType t)
        {
            switch (t)
            {
                case DALTEVOInfoPurposeOnlyValueType.Undefined:
                    return "Undefined";
                case DALTEVOInfoPurposeOnlyValueType.NumOfPayments:
                    return "Monthly Payments";
                default:
                    return string.Empty;
            }
        }
    }
}
