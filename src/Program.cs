/*
 * Starts the log UDP connection to local port 7171 on a background task and takes the OPC URL from
 * the first argument if one is given. It then starts the PLC heartbeat check and writes the
 * heartbeat every 500 ms.
 */
namespace HeartBeat
{
    class Program
    {
        static void Main(string[] args)
        {
            System.Threading.Tasks.Task.Run(() =>
            {
                EMLoggerOp.LogOperationUdpServer.Connect("127.0.0.1", 7171);
                EMLoggerOp.LogOperationUdpServer.StartMonitor();
            });

            if (args.Length > 0)
            {
                HeartBeat.strOpcURL = args[0];
            }

            HeartBeat.SendPlcStartHeartCheck(true, 54321);
            // Never exits. A failed write only returns -1, which is ignored here, so the loop
            // keeps going.
            while (true)
            {
                //写心跳
                HeartBeat.SendHeartData();
                System.Threading.Thread.Sleep(500);
            }
        }
    }
}
