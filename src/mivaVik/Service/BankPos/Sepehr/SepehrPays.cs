/*
 * Sends one card-reader payment request through the VPCPOS library and turns the resulting code
 * into a Persian message. SendRequset builds a clsCommunication from the transaction's protocol
 * and checks the terminal ID. It then fills a clsrequests with the message type, terminal, amount
 * and print text, and sends it through clsMessage. The send result and the device response both
 * pass through GetPosResponseMessage, so callers get text rather than a numeric code. The
 * transaction and Communication fields are replaced on each call.
 */
using System;
using VPCPOS;

namespace mivaVik.Service.BankPos.Sepehr
{
    public class SepehrPays
    {
        public clsMessage transaction;
        public clsCommunication Communication;
        public string SendRequset(BankPosPay.ViewModel.PosTransaction posTransaction)
        {
            Communication = new clsCommunication();

            // COM uses the serial port number with ConnType 0. Any other protocol connects over IP
            // address and port with ConnType 1.
            if (posTransaction.Protocol == cydaNor.Enum.Protocol.COM)
            {
                Communication.PortNumber = posTransaction.PortNumber;
                Communication.ConnType = 0;
            }
            else
            {
                Communication.IPAddress = posTransaction.IPAddress;
                Communication.IPPort = posTransaction.IPPort;
                Communication.ConnType = 1;
            }
            transaction = new clsMessage();
            transaction.CancelTimeout = 100000;
            // A terminal ID shorter than eight characters ends the call before anything is sent,
            // returning error text instead of a mapped code. A null TerminalID would throw here.
            if (posTransaction.TerminalID.Length < 8)
                return "شماره پایانه نامعتبر است ";

            clsrequests request = new clsrequests();
            // Purchase is the default, so a MsgTypecount outside 1, 2, 3 and 5 (for example 4)
            // still sends a purchase.
            request.msgTyp = clsMessage.MsgType.Purchase;
            switch (posTransaction.MsgTypecount)
            {
                case 1:
                    request.msgTyp = clsMessage.MsgType.Purchase;
                    break;
                case 2:
                    request.msgTyp = clsMessage.MsgType.BillPayment;
                    break;
                case 3:
                    request.msgTyp = clsMessage.MsgType.PaymentInquiry;
                    break;
                case 5:
                    request.msgTyp = clsMessage.MsgType.Cancell;
                    break;
            }
            request.bankId = 1;
            request.POSSerialEnable = false;
            request.POSSerialData = null;
            request.terminalID = posTransaction.TerminalID;
            request.amount = posTransaction.Amount;
            request.printStr = posTransaction.PrintStr;
            request.billID = null;
            request.paymentID = null;
            request.spServiceID = null;
            request.MultiAccEnable = false;
            request.MultiAccData = null;
            request.MultiAccTableVer = false;
            request.MultiAccTableVerData = null;
            // This replaces the 100000 set earlier, so the message goes out with a CancelTimeout
            // of 60.
            transaction.CancelTimeout = 60;
            transaction.crequest = request;
            var sendResult = transaction.SendMessage(1);

            // A non-zero send result, such as 1, is mapped through the same table as device
            // responses and returned without reading RetResponse.
            if (sendResult != 0)
            {
                return GetPosResponseMessage(sendResult);
            }

            if (transaction.IsRecievingData != 1)
            {
                transaction.IsRecievingData = 1;
            }

            return GetPosResponseMessage(transaction.RetResponse);
        }


        /// <summary>
        /// Maps a result code to Persian text, with 0 meaning success. Any code not listed, such as
        /// 13, falls to the default "undefined response code" text.
        /// </summary>
        public string GetPosResponseMessage(int code)
        {
            switch (code)
            {
                case -2:
                    return "خطا در دریافت دستگاه کارت خوان";
                case 0:
                    return "عملیات با موفقیت انجام شد";
                case 1:
                    return "خطای اتصال";
                case 2:
                    return "خطا در دریافت داده و دستگاه کارت خوان";
                case 3:
                    return "خطا در ارسال داده";
                case 4:
                    return "پایانه دارای تراکنش برگشتی است";
                case 5:
                    return "تراکنش توسط کاربر لغو شد";
                case 6:
                    return "خط مشغول است";
                case 7:
                    return "پاسخی دریافت نشد";
                case 8:
                    return "عدم وجود حامل ارتباط (No carrier)";
                case 9:
                    return "عدم وجود بوق تماس (No dial tone)";
                case 10:
                    return "خطای داخلی دستگاه";
                case 11:
                    return "پایان زمان انتظار (Timeout)";
                case 12:
                    return "خطا در خواندن کارت";
                case 15:
                    return "کاربر هیچ عملیاتی در دستگاه انجام نداد";
                case 50:
                    return "شناسه یا شماره سریال ترمینال نامعتبر است";
                case 51:
                    return "پایانه آماده نیست (مشکل تلفن، کاغذ و ...)";
                case 55:
                    return "رمز نا معتبر";
                case 57:
                    return "انجام تراکنش در زمان جاری امکان پذیر نمی باشد";
                case 98:
                    return "خطا در سوئیچ وجود دارد";
                case 99:
                    return "خطای ناشناخته";
                default:
                    return "کد پاسخ تعریف نشده است";
            }

        }
    }
}
