/*
 * Tests SepehrPays against PosTerminal.Program.Serve running in-process. Each test starts its own
 * listener, which answers every request with a fixed code and writes each request line to
 * terminalLog. Tests therefore check both the returned text and what reached the terminal.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using BankPosPay.ViewModel;
using cydaNor.Enum;
using mivaVik.Service.BankPos.Sepehr;
using Xunit;

namespace tests
{
    public class SepehrPaysTests
    {
        private readonly StringWriter terminalLog = new StringWriter();

        private PosTransaction StartTerminal(string code)
        {
            // Port 0 lets the OS pick a free port, read back from LocalEndpoint after Start, so
            // tests never share a port.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // Serve never returns, so it runs on a pool task that outlives the test.
            Task.Run(() => PosTerminal.Program.Serve(listener, code, terminalLog));
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            return new PosTransaction { Protocol = Protocol.Lan, IPAddress = "127.0.0.1", IPPort = port, TerminalID = "12345678", Amount = "15000", MsgTypecount = 1 };
        }

        [Fact]
        public void PurchaseReachesTerminalAndIsApproved()
        {
            PosTransaction transaction = StartTerminal("0");

            Assert.Equal("عملیات با موفقیت انجام شد", new SepehrPays().SendRequset(transaction));
            Assert.StartsWith("Purchase 12345678 15000", terminalLog.ToString());
        }

        [Theory]
        [InlineData(2, "BillPayment")]
        [InlineData(3, "PaymentInquiry")]
        [InlineData(5, "Cancell")]
        [InlineData(4, "Purchase")]
        public void MsgTypecountChoosesTheRequestType(int msgTypecount, string msgType)
        {
            // Code 55 is used for every case, so only the message type varies. Values 2, 3 and 5
            // pick BillPayment, PaymentInquiry and Cancell, and 4 gives Purchase.
            PosTransaction transaction = StartTerminal("55");
            transaction.MsgTypecount = msgTypecount;

            Assert.Equal("رمز نا معتبر", new SepehrPays().SendRequset(transaction));
            Assert.StartsWith(msgType + " ", terminalLog.ToString());
        }

        [Fact]
        public void ShortTerminalIdIsRefusedBeforeSending()
        {
            PosTransaction transaction = StartTerminal("0");
            transaction.TerminalID = "1234";

            Assert.Equal("شماره پایانه نامعتبر است ", new SepehrPays().SendRequset(transaction));
            // An empty log shows that no request line reached the terminal.
            Assert.Equal("", terminalLog.ToString());
        }

        [Fact]
        public void NoTerminalGivesConnectionError()
        {
            // Nothing answers on COM99, so the connection cannot open and the connection-error
            // text is expected.
            PosTransaction transaction = new PosTransaction { Protocol = Protocol.COM, PortNumber = "COM99", TerminalID = "12345678", Amount = "15000" };

            Assert.Equal("خطای اتصال", new SepehrPays().SendRequset(transaction));
        }

        [Fact]
        public void UnlistedCodeGetsTheUndefinedText()
        {
            // Code 13 is expected to get the undefined-code text.
            Assert.Equal("کد پاسخ تعریف نشده است", new SepehrPays().GetPosResponseMessage(13));
        }
    }
}
