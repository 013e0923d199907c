// Stand-in for the card terminal maker's SDK (namespace VPCPOS), which no registry serves: only the
// members SepehrPays calls. It carries each request to the terminal over TCP or a serial port.
using System.IO;
using System.IO.Ports;
using System.Net.Sockets;

namespace VPCPOS
{
    public class clsCommunication
    {
        // SendRequset never hands its clsCommunication on, so the settings are shared with the next clsMessage.
        internal static int connType;
        internal static string portNumber;
        internal static string ipAddress;
        internal static int ipPort;

        public int ConnType { get { return connType; } set { connType = value; } }
        public string PortNumber { get { return portNumber; } set { portNumber = value; } }
        public string IPAddress { get { return ipAddress; } set { ipAddress = value; } }
        public int IPPort { get { return ipPort; } set { ipPort = value; } }
    }

    public class clsrequests
    {
        public clsMessage.MsgType msgTyp;
        public int bankId;
        public bool POSSerialEnable;
        public string POSSerialData;
        public string terminalID;
        public string amount;
        public string printStr;
        public string billID;
        public string paymentID;
        public string spServiceID;
        public bool MultiAccEnable;
        public string MultiAccData;
        public bool MultiAccTableVer;
        public string MultiAccTableVerData;
    }

    public class clsMessage
    {
        public enum MsgType
        {
            Purchase,
            BillPayment,
            PaymentInquiry,
            Cancell
        }

        public int CancelTimeout { get; set; }
        public clsrequests crequest { get; set; }
        public int IsRecievingData { get; set; }
        public int RetResponse { get; set; }

        /// <summary>
        /// Returns 0 once the terminal's code is in RetResponse, 1 when no connection is made, 3 when the
        /// request can't be written and 11 when no answer comes within CancelTimeout seconds.
        /// </summary>
        public int SendMessage(int messageCount)
        {
            Stream stream;
            try
            {
                if (clsCommunication.connType == 1)
                {
                    stream = new TcpClient(clsCommunication.ipAddress, clsCommunication.ipPort).GetStream();
                }
                else
                {
                    SerialPort port = new SerialPort(clsCommunication.portNumber);
                    port.Open();
                    stream = port.BaseStream;
                }
            }
            catch
            {
                return 1;
            }
            using (stream)
            {
                stream.ReadTimeout = CancelTimeout * 1000;
                try
                {
                    StreamWriter writer = new StreamWriter(stream);
                    writer.WriteLine(string.Join(" ", crequest.msgTyp, crequest.terminalID, crequest.amount, crequest.printStr));
                    writer.Flush();
                }
                catch
                {
                    return 3;
                }
                try
                {
                    RetResponse = int.Parse(new StreamReader(stream).ReadLine());
                }
                catch
                {
                    return 11;
                }
            }
            return 0;
        }
    }
}
