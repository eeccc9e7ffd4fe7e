/*
 * COM interface for downlink settings. Per-carrier data is reached through GetACData by carrier
 * id, while frame packing, sample width and normalization apply to the whole link.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Agilent.BasebandStudio.N5120.Remoting.CCW
{
    [Guid("495533AE-47E2-4f70-9393-A2C815A65384")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public interface IDownlink
    {
        [DispId(1361051648)]
        ACData GetACData(int acId);
        [DispId(1361051649)]
        FramePacking FramePackingType { get; set; }
        [DispId(1361051650)]
        int SampleWidth { get; set; }
        [DispId(1361051651)]
        bool ApplyNormalization { get; set; }
        /// <summary>
        /// Both carrier counts are read-only here; each carrier is switched through the settable
        /// IsEnabled of IACData.
        /// </summary>
        [DispId(1361051652)]
        int NumCarriersAllowed { get; }
        [DispId(1361051653)]
        int NumCarriersEnabled { get; }
    }
}
