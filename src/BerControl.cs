/*
 * Exposes the bit error rate measurement controller to COM and remoting clients. Properties
 * forward to the wrapped controller and map each enum case by case between this layer and the BER
 * layer, and Start/StopMeasurement pass straight through. One BerResult is created at construction
 * over the same controller, so values read through it come from the controller at the time of each
 * call. The null lifetime lease keeps the object reachable by remote clients for as long as the
 * server holds it.
 */
namespace Agilent.BasebandStudio.N5120.Remoting {
	using System;
	
	/// <summary>
	/// COM-able class BerControl
	/// </summary>
	[System.Runtime.InteropServices.GuidAttribute("C3315BCF-FE6C-47c6-82C3-67944F571462")]
	[System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class BerControl : MarshalByRefObject, CCW.IBerControl, Remoting.Destination {
		#region Member Variables
		private N5103.BER.BerController _c;
		private BerResult _berResult;
		#endregion
		
		#region Constructor
		internal BerControl(N5103.BER.BerController c)
			{_c = c;
			// GetBerResult hands back this single instance on every call, so all callers share one
			// result object.
			_berResult = new BerResult(c);}
		#endregion
		
		#region Properties
		public int ScramblingCode
			{get{return _c.ScramblingCode;}
			set{_c.ScramblingCode = value;}}
		
		public int DpcchSlotFormat
			{get{return _c.DPCCHSlotFormat;}}//can't set - default only
		
		public int DpdchSlotFormat
			{get{return _c.DPDCHSlotFormat;}}//can't set - default only
		
		/// <summary>
		/// In the getter, a controller value that matches neither case reads back as RMC_12_2,
		/// which is the initial value of rc.
		/// </summary>
		public DpdchDataType DpdchDataType
			{get{DpdchDataType rc = DpdchDataType.RMC_12_2;
			switch(_c.DPDCHDataType)
				{case N5103.BER.DPDCHDataType.RMC_12_2:
					rc = DpdchDataType.RMC_12_2;
					break;
				case N5103.BER.DPDCHDataType.PN9:
					rc = DpdchDataType.PN9;
					break;}
			return rc;}
			set{
				switch(value){
					case DpdchDataType.RMC_12_2:
						_c.DPDCHDataType = N5103.BER.DPDCHDataType.RMC_12_2;
						break;
					case DpdchDataType.PN9:
						_c.DPDCHDataType = N5103.BER.DPDCHDataType.PN9;
						break;
				}
			}
		}
		 /// <summary>
		 /// The getter falls back to Ber for an unmatched controller value. The setter throws
		 /// InvalidEnumArgumentException for anything but Ber or Bler, for example a COM client
		 /// passing an integer outside the enum.
		 /// </summary>
		 public BerMeasurement MeasurementType
			{get{BerMeasurement t = BerMeasurement.Ber;
			switch(_c.MeasurementType)
				{
				case N5103.BER.MeasurementType.Ber:
					t = BerMeasurement.Ber;
					break;
				case N5103.BER.MeasurementType.Bler:
					t = BerMeasurement.Bler;
					break;}
			return t;}
			set{
				switch(value)
					{
				case BerMeasurement.Ber:
					_c.MeasurementType = N5103.BER.MeasurementType.Ber;
					break;
				case BerMeasurement.Bler:
					_c.MeasurementType = N5103.BER.MeasurementType.Bler;
					break;
				default:
					throw new System.ComponentModel.InvalidEnumArgumentException();
					}
			}}
		
		public int NumberOfBitsOrBlocks
			{get{return _c.NumberOfBitsOrBlocks;}
			set{_c.NumberOfBitsOrBlocks = value;}}
		
		/// <summary>
		/// The getter's fallback is Dch1, not Dpdch. The setter rejects any value outside the three
		/// channels.
		/// </summary>
		public Channel TargetChannel
			{get{Channel rc = Channel.Dch1;
			switch(_c.TargetChannel)
				{
				case N5103.BER.TargetChannel.DPDCH:
					rc = Channel.Dpdch;
					break;
				case N5103.BER.TargetChannel.DCH1:
					rc = Channel.Dch1;
					break;
				case N5103.BER.TargetChannel.DCH2:
					rc = Channel.Dch2;
					break;
				}
			return rc;}
			set{
				switch(value)
					{
				case Channel.Dpdch:
					_c.TargetChannel = N5103.BER.TargetChannel.DPDCH;
					break;
				case Channel.Dch1:
					_c.TargetChannel = N5103.BER.TargetChannel.DCH1;
					break;
				case Channel.Dch2:
					_c.TargetChannel = N5103.BER.TargetChannel.DCH2;
					break;
				default:
					throw new System.ComponentModel.InvalidEnumArgumentException();
				}
			}}
       
		public double PassFailLimit
			{get{return _c.PassFailLimit;}
			set{_c.PassFailLimit = value;}}
				
		public void StartMeasurement()
			{_c.StartBerMeasurement();}
		
		public void StopMeasurement()
			{_c.StopBerMeasurement();}
		
		public BerResult GetBerResult()
			{return _berResult;}
		#endregion
		
		#region Added v1.3.2.0		
		/// <summary>
		/// This follows the same mapping pattern: an unmatched controller mode reads as Auto, and
		/// an unknown client value throws.
		/// </summary>
		public FrameSynchronizationMode FrameSynchronizationMode{
			get{FrameSynchronizationMode rc = FrameSynchronizationMode.Auto;
			switch(_c.FrameSynchronizationMode){
				case N5103.BER.FrameSynchronizationMode.Auto:
					rc = FrameSynchronizationMode.Auto;
					break;
				case N5103.BER.FrameSynchronizationMode.Calibration:
					rc = FrameSynchronizationMode.Calibration;
					break;
				case N5103.BER.FrameSynchronizationMode.Manual:
					rc = FrameSynchronizationMode.Manual;
					break;}
					return rc;}
			set{
				switch(value){
					case FrameSynchronizationMode.Auto:
						_c.FrameSynchronizationMode = N5103.BER.FrameSynchronizationMode.Auto;
						break;
					case FrameSynchronizationMode.Calibration:
						_c.FrameSynchronizationMode = N5103.BER.FrameSynchronizationMode.Calibration;
						break;
					case FrameSynchronizationMode.Manual:
						_c.FrameSynchronizationMode = N5103.BER.FrameSynchronizationMode.Manual;
						break;
					default:
						throw new System.ComponentModel.InvalidEnumArgumentException();
				}
			}				
		}
		
		public int FrameTriggerDelay{
			get{return _c.FrameTriggerDelay;}
			set{_c.FrameTriggerDelay = value;}
		}
		#endregion
		
		#region Inheritance
		public override object InitializeLifetimeService(){
			return null;
		}
		#endregion		
	}
}
