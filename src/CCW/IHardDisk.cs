/*
 * COM interface for the disk-file destination: a client names the file and sets the number of
 * samples for it.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Agilent.BasebandStudio.N5120.Remoting.CCW
{
	[Guid("EF0D6237-F38D-4826-8870-B9153B15B231")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IHardDisk
	{
		[DispId(1361051648)]
		string DiskFile
		{
			get;
			set;
		}
		[DispId(1361051649)]
		int NumberOfSamples
		{
			get;
			set;
		}
	}
}
