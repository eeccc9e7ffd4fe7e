/*
 * Declares an empty COM dual interface named IVSA, with a fixed GUID, hidden from editor browsing.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Agilent.BasebandStudio.N5120.Remoting.CCW
{
	[Guid("6F0B4E2A-3C1D-4B8E-9A57-2D4C8E61B0F3")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	public interface IVSA
	{
	}
}
