/*
 * Gives remote and COM clients read-only access to the counts, rates and verdict held by the
 * shared BER controller, reading each value at the moment of the call.
 */
namespace Agilent.BasebandStudio.N5120.Remoting {
	using System;
	
	[System.Runtime.InteropServices.GuidAttribute("87AF8DB8-42C3-4f6d-9368-9C56A12AEFDE")]
	[System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class BerResult : MarshalByRefObject, CCW.IBerResult {
		#region Member Variables
		private N5103.BER.BerController _c = null;
		#endregion
		
		#region Constructor
		internal BerResult(N5103.BER.BerController c)
			{_c = c;}
		#endregion
		
		#region Methods
		public int GetTotalBitsOrBlocks()
			{return _c.TotalBitsBlocks;}

		public int GetErrorBitsOrBlocks()
			{return _c.ErrorBitsBlocks;}
		
		public double GetBerOrBlerResult()
			{return _c.BEROrBLERResult;}
		
		/// <summary>
		/// Only PassFail.Pass gives true; every other controller verdict gives false.
		/// </summary>
		public bool HasPassed()
			{if(_c.PassFailResult == N5103.BER.PassFail.Pass)
					return true;
				return false;}
		
		public double GetPilotBerResult()
			{return _c.PilotBERResult;}
		#endregion
		#region Inheritance
		public override object InitializeLifetimeService(){
			return null;
		}
		#endregion
	}
}
