/*
 * COM interface for one serdes channel: it switches the channel on or off and sets internal
 * loopback, where Loopback Off is 0 and On is 1.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Agilent.BasebandStudio.N5120.Remoting.CCW
{
    [Guid("ECC4AC2E-EBCC-4df5-BF43-F88AE08F4F9B")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public interface ISerdes
    {
        [DispId(1361051648)]
        Loopback InternalLoopback { get; set; }
        [DispId(1361051649)]
        bool Enabled { get; set; }
    }
}
