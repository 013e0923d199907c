/*
 * Holds the outcome of one POS operation as plain properties: one boolean flag per operation type,
 * plus string fields for the response, amounts, trace identifiers, card data, bill and charge
 * details, and report output. Amounts and dates are kept as unparsed strings.
 */
using System.Collections.Generic;

namespace BankPosPay.ViewModel
{
    public class PosResultViewModel
    {
        /// <summary>
        /// Each flag is independent, and nothing here stops more than one from being true at once.
        /// </summary>
        public bool IsPurchaseValidOperation { get; set; }
        public bool IsBillValidOperation { get; set; }
        public bool IsMCIBillValidOperation { get; set; }
        public bool IsTopupChargeValidOperation { get; set; }
        public bool IsPinChargeValidOperation { get; set; }
        public bool IsGetReportValidOperation { get; set; }
        public bool IsBalanceValidOperation { get; set; }
        public bool IsTCIBillValidOperation { get; set; }
        public bool IsPaymentServiceOperation { get; set; }
        public bool IsQROperation { get; set; }

        public string ResponseCode { get; set; }
        public string ResponseDescription { get; set; }

        public string ReqAmount { get; set; }
        public string PaidAmount { get; set; }
        public string AffectiveAmount { get; set; }

        public string TraceNumber { get; set; }
        public string RRN { get; set; }
        public string SerialId { get; set; }
        public string TxnDate { get; set; }

        public string CardNumberMask { get; set; }
        public string CardNumberHash_Sha1 { get; set; }
        public string CardNumberHash_Sha2 { get; set; }
        /// <summary>
        /// Holds the unmasked card number, unlike the mask and hashes above.
        /// </summary>
        public string CardNumberPlain { get; set; }

        public string TerminalId { get; set; }

        public string CreatedDateTime { get; set; }

        public string BillType { get; set; }
        public string BillAmount { get; set; }
        public string BillId { get; set; }
        public string PayId { get; set; }

        public string ChargeSerial { get; set; }
        public string ChargePin { get; set; }
        public string ChargeEmergencyNumber { get; set; }

        /// <summary>
        /// Null until assigned, because no constructor initializes the list.
        /// </summary>
        public List<string> ReportList { get; set; }
        public string ReportXml { get; set; }

        public string POS_Version { get; set; }

        /// <summary>
        /// Also null until assigned. PurchaseTypes below is a separate string with no link to this
        /// dictionary here.
        /// </summary>
        public Dictionary<string, string> PurchaseTypesDictionary { get; set; }

        public string PurchaseTypes { get; set; }
    }
}
