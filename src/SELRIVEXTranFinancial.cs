/*
 * Carries a transaction type together with a lender code and a financial institution's ID and
 * name, marked for both data-contract and binary serialization.
 */
using System;
using System.Data.SqlClient;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace RaldeNex.Rebates
{
    [DataContract]
    [Serializable]
    public class SELRIVEXTranFinancial
    {
        /// <summary>
        /// The enum has no zero member, so a new instance holds an undefined value until this is
        /// set.
        /// </summary>
        [DataMember]
        public SELRIVEXTransactionTypeEnum TransactionType { get; set; }

        [DataMember]
        public string LenderCode { get; set; }

        [DataMember]
        public int FinancialInstitutionID { get; set; }

        [DataMember]
        public string FinancialInstitution { get; set; }      
    }
}
