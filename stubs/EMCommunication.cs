// Stand-in for the EMCommunication library: PLC writes through opcua.js
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using EMLoggerOp;

namespace EMCommunication.ComTaskManager
{
    public static class PLC62541ConnectionClient
    {
        static Process pClient;

        public static void Connect62541OPCUA(string strURL, bool bSecure)
        {
            pClient = Process.Start(new ProcessStartInfo("node", $"\"{ScriptPath()}\" client {strURL}") { RedirectStandardInput = true, RedirectStandardOutput = true });
        }

        public static int WriteHeartBeatPLCValue<T>(T value, string strName)
        {
            pClient?.StandardInput.WriteLine(strName + " " + value);
            string strAnswer = pClient?.StandardOutput.ReadLine() ?? "not connected";
            if (strAnswer != "Good")
            {
                throw new Exception(strAnswer);
            }
            return Convert.ToInt32(value);
        }

        public static void WriteAnyPLCValue<T>(T value, string strName)
        {
            try
            {
                WriteHeartBeatPLCValue(value, strName);
            }
            catch (Exception ex)
            {
                EMLogger.LogException("PLC写入异常：" + strName + "  ：" + ex.Message, true);
            }
        }

        static string ScriptPath([CallerFilePath] string strFile = "")
        {
            return strFile.Replace("EMCommunication.cs", "opcua.js");
        }
    }
}
