/*
 * Client-side COM entry point. GetApplicationInterface returns an RETest for a host name and port
 * number, GetApplicationEventHelper returns the event helper, and UnregisterChannel unregisters
 * the channel.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Agilent.BasebandStudio.N5120.Remoting.CCW
{
    [Guid("9AFE88D4-E9CE-41b5-93CE-C252E03D70F3")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public interface IRETestClientLib
    {
        [DispId(1361051648)]
        RETest GetApplicationInterface(string hostName, int portNumber);
        [DispId(1361051649)]
        RETestEventHelper GetApplicationEventHelper();
        [DispId(1361051650)]
        void UnregisterChannel();
    }
}
