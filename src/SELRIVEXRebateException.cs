/*
 * Carries a CodeEnum next to the message, so callers and the loader tests can tell which rebate
 * check failed without reading the text.
 */
using System;

namespace RaldeNex.Rebates
{
    public class SELRIVEXRebateException : Exception
    {
        public readonly CodeEnum Code;
        public SELRIVEXRebateException(CodeEnum Code, string Message) : base(Message) { this.Code = Code;}

        public enum CodeEnum
        {
            NoTransactionFinancialInstitution,
            NoValueForCashProgram,
            IncorrectTranTypeForValue
        }
    }
}
