/*
 * Exposes one antenna-carrier's settings to COM and remoting clients by forwarding each property
 * to a wrapped frame-builder carrier object and converting between this layer's enums and the
 * frame builder's. The waveform methods choose a concrete waveform class from the requested type,
 * and report the type back by checking which class is stored. InitializeLifetimeService returns
 * null, so the remoting lease never expires and a client's proxy stays valid while the server
 * holds the object.
 */
namespace Agilent.BasebandStudio.N5120.Remoting {
	using System;
	
	/// <summary>
	/// COM-able class ACData
	/// </summary>
	[System.Runtime.InteropServices.GuidAttribute("5B078E1B-E6CD-4bfc-A9D5-F6EB3933F16C")]
	[System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class ACData : MarshalByRefObject, CCW.IACData {
		
		#region Member Variables
		private N5103.FrameBuilder.ACData _ac;
		#endregion
	
		#region Constructor
		internal ACData(N5103.FrameBuilder.ACData ac)
			{_ac=ac;}
		#endregion
		
		#region Methods
		/// <summary>
		/// An unsupported type throws before the assignment, so the carrier keeps any waveform it
		/// already had.
		/// </summary>
		public void SetInputWaveformFile(string filename, WaveformType t)
			{N5103.FrameBuilder.WaveformData wd = null;
			if(t == WaveformType.Bin)
				wd = new N5103.FrameBuilder.BinWaveform(filename);
			else if(t == WaveformType.Wcdma)
				wd = new N5103.FrameBuilder.WcdmaWaveform(filename);
			else
				throw new ApplicationException("Invalid waveform type:" + t.ToString());
			_ac.WaveformData = wd;}
			
		public string GetInputWaveformFile()
			{if(_ac.WaveformData == null)
				return null;
			return _ac.WaveformData.FileName;}
			
		/// <summary>
		/// GetInputWaveformFile returns null when no waveform is set, but this method throws
		/// instead; any stored waveform that is not a WcdmaWaveform is reported as Bin.
		/// </summary>
		public WaveformType GetInputWaveformType()
			{if(_ac.WaveformData == null)
				throw new ApplicationException("There is no downlink waveform set on this carrier.");
			if(_ac.WaveformData is N5103.FrameBuilder.WcdmaWaveform)
				return WaveformType.Wcdma;
			else
				return WaveformType.Bin;}
		#endregion
		
		#region Properties
		public int CarrierID
			{get{return _ac.CarrierID;}}
		
		public int WordAddress
			{get{return _ac.WAddress;}
			set{_ac.WAddress = value;}}
		
		public int BitAddress
			{get{return _ac.BAddress;}
			set{_ac.BAddress = value;}}
		
		public bool IsEnabled {
			get{return _ac.IsEnabled;}
			set{_ac.IsEnabled = value;}}
		
		public double PowerScaling {
			get{return _ac.PowerScaling;}
			set{_ac.PowerScaling = value;}}
		
		/// <summary>
		/// Any frame-builder option other than LeadingZeros reads back as TrailingZeros, while the
		/// setter accepts only the two named values.
		/// </summary>
		public Alignment Alignment
			{get{
				if(_ac.AlignOption == N5103.FrameBuilder.AlignOption.LeadingZeros)
					return Alignment.LeadingZeros;
				else
					return Alignment.TrailingZeros;}
			set{
				if(value == Alignment.TrailingZeros)
					_ac.AlignOption = N5103.FrameBuilder.AlignOption.TrailingZeros;
				else if(value == Alignment.LeadingZeros)
					_ac.AlignOption = N5103.FrameBuilder.AlignOption.LeadingZeros;
				else
					throw new System.ComponentModel.InvalidEnumArgumentException();
			}
		}
		#endregion
		
		public override object InitializeLifetimeService(){
			return null;
		}
	}
}
