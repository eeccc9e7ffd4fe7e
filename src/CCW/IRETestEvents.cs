/*
 * Outgoing event interface seen by COM clients, with one method per event, each taking an object
 * sender. It is IDispatch-only rather than dual, so sinks receive these calls by DispId through
 * IDispatch::Invoke.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Agilent.BasebandStudio.N5120.Remoting.CCW
{
	[Guid("84A445F6-5310-48a0-AA64-3918277B8A1E")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	public interface IRETestEvents
	{
		[DispId(1361051648)]
		void MessageReported(Object sender, MessageReportedEventArgs e);
		[DispId(1361051649)]
		void TMCompleted( Object sender, TMCompletedEventArgs e );
		/// <summary>
		/// ULCompleted, DLCompleted and the three C and M events carry plain EventArgs; only the
		/// message, timing and link state events carry typed data.
		/// </summary>
		[DispId(1361051650)]
		void ULCompleted( Object sender, EventArgs e );
		[DispId(1361051651)]
		void CMSendCompleted( Object sender, EventArgs e );
		[DispId(1361051652)]
		void CMReceiveCompleted( Object sender, EventArgs e );
		[DispId(1361051653)]
		void CMReceiveIncompleteTimedOut( Object sender, EventArgs e );
		[DispId(1361051654)]
		void LinkStateChanged( Object sender, LinkStateChangedEventArgs e );
		[DispId(1361051655)]
		void DLCompleted( Object sender, EventArgs e );
	}
}
