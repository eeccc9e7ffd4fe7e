/*
 * Exposes downlink frame settings and the per-carrier data wrappers to COM and remoting clients.
 * The constructor wraps each carrier slot once, so GetACData returns the same ACData object for a
 * given index on every call, and changes made through it reach that carrier in the controller.
 * Downlink completion is relayed to a hidden event, whose dispatcher drops any subscriber that
 * throws.
 */
namespace Agilent.BasebandStudio.N5120.Remoting {
	using System;
	
	/// <summary>
	/// COM-able class Downlink
	/// </summary>
	[System.Runtime.InteropServices.GuidAttribute("3E9FF227-38B6-46f8-AE5F-F0DFC952B571")]
	[System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class Downlink : MarshalByRefObject, CCW.IDownlink {
		#region Member Variables
		private N5103.Downlink.DownlinkController _c;
		private ACData[] _carriers;
		#endregion
	
		#region Constructor
		internal Downlink(N5103.Downlink.DownlinkController c){
			_c = c;
			// The array is sized by MAX_NUM_CARRIERS and filled in index order, so index i holds
			// the wrapper for controller carrier i.
			_carriers =  new ACData[N5103.FrameBuilder.FrameBuilder.MAX_NUM_CARRIERS];
			for(int i = 0; i < N5103.FrameBuilder.FrameBuilder.MAX_NUM_CARRIERS; i++){
				_carriers[i] = new ACData(_c.GetCarrier(i));}
			_c.OnDLCompleted += new N5103.Downlink.DLCompletedHandler(OnDLCompleted);
		}
		#endregion
		
		#region Extend CC/Event
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public event Agilent.BasebandStudio.N5120.Remoting.DLCompletedEventHandler HiddenDLCompleted; 
		
		/// <summary>
		/// Dispatches like the C&amp;M relays: each subscriber is invoked on its own and removed
		/// once it throws.
		/// </summary>
		private void OnDLCompleted(object sender, EventArgs e){
			DLCompletedEventHandler subscribers = HiddenDLCompleted;
			if(subscribers == null)
				return;
			Delegate[] handlers = subscribers.GetInvocationList();
			foreach(Delegate method in handlers){
				try{
					method.Method.Invoke(method.Target, new object[]{sender, e});}
				catch(Exception){
					Console.WriteLine("Remove delegate:" + method);
					HiddenDLCompleted -= (DLCompletedEventHandler)method;}
			}
		}
		#endregion
		#region Properties
		/// <summary>
		/// IDs outside 0 to 23, such as 24, throw ArgumentOutOfRangeException; valid IDs index the
		/// array built in the constructor.
		/// </summary>
		public ACData GetACData(int acId)
			{if (acId < 0 || acId > 23)
				throw new ArgumentOutOfRangeException("Invalid AxC ID.  Must be between 0 and 23");
				return _carriers[acId];
			}
		
		/// <summary>
		/// Any controller option other than Flexible reads as Packed, and the setter rejects values
		/// other than the two named ones.
		/// </summary>
		public Remoting.FramePacking FramePackingType {
			get{
				if(_c.FramePacking == N5103.Downlink.FramePackingOption.Flexible)
					return Remoting.FramePacking.Flexible;
				else {
					return Remoting.FramePacking.Packed;}}
			set{
				if(value == Remoting.FramePacking.Flexible)
					_c.FramePacking = N5103.Downlink.FramePackingOption.Flexible;
				else if(value == Remoting.FramePacking.Packed)
					_c.FramePacking = N5103.Downlink.FramePackingOption.Packed;
				else
					throw new System.ComponentModel.InvalidEnumArgumentException();}
		}
		
		public int SampleWidth {
			get{return _c.OutputSampleWidth;}
			set{_c.OutputSampleWidth = value;}
		}
		
		public bool ApplyNormalization {
			get{return _c.Normalize;}
			set{_c.Normalize = value;}
		}

		public int NumCarriersAllowed
			{get{return _c.NumberOfCarriersAllowed;}}
		
		public int NumCarriersEnabled
			{get{return _c.NumberOfCarriersEnabled;}}
		#endregion
		#region Inheritance
		public override object InitializeLifetimeService(){
			return null;
		}
		#endregion
	}
}
