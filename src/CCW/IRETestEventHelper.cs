/*
 * Declares an empty COM dual interface, hidden from editor browsing, which RETestEventHelper
 * implements for COM clients.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Agilent.BasebandStudio.N5120.Remoting.CCW
{
	[Guid("A7D2C95E-1B64-4F0A-8E3B-5C9F2D71E486")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	public interface IRETestEventHelper
	{
	}
}
