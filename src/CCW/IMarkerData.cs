/*
 * COM interface for one marker output. Output mode, the driving event, a timing offset and
 * polarity are settable, while the uncertainty and the maximum offset are read through methods.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Agilent.BasebandStudio.N5120.Remoting.CCW
{
	[Guid("D2D0BAA9-A570-40a9-B95F-877BB6F04828")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	public interface IMarkerData
	{
		[DispId(1361051648)]
		bool OutputMode{get;set;}
		[DispId(1361051649)]
		MarkerEvent MarkerEvent {get;set;}
		[DispId(1361051650)]
		int TimingOffset{get;set;}
		[DispId(1361051651)]
		Polarity Polarity {get;set;}
		[DispId(1361051652)]
		int GetUncertainty();
		[DispId(1361051653)]
		int GetMaximumOffset();
	}
}
