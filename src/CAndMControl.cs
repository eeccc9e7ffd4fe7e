/*
 * Lets COM and remoting clients send and capture control-and-management traffic through a wrapped
 * controller. The send methods store their arguments on the controller, call its send routine, and
 * rethrow its send and format exceptions as ApplicationException carrying only the message. The
 * receive methods validate and store capture settings, and CAndMReceiveImmediate also starts or
 * queues the capture. Three controller events are relayed to hidden public events, whose
 * dispatchers drop any subscriber that throws.
 */
namespace Agilent.BasebandStudio.N5120.Remoting {
	using System;
	
	/// <summary>
	/// COM-able class CAndMControl
	/// </summary>
	[System.Runtime.InteropServices.GuidAttribute("303FFDDF-6825-4b07-92DF-995BC8F5C708")]
	[System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class CAndMControl : MarshalByRefObject, CCW.ICAndMControl {
		#region Member Variables
		private N5103.CAndM.CAndMController _c;
		#endregion

		#region Constructor
		internal CAndMControl(N5103.CAndM.CAndMController c)
			{_c = c;
			// These subscriptions are made once per wrapper, so each controller event fires the
			// matching relay method below.
			_c.OnCAndMSendCompleted += new N5103.CAndM.CAndMSendCompletedHandler(OnCMSendComplete);
			_c.OnCAndMReceiveCompleted += new N5103.CAndM.CAndMReceiveCompletedHandler(OnCMReceiveComplete);
			_c.CAndMReceiveIncompleteTimedOut += new N5103.CAndM.CAndMReceiveIncompleteTimedOutEventHandler(OnCMReceiveIncompleteTimedOut);}
		#endregion
		#region Extend CC/Events
		/// <summary>
		/// EditorBrowsableState.Never hides this event from editor completion, but it stays public
		/// so clients can still subscribe.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public event CMSendCompletedEventHandler HiddenCMSendCompleted; 
		
		/// <summary>
		/// The event is first copied to a local, so the null check and the invocation list use the
		/// same delegate. Each handler is then invoked on its own through reflection. If a handler
		/// throws, it is logged and unsubscribed and the loop moves on, so one failing subscriber
		/// neither blocks the others nor is called again.
		/// </summary>
		private void OnCMSendComplete(object sender, EventArgs e){
			CMSendCompletedEventHandler subscribers = HiddenCMSendCompleted;
			if(subscribers == null)
				return;
			Delegate[] handlers = subscribers.GetInvocationList();
			foreach(Delegate method in handlers){
				try{
					method.Method.Invoke(method.Target, new object[]{sender, e});}
				catch(Exception){
					Console.WriteLine("Remove delegate:" + method);
					HiddenCMSendCompleted -= (CMSendCompletedEventHandler)method;}
			}
		}
		
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public event CMReceiveCompletedEventHandler HiddenCMReceiveCompleted; 
		
		/// <summary>
		/// Uses the same per-handler dispatch and removal rule as OnCMSendComplete, here for
		/// receive completion.
		/// </summary>
		private void OnCMReceiveComplete(object sender, EventArgs e){
			CMReceiveCompletedEventHandler subscribers = HiddenCMReceiveCompleted;
			if(subscribers == null)
				return;
			Delegate[] handlers = subscribers.GetInvocationList();
			foreach(Delegate method in handlers){
				try{
					method.Method.Invoke(method.Target, new object[]{sender, e});}
				catch(Exception){
					Console.WriteLine("Remove delegate:" + method);
					HiddenCMReceiveCompleted -= (CMReceiveCompletedEventHandler)method;}
			}
		}
		
				
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public event CMReceiveIncompleteTimedOutEventHandler HiddenCMReceiveIncompleteTimedOut; 
		
		/// <summary>
		/// Uses the same dispatch rule again, here for a receive that timed out incomplete.
		/// </summary>
		private void OnCMReceiveIncompleteTimedOut(object sender, EventArgs e){
			CMReceiveIncompleteTimedOutEventHandler subscribers = HiddenCMReceiveIncompleteTimedOut;
			if(subscribers == null)
				return;
			Delegate[] handlers = subscribers.GetInvocationList();
			foreach(Delegate method in handlers){
				try{
					method.Method.Invoke(method.Target, new object[]{sender, e});}
				catch(Exception){
					Console.WriteLine("Remove delegate:" + method);
					HiddenCMReceiveIncompleteTimedOut -= (CMReceiveIncompleteTimedOutEventHandler)method;}
			}
		}
		#endregion
		#region Methods
		/// <summary>
		/// The arguments are stored on the controller before the send and stay stored even if it
		/// throws. Only the two listed exception types are converted to ApplicationException; any
		/// other exception propagates unchanged.
		/// </summary>
		public void CAndMSendFile(string filename, int startingHFN)
			{_c.StartingHfn = startingHFN;
			_c.CAndMFile = filename;
			try{
				_c.SendCAndMFile();
			}
			catch(N5103.CommonUtilities.CAndMSendException csEx){
				throw new ApplicationException(csEx.Message);
			}
			catch(N5103.CommonUtilities.BadCAndMFileFormatException bEx){
				throw new ApplicationException(bEx.Message);
			}
		}
		
		public void CAndMSendHdlcCommand(string commandHDLC, string vendorData, int startingHFN)
			{_c.HdlcCommand = commandHDLC;
			_c.VendorSpecificData = vendorData;
			_c.StartingHfn = startingHFN;
			try{
				_c.SendHdlcCommand();
			}
			catch(N5103.CommonUtilities.CAndMSendException csEx){
				throw new ApplicationException(csEx.Message);
			}
			catch(N5103.CommonUtilities.BadHdlcCommandException bEx){
				throw new ApplicationException(bEx.Message);
			}
		}
		#endregion
		#region Properties
		public string CAndMProtocolVersion{
			get{return _c.ProtocolVersion;}
		}
		
		public CAndMBitRateAdjustment CAndMBitRateAdjustment{
			get{if(_c.BitRateAdjustment == N5103.CAndM.BitRateAdjustment.Auto)
				return CAndMBitRateAdjustment.Auto;
				else
					return CAndMBitRateAdjustment.Manual;}
			set{if(value == CAndMBitRateAdjustment.Auto)
				_c.BitRateAdjustment = N5103.CAndM.BitRateAdjustment.Auto;
				else if (CAndMBitRateAdjustment.Manual == value)
					_c.BitRateAdjustment = N5103.CAndM.BitRateAdjustment.Manual;
				else
					throw new System.ComponentModel.InvalidEnumArgumentException();
			}
		}
		
		public double CAndMBitRate{
			get{return _c.BitRate;}
			set{_c.BitRate = value;}
		}
		
		public double CAndMBitRateAchieved{
			get{return _c.HdlcBitRateAchieved;}
		}
		
		/// <summary>
		/// The output filename is stored before the range check, so a rejected call still changes
		/// it. Frame counts outside 2 to 8, such as 1 or 9, throw, and this check also keeps the
		/// ushort cast lossless.
		/// </summary>
		public void CAndMReceiveImmediate(string outputFilename, short numberUmtsFrames, CmUplinkTriggerModeOption receiveTrigger){
			_c.CaptureFilename = outputFilename;
			if(numberUmtsFrames < 2 || numberUmtsFrames > 8)
				throw new ArgumentOutOfRangeException("The number of UMTS frames must be in the range of [2,8]");
			_c.CaptureNumberUmtsFrames = (ushort)numberUmtsFrames;
			if(receiveTrigger == CmUplinkTriggerModeOption.PatternSearch)
				_c.CaptureTriggerMode = N5103.CAndM.CmUplinkTriggerModeOption.EventTriggerMode;
			else
				_c.CaptureTriggerMode = N5103.CAndM.CmUplinkTriggerModeOption.ImmediateTriggerMode;
			// CaptureTxResponse is the only setting these two receive methods store differently.
			// If the controller is already processing, a buffer is allocated instead of starting a
			// new receive.
			_c.CaptureTxResponse = false;
			if(_c.IsProcessing){
				_c.AllocateBufferIn();}
			else
				_c.ReceiveCAndM();}
		
		/// <summary>
		/// Stores the same capture settings with CaptureTxResponse set to true and, unlike
		/// CAndMReceiveImmediate, calls no receive or allocate method.
		/// </summary>
		public void CAndMReceiveAfterSend(string outputFilename, short numberUmtsFrames, CmUplinkTriggerModeOption receiveTrigger){
			_c.CaptureFilename = outputFilename;
			if(numberUmtsFrames < 2 || numberUmtsFrames > 8)
				throw new ArgumentOutOfRangeException("The number of UMTS frames must be in the range of [2,8]");
			_c.CaptureNumberUmtsFrames = (ushort)numberUmtsFrames;
			if(receiveTrigger == CmUplinkTriggerModeOption.PatternSearch)
				_c.CaptureTriggerMode = N5103.CAndM.CmUplinkTriggerModeOption.EventTriggerMode;
			else
				_c.CaptureTriggerMode = N5103.CAndM.CmUplinkTriggerModeOption.ImmediateTriggerMode;
			_c.CaptureTxResponse = true;
		}
		
		public string CAndMCaptureTriggerPattern{
			get{return _c.CaptureTriggerPattern;}
			// Validation strips the first "0x" and checks that the rest parses as a hex 16-bit
			// value. For example, 0x1A2B parses as 6699, while 12345 overflows and is rejected.
			// The stored value is the string as passed, prefix included, and a rejected value
			// leaves the old pattern in place and names it in the error.
			set
			{
				int hex = value.IndexOf("0x");
				string input = value;
				if (hex>-1)
				{
					input = input.Remove(value.IndexOf("0x"),2);
				}
				try
				{
					Convert.ToUInt16(input, 16);
				}
				catch(Exception)
				{
					string msg = string.Format("Invalid trigger pattern, the value will remain {0:S}.", _c.CaptureTriggerPattern);
					throw new ApplicationException(msg);
				}
				_c.CaptureTriggerPattern = value;
			}
		}
		
		public int CAndMCaptureTimeout{
			get{return (int)_c.CaptureTimeout;}
			// Negative values are rejected before the uint cast, which would otherwise turn -1
			// into 4294967295. The getter casts the stored value back to int.
			set{if(value < 0)
					throw new ArgumentOutOfRangeException("C&M timeout must be >= 0");
				_c.CaptureTimeout = (uint)value;}
		}
		#endregion
		#region Inheritance
		public override object InitializeLifetimeService(){
			return null;
		}
		#endregion
	}
}
