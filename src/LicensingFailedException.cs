using System;
using System.Runtime.Serialization;

namespace Agilent.BasebandStudio.N5120.Remoting
{
	/// <summary>
	/// Exception created when a licensing error is found.
	/// </summary>
	[Serializable]
	public class LicensingFailedException : ApplicationException
	{
		internal LicensingFailedException(string msg):base(msg)
		{
		}
			
		/// <summary>
		/// Lets the runtime rebuild this exception when deserializing it, such as after crossing a
		/// remoting boundary.
		/// </summary>
		internal LicensingFailedException( SerializationInfo info,	StreamingContext context ) : base ( info, context )
		{
		}

		/// <summary>
		/// Gets serialization data from this object.
		/// </summary>
		/// <param name="info">Serialization info object.</param>
		/// <param name="context">Streaming context.</param>
		public override void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			// No extra state is kept, so only base data is written.
			base.GetObjectData ( info, context );
		}	
	}
}
