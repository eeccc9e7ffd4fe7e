/*
 * COM-visible dual interface for bit or block error rate testing. A client sets the scrambling
 * code, data type, measurement type, count, target channel, pass/fail limit and frame sync
 * settings, calls StartMeasurement and StopMeasurement, and reads the outcome from GetBerResult.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Agilent.BasebandStudio.N5120.Remoting.CCW
{
	[Guid("4E4E655C-0013-40fe-B07E-6E5938969F4D")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	public interface IBerControl
	{
		[DispId(1361051648)]
		int ScramblingCode {get;set;}
		/// <summary>
		/// Both slot formats are read-only here, so COM clients can read them but cannot set them.
		/// </summary>
		[DispId(1361051649)]
		int DpcchSlotFormat {get;}
		[DispId(1361051650)]
		int DpdchSlotFormat {get;}
		[DispId(1361051651)]
		DpdchDataType DpdchDataType {get;set;}
		[DispId(1361051652)]
		BerMeasurement MeasurementType{get;set;}
		[DispId(1361051653)]
		int NumberOfBitsOrBlocks{get;set;}
		[DispId(1361051654)]
		Channel TargetChannel{get; set;}
		[DispId(1361051655)]
		double PassFailLimit {get;set;}
		[DispId(1361051656)]
		void StartMeasurement();
		[DispId(1361051657)]
		void StopMeasurement();
		[DispId(1361051658)]
		BerResult GetBerResult();
		[DispId(1361051659)]
		FrameSynchronizationMode FrameSynchronizationMode {get;set;}
		[DispId(1361051660)]
		int FrameTriggerDelay {get;set;}	
	}
}
