// Stand-in for the card terminal (a device): listens on 127.0.0.1 at the port given first and answers
// each request line with the response code given second (0, approved, when none is given).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace PosTerminal
{
    public class Program
    {
        public static void Main(string[] args)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Serve(listener, args.Length > 1 ? args[1] : "0", Console.Out);
        }

        public static void Serve(TcpListener listener, string code, TextWriter log)
        {
            while (true)
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    log.WriteLine(new StreamReader(client.GetStream()).ReadLine());
                    log.Flush();
                    StreamWriter writer = new StreamWriter(client.GetStream());
                    writer.WriteLine(code);
                    writer.Flush();
                }
            }
        }
    }
}
