/*
 * Read-only COM view of one error rate measurement outcome: the total and errored counts, the
 * resulting ratio, a pass flag and a separate pilot error rate.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;


namespace Agilent.BasebandStudio.N5120.Remoting.CCW
{
	[Guid("8D60A3A8-E037-410d-AA23-C00D043713EC")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IBerResult
	{
		[DispId(1361051648)]
		int GetTotalBitsOrBlocks();
		[DispId(1361051649)]
		int GetErrorBitsOrBlocks();
		[DispId(1361051650)]
		double GetBerOrBlerResult();
		[DispId(1361051651)]
		bool HasPassed();
		[DispId(1361051652)]
		double GetPilotBerResult();	
	}
}
