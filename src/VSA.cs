using System;
using System.Runtime.InteropServices;
using Agilent.BasebandStudio.N5103.Uplink;

namespace Agilent.BasebandStudio.N5120.Remoting
{
	/// <summary>
	/// The Guid is the COM class id. ClassInterfaceType.None exposes only CCW.IVSA to COM, so a
	/// member must appear on that interface to be visible.
	/// </summary>
	[Guid("1428E5D2-DAB5-4ffd-9A9E-6982B50DF412")]
    [ClassInterface(ClassInterfaceType.None)]
    public class VSA: MarshalByRefObject, CCW.IVSA, Destination 
	{
		/// <summary>
		/// Internal, with no public parameterless constructor, so COM clients cannot create it.
		/// Instances are made only inside this assembly.
		/// </summary>
		internal VSA(UplinkController c)
		{
			_c = c;
		}

		// MarshallByRefObject derived classes are normally leased out from the server for a default 
		// duration of 5 minutes. Remoting will terminate the object if you do not lease it. 
		// However, in the GUI, we write note objects as field members that are used by property getters. 
		// If we allow them to be terminated, we could get an InvalidOperationException "Trying to use 
		// a note that is no longer in scope.". To solve this, we simply override the 
		// InitializeLifetimeService method here and return null to indicate "I want an infinite lease".
		public override object InitializeLifetimeService()
		{
			return null;
		}

		/// <summary>
		/// The UplinkController object
		/// </summary>
		private UplinkController _c;
	}
}
