/*
 * Exposes the uplink controller's capture file name and sample count to COM and remoting clients,
 * with a null lease so the object does not expire.
 */
namespace Agilent.BasebandStudio.N5120.Remoting {
	using System;
	
	/// <summary>
	/// COM-able class HardDisk.
	/// </summary>
	[System.Runtime.InteropServices.GuidAttribute("452DC5DF-1D4F-4eca-884B-9DAC196D426C")]
	[System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class HardDisk : MarshalByRefObject, CCW.IHardDisk, Destination {
		#region Member Variables
		private N5103.Uplink.UplinkController _c;
		#endregion
		#region Constructor
		internal HardDisk(N5103.Uplink.UplinkController c)
			{_c = c;}
		#endregion
		#region Properties
		public string DiskFile{
			get{return _c.FileName;}
			set{_c.FileName = value;}
		}
		
		public int NumberOfSamples{
			get{return (int)_c.NumberOfSamples;}
			// Negative counts throw, so the controller only receives values of zero or more; the
			// getter narrows the controller's value to int.
			set{if(value < 0)
				throw new ArgumentOutOfRangeException("Number of samples must be >= 0");
				_c.NumberOfSamples = value;}
		}
		#endregion	
		#region Inheritance
		public override object InitializeLifetimeService(){
			return null;
		}
		#endregion
	}
}
