using System;
using System.Runtime.InteropServices;
using System.ComponentModel;



namespace Agilent.BasebandStudio.N5120.Remoting.CCW
{	
	/// <summary>
	/// ACData holds information such as filename, word offset and bit offset for one particular carrier.
	/// </summary>
	[Guid("23A7CB23-9AB6-464b-BF06-CC7C622BB080")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[EditorBrowsable(EditorBrowsableState.Never)] // should be hidden from UI
	public interface IACData
	{
		/// <summary>
		/// Late-bound COM clients call members by these DispIds, so the numbers must stay fixed and
		/// must not be reused within this interface.
		/// </summary>
		[DispId(1361051648)]
		void SetInputWaveformFile(string filename, WaveformType t);
		[DispId(1361051649)]
		string GetInputWaveformFile();
		[DispId(1361051650)]
		WaveformType GetInputWaveformType();
	
		/// <summary>
		/// The carrier ID is read-only and is fixed by the position of the carrier in the owning
		/// Downlink.
		/// </summary>
		[DispId(1361051651)]
		int CarrierID
		{
			get;
		}

		//in Word
		[DispId(1361051652)]
		int WordAddress
		{
			get;
			set;
		}

		//in bit
		[DispId(1361051653)]
		int BitAddress
		{
			get;
			set;
		}

		[DispId(1361051654)]
		bool IsEnabled
		{
			get;
			set;
		}

		[DispId(1361051655)]
		double PowerScaling
		{
			get;
			set;
		}

		[DispId(1361051656)]
		Alignment Alignment
		{
			get;
			set;
		}
	}
}
