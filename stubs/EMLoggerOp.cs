// Stand-in for the EMLoggerOp library: logs to the console and a UDP log server
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace EMLoggerOp
{
    public static class EMLogger
    {
        internal static BlockingCollection<string> qLines = new();

        public static void LogException(string strMessage, bool bSend)
        {
            string strLine = $"{DateTime.Now:HH:mm:ss.fff} {strMessage}";
            Console.WriteLine(strLine);
            if (bSend)
            {
                qLines.Add(strLine);
            }
        }
    }

    public static class LogOperationUdpServer
    {
        static IPEndPoint ipServer;

        public static void Connect(string strIP, int nPort)
        {
            ipServer = new IPEndPoint(IPAddress.Parse(strIP), nPort);
        }

        public static void StartMonitor()
        {
            var udp = new UdpClient();
            foreach (string strLine in EMLogger.qLines.GetConsumingEnumerable())
            {
                udp.Send(Encoding.UTF8.GetBytes(strLine), ipServer);
            }
        }
    }
}
