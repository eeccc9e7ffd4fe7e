/*
 * Read-only COM view of a reported message: its text, its timestamp as System.DateTime, and its
 * MessageType of Error, Warning or Info.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;


namespace Agilent.BasebandStudio.N5120.Remoting.CCW
{
	[Guid("4C6B5373-512E-4b29-B766-B2D676934624")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	public interface IMessageReportedEventArgs
	{
		[DispId(1361051648)]
		string Message{get;}
		[DispId(1361051649)]
		System.DateTime TimeStamp{get;}
		[DispId(1361051650)]
		MessageType MessageType{get;}
	}
}
