/*
 * Produces an independent copy of a rebate object graph, so the copy can be changed without
 * touching the source. The single extension method builds a new rebate with an object initializer.
 * It assigns most properties directly and rebuilds each nested collection and wrapper object
 * element by element. A nested value that is null stays null in the copy instead of becoming
 * empty, so a null test gives the same answer on either object. Incremental entries are copied
 * through their own DeepClone call, while every other nested type is rebuilt inline here.
 */
using RaldeNex.Rebates;
using System.Linq;

namespace RaldeNex.Rebates
{
    /// <summary>
    /// Holds only the extension method. Being static and in the rebates namespace, it lets any code
    /// that imports that namespace call DeepClone directly on a rebate instance.
    /// </summary>
    public static class SELRIVEXRebateExtension
    {
        /// <summary>
        /// Returns a new rebate whose nested arrays, lists and wrapper objects are fresh instances.
        /// Properties assigned directly keep their values; for reference types they point at the
        /// same objects as src. Only the properties named in these initializers are carried over,
        /// and any property of a rebate or a nested item that is not listed stays at its default in
        /// the copy, so a property added to these types must also be added here. For example, a
        /// Terms entry whose Value holds two pairs becomes a new term with a new value wrapper and
        /// a new two-element pair array.
        /// </summary>
        public static SELRIVEXRebate DeepClone(this SELRIVEXRebate src)
        {
            // A null source yields null, so an optional rebate can be passed in as it is. Every
            // nested collection below follows the same rule and maps null to null rather than to
            // an empty array or list.
            if (src == null)
                return null;

            else
                return new SELRIVEXRebate()
                {
                    ID = src.ID,
                    AvailableToAll = src.AvailableToAll,
                    RegionRecipientId = src.RegionRecipientId,
                    IsDisabled = src.IsDisabled,
                    CashCanBeUsedAsCCR = src.CashCanBeUsedAsCCR,
                    CategoryID = src.CategoryID,
                    CCRIncrementals = src.CCRIncrementals == null ? null : src.CCRIncrementals.Select(f => f.DeepClone()).ToArray(),
                    CertificateBaseValue = src.CertificateBaseValue,
                    CertificateCodeQtys = src.CertificateCodeQtys == null ? null : src.CertificateCodeQtys.Select(f => new SELRIVEXCertificateCodeQty() { Code = f.Code, Qty = f.Qty }).ToArray(),
                    CustomerTypes = src.CustomerTypes == null ? null : src.CustomerTypes.Select(f => new SELRIVEXCustomerType() { AutoSelect = f.AutoSelect, ID = f.ID, Recipient = f.Recipient }).ToArray(),
                    defaultValueisEmpty = src.defaultValueisEmpty,
                    Description = src.Description,
                    FinancialInstitution = src.FinancialInstitution,
                    FinancialInstitutionID = src.FinancialInstitutionID,
                    IdentCode = src.IdentCode,
                    InfoPurposeOnly = src.InfoPurposeOnly,
                    IPOValue = src.IPOValue,
                    IPOValueType = src.IPOValueType,
                    IsGeneric = src.IsGeneric,
                    IsDealerSpecific = src.IsDealerSpecific,
                    LenderCode = src.LenderCode,
                    Loaded = src.Loaded,
                    IsNational = src.IsNational,
                    EditedDate = src.EditedDate,
                    LoyaltyConquest = src.LoyaltyConquest == null ? null : new SELRIVEXLoyaltyConquest()
                    {
                        Item = src.LoyaltyConquest.Item == null ? null : src.LoyaltyConquest.Item.Select(t => new SELRIVEXLoyaltyConquestItem()
                        {
                            Exclude = t.Exclude,
                            ExcludeModel = t.ExcludeModel,
                            IsTradeIn = t.IsTradeIn,
                            LeaseEndDays = t.LeaseEndDays,
                            LeaseEndEnd = t.LeaseEndEnd,
                            LeaseEndStart = t.LeaseEndStart,
                            LenderName = t.LenderName,
                            MailerRequired = t.MailerRequired,
                            Make = t.Make,
                            Model = t.Model,
                            SoldDays = t.SoldDays,
                            Type = t.Type,
                            Year = t.Year
                        }).ToArray()
                    },
                    ManualValueInputRequired = src.ManualValueInputRequired,
                    MaxCreditScore = src.MaxCreditScore,
                    MaxTerm = src.MaxTerm == null ? null : src.MaxTerm.Select(f => new SELRIVEXTransactionTypeMaxTerm() { Type = f.Type, Term = f.Term, MinTerm = f.MinTerm }).ToArray(),
                    MaxValue = src.MaxValue,
                    MaxValues = src.MaxValues == null ? null : new SELRIVEXLeaseRetailTypeValue()
                    {
                        Values = src.MaxValues.Values == null ? null : src.MaxValues.Values.Select(f => new SELRIVEXTransactionTypeValuePair() { Type = f.Type, Value = f.Value }).ToArray()
                    },
                    MinCreditScore = src.MinCreditScore,
                    SELRIVEXTranFinancials = src.SELRIVEXTranFinancials == null ? null : src.SELRIVEXTranFinancials.Select(f => new SELRIVEXTranFinancial()
                    {
                        FinancialInstitution = f.FinancialInstitution,
                        FinancialInstitutionID = f.FinancialInstitutionID,
                        LenderCode = f.LenderCode,
                        TransactionType = f.TransactionType
                    }).ToArray(),
                    Name = src.Name,
                    NameDisplay = src.NameDisplay,
                    Number = src.Number,
                    Option = src.Option == null ? null : src.Option.ToArray(),
                    OptionRequired = src.OptionRequired,
                    OptionValue = src.OptionValue == null ? null : src.OptionValue.Select(f => new System.Tuple<bool, System.Collections.Generic.List<System.Tuple<string, bool>>, double?>(f.Item1,
                    f.Item2 == null ? null : f.Item2.Select(t => new System.Tuple<string, bool>(t.Item1, t.Item2)).ToList(),
                    f.Item3)).ToList(),
                    Order = src.Order,
                    Programs = src.Programs == null ? null : src.Programs.Select(f => new SELRIVEXRebateProgram() { Code = f.Code, Excluded = f.Excluded, IsMask = f.IsMask }).ToArray(),
                    ReceipientType = src.ReceipientType,
                    RevisionDate = src.RevisionDate,
                    Selected = src.Selected,
                    StartDate = src.StartDate,
                    StopDate = src.StopDate,
                    SubcategoryID = src.SubcategoryID,
                    Terms = src.Terms == null ? null : src.Terms.Select(f => new SELRIVEXRebateTerm() { Start = f.Start, End = f.End, TransactionType = f.TransactionType, Value = f.Value == null ? null : new SELRIVEXRecipientValue() { Values = f.Value.Values == null ? null : f.Value.Values.Select(t => new SELRIVEXRecipientValuePair() { Type = t.Type, Value = t.Value }).ToArray() } }).ToArray(),
                    Tiers = src.Tiers == null ? null : src.Tiers.Select(f => new SELRIVEXRebateTier() { Name = f.Name, TierNo = f.TierNo }).ToArray(),
                    TransactionType = src.TransactionType,
                    Type = src.Type,
                    UpdateTS = src.UpdateTS,
                    UseCashAsCCR = src.UseCashAsCCR,
                    Value = src.Value == null ? null : new SELRIVEXLeaseRetailTypeValue() { Values = src.Value.Values == null ? null : src.Value.Values.Select(f => new SELRIVEXTransactionTypeValuePair() { Type = f.Type, Value = f.Value }).ToArray() },
                    ValueType = src.ValueType,
                    VehicleStartDate = src.VehicleStartDate,
                    VehicleStopDate = src.VehicleStopDate,
                    VINSpecific = src.VINSpecific
                };
        }
    }
}
