/*
 * Top-level COM interface of the application. A client connects the link, detects and selects
 * hardware, opens or saves setups and settings, starts and stops, toggles the uplink, downlink and
 * timing measurement operating states, and runs basic or diagnostic tests. Areas such as downlink,
 * uplink, C and M, timing measurement, link control and markers are reached as objects returned by
 * its Get methods.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Agilent.BasebandStudio.N5120.Remoting.CCW
{
    [Guid("5DDAD299-295F-405d-9103-8B5276DF690B")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public interface IRETest
    {
        [DispId(1361051648)]
        void ConnectLink();
        [DispId(1361051649)]
        void DisconnectLink();
        [DispId(1361051650)]
        MarkerData GetMarker(MarkerID id);
        [DispId(1361051651)]
        void Start();
        [DispId(1361051652)]
        void Stop();
        [DispId(1361051653)]
        string[] AutoDetectN5101A();
        [DispId(1361051654)]
        void SetHardwareSystem(string id);
        /// <summary>
        /// Quick setups and settings files are handled by separate open and save pairs, each taking
        /// a file name.
        /// </summary>
        [DispId(1361051655)]
        void OpenQuickSetup(string filename);
        [DispId(1361051656)]
        void SaveQuickSetup(string filename);
        [DispId(1361051657)]
        void OpenSettingsFile(string filename);
        [DispId(1361051658)]
        void SaveSettingsFile(string filename);
        [DispId(1361051659)]
        void Reset();
        [DispId(1361051660)]
        CAndMControl GetCAndMControl();
        [DispId(1361051661)]
        Downlink GetDownlink();
        [DispId(1361051662)]
        Uplink GetUplink();
        [DispId(1361051663)]
        TimingMeasurement GetTimingMeasurement();
        [DispId(1361051664)]
        LinkControl GetLinkControl();
        [DispId(1361051665)]
        string[] GetApplicationLicensesFound();
        [DispId(1361051666)]
        bool UplinkOpState{get;set;}
        [DispId(1361051667)]
        bool DownlinkOpState{get;set;}
        [DispId(1361051668)]
        bool TimingMeasurementOpState{get;set;}
		[DispId(1361051669)]
		bool RunBasicTest();
		[DispId(1361051670)]
		int RunDiagnosticTest();
    }
}
