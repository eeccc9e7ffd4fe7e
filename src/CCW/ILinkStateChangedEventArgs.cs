/*
 * COM view of the arguments passed with a link state change: the setup state before and after the
 * transition, as two LinkSetupState values.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;


namespace Agilent.BasebandStudio.N5120.Remoting.CCW
{
	[Guid("34BF61A9-64B4-4ad6-B2BE-AF8B5309A104")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	public interface ILinkStateChangedEventArgs
	{
		[DispId(1361051648)]
		LinkSetupState GetPrevState();
		[DispId(1361051649)]
		LinkSetupState GetCurState();
	}
}
