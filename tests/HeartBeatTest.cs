/*
 * Runs the heartbeat sender end to end, with a UDP socket standing in for the log server and a
 * node PLC server process. It first checks that a beat with no PLC returns -1 and sends a log
 * line, then that beats reach a started server.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using EMLoggerOp;
using Xunit;

namespace HeartBeat
{
    public class HeartBeatTest
    {
        [Fact]
        public void FailedBeatIsLoggedThenBeatsReachPlc()
        {
            using var udpLog = new UdpClient(7171);
            // Limits the wait so that a missing log line makes Receive throw instead of hanging
            // the test.
            udpLog.Client.ReceiveTimeout = 5000;
            System.Threading.Tasks.Task.Run(() =>
            {
                LogOperationUdpServer.Connect("127.0.0.1", 7171);
                LogOperationUdpServer.StartMonitor();
            });
            Assert.Equal(-1, HeartBeat.SendHeartData());
            IPEndPoint ipFrom = null;
            Assert.Contains("心跳包写入异常", Encoding.UTF8.GetString(udpLog.Receive(ref ipFrom)));
            var pPlc = Process.Start(new ProcessStartInfo("node", "../../../../stubs/opcua.js server 4841") { RedirectStandardOutput = true });
            // Waits for the server's first output line so that nothing connects before it listens.
            Assert.Equal("listening", pPlc.StandardOutput.ReadLine());
            HeartBeat.strOpcURL = "opc.tcp://localhost:4841";
            HeartBeat.SendPlcStartHeartCheck(true, 54321);
            Assert.Equal(54321, HeartBeat.SendHeartData());
            pPlc.Kill();
            // After Kill, ReadToEnd returns every write the server echoed, in order, and the test
            // expects the start-check call's three writes followed by the final beat.
            Assert.Equal("NHEARTCHECKTIME=20\nNHEARTBEAT=54321\nBSTARTHEARTCHECK=true\nNHEARTBEAT=54321\n", pPlc.StandardOutput.ReadToEnd());
        }
    }
}
