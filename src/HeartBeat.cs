/*
 * Drives a PLC heartbeat over OPC UA through PLC62541ConnectionClient. SendPlcStartHeartCheck
 * connects only when strOpcURL is set, then writes the check time, the starting heartbeat value
 * and the start flag to PLC nodes. SendHeartData writes the heartbeat node on each call. strOpcURL
 * is shared static state, so it must be set before the start call for the connect step to run.
 */
using System;
using EMCommunication.ComTaskManager;
using EMLoggerOp;

namespace HeartBeat
{
    public class HeartBeat
    {
        public static string Name = "HeartBeat";

        /// <summary>
        /// OPC连接地址
        /// </summary>
        public static string strOpcURL;

        /// <summary>
        /// 发送PLC开始心跳检测
        /// </summary>
        /// <param name="bStartCheck">是否启动心跳</param>
        /// <param name="nData">初始化数字</param>
        internal static void SendPlcStartHeartCheck(bool bStartCheck, int nData)
        {
            // With a null or empty URL the connect is skipped, but the three writes below still
            // run.
            if (!string.IsNullOrEmpty(strOpcURL))
            {
                PLC62541ConnectionClient.Connect62541OPCUA(strOpcURL, false); //连接62541PLC
            }
            var nHeartCheckTime = 20;
            PLC62541ConnectionClient.WriteAnyPLCValue(nHeartCheckTime, "X_PLC_X2DVersion2_0_RESOURCE0__INSTANCE1_AUXILIARYLISTEN_COMMUNICATIONCHECK_NHEARTCHECKTIME");
            PLC62541ConnectionClient.WriteAnyPLCValue(nData, "X_PLC_X2DVersion2_0_RESOURCE0__INSTANCE1_AUXILIARYLISTEN_COMMUNICATIONCHECK_NHEARTBEAT");
            PLC62541ConnectionClient.WriteAnyPLCValue(bStartCheck, "X_PLC_X2DVersion2_0_RESOURCE0__INSTANCE1_AUXILIARYLISTEN_COMMUNICATIONCHECK_BSTARTHEARTCHECK");
        }

        /// <summary>
        /// 发送心跳数据
        /// </summary>
        /// <returns>心跳数据</returns>
        internal static int SendHeartData()
        {
            string strHeartBeatNode = "X_PLC_X2DVersion2_0_RESOURCE0__INSTANCE1_AUXILIARYLISTEN_COMMUNICATIONCHECK_NHEARTBEAT";
            // Stays -1 when the write throws, so after the exception is logged the caller gets -1
            // as the failure value.
            int nData = -1;
            try
            {
                nData = PLC62541ConnectionClient.WriteHeartBeatPLCValue<ushort>(54321, strHeartBeatNode); //存心跳数据到PLC
            }
            catch (Exception ex)
            {
                EMLogger.LogException("心跳包写入异常：" + strHeartBeatNode + "  ：" + ex.Message, true);
            }

            return nData;
        }
    }
}
