/*
 * COM interface for control and management traffic. A file or an HDLC command is sent starting at
 * a given HFN, replies are captured to a file either at once or after a send, and the bit rate,
 * capture trigger pattern and timeout are set as properties.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Agilent.BasebandStudio.N5120.Remoting.CCW
{
    [Guid("15876377-FC28-417a-BAAE-A05F31A54B5E")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public interface ICAndMControl
    {
        [DispId(1361051648)]
        void CAndMSendFile(string filename, int startingHFN);
        [DispId(1361051649)]
        void CAndMSendHdlcCommand(string commandHDLC, string vendorData, int startingHFN);
        [DispId(1361051650)]
        string CAndMProtocolVersion { get; }
        /// <summary>
        /// DispId 1361051651 is not used in this interface; late-bound clients call members by
        /// these ids, so the existing ids must stay fixed.
        /// </summary>
        [DispId(1361051652)]
        CAndMBitRateAdjustment CAndMBitRateAdjustment { get; set; }
        [DispId(1361051653)]
        double CAndMBitRate { get; set; }
        [DispId(1361051654)]
        double CAndMBitRateAchieved { get; }
        /// <summary>
        /// numberUmtsFrames is a short, so the largest frame count a client can pass is 32767.
        /// </summary>
        [DispId(1361051655)]
        void CAndMReceiveImmediate(string outputFilename, short numberUmtsFrames, CmUplinkTriggerModeOption receiveTrigger);
        [DispId(1361051656)]
        void CAndMReceiveAfterSend(string outputFilename, short numberUmtsFrames, CmUplinkTriggerModeOption receiveTrigger);
        [DispId(1361051657)]
        string CAndMCaptureTriggerPattern { get; set; }
        [DispId(1361051658)]
        int CAndMCaptureTimeout { get; set; }
    }
}
