using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Windows.Forms;

namespace Agilent.BasebandStudio.N5120.Remoting
{
	/// <summary>
	/// Main entry point for the RETest library.
	/// </summary>
	/// <remarks>
	///  <para>
	///  This class is used to obtain references to the remote objects by using the <see cref="RETestClientLib.GetApplicationInterface"/> method.
	///  </para>
	///  <para>
	///  In addition, RE Test events can be accessed by the <see cref="RETestClientLib.GetApplicationEventHelper"/>. Once a reference to the
	///  event helper is obtained, the client can subscribe to the events it wants to be notified by means of an event router and proper event handler.
	///  A proper event router and event handler loosely mirrors Microsoft's .NET Framework programming model by providing an event router and a
	///  set of event handlers with corresponding signatures that match the event.
	///  </para>
	///  <para>
	///  The following is an example of how to obtain a reference to the remote RE Test and its event helper, and unregister the channel:
	///  </para>
	///  <code>
	///	//Registration steps
	///	RETestClientLib client = new RETestClientLib();
	///	RETest myRETest = client.GetApplicationInterface("localhost",5555);
	///	Downlink dl = myRETest.GetDownlink();
	///	//Get reference to the event helper
	///	RETestEventHelper eventHelper = client.GetApplicationEventHelper();
	///	.
	///	.
	///	//Unregister RE channel.
	///	client.UnregisterChannel();
	/// </code>
	/// </remarks>
	[Guid("E9992545-24F6-421c-97C4-7DA4F72B34EC")]
	[ClassInterface(ClassInterfaceType.None)]
	public class RETestClientLib : MarshalByRefObject, CCW.IRETestClientLib
	{
		/// <summary>
		/// This is a console test entry point that toggles the remote downlink state once.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			RETestClientLib rec = new RETestClientLib();
			RETest rt = rec.GetApplicationInterface("localhost",5555);

			Console.WriteLine("1. Downlink op state = " + rt.DownlinkOpState);
			rt.DownlinkOpState = !rt.DownlinkOpState;
			Console.WriteLine("2. Downlink op state = " + rt.DownlinkOpState);
			Console.Read();
		}

		/// <summary>Controls lifetime leasing for this class.</summary>
		/// <returns>Always returns null to make this class an infinite-lived object.</returns>
		public override object InitializeLifetimeService()
		{
			// A null lease means the object is never collected by lifetime leasing while proxies
			// hold it.
			return null;
		}

		/// <summary>
		/// Constructor of RETestClientLib
		/// </summary>
		public RETestClientLib()
		{
			// This runs before any remoting type is used.
			AssemblyResolver.Init();
		}

        /// <summary>
        /// Registers the client RE Test channel, and returns a reference to the remote RE Test object as specified by the parameters.
        /// </summary>
        /// <param name="hostName">The computer name which the server channel is registered.</param>
        /// <param name="portNumber">The port number on which the server channel listens.</param>
        /// <returns>The remote RE Test object.</returns>
        public RETest GetApplicationInterface(string hostName, int portNumber)
		{
			// Register a client channel that passes the portnumber argument 
			// because it has no fixed port. The CLR will pick the next available port.
			// An empty name lets a second call register another channel to reconnect.
			BinaryServerFormatterSinkProvider serverSinkProvider = new BinaryServerFormatterSinkProvider();
			serverSinkProvider.TypeFilterLevel = TypeFilterLevel.Full;
			BinaryClientFormatterSinkProvider clientSinkProvider = new BinaryClientFormatterSinkProvider();
			IDictionary props = new Hashtable();
			props["port"] = 0;
			props["name"] = "";
			_channel = new TcpChannel(props, clientSinkProvider, serverSinkProvider);
            // Each call registers a new channel, and only the last one is kept in _channel for
            // UnregisterChannel.
            ChannelServices.RegisterChannel(_channel);
	
			// Get an RE Test from the server and a proxy 
			String url = String.Format("tcp://{0}:{1}/{2}", hostName, portNumber, typeof(RETest).ToString());
			// Connect only builds a proxy. A server that cannot be reached shows up at the first
			// member call.
			RETest rt = (RETest) RemotingServices.Connect(typeof(RETest), url);

			//Set up event helper
			_ehelper = new RETestEventHelper(rt);

			return rt;
		}

		/// <summary>
		/// Gets the event helper object for the remote RE Test object.
		/// </summary>
		/// <returns>The client RE Test's event helper class.</returns>
		public RETestEventHelper GetApplicationEventHelper()
		{

			// This is null until GetApplicationInterface has been called.
			return _ehelper;
		}

		/// <summary>
		/// Unregisters the client RE Test channel.
		/// </summary>
		public void UnregisterChannel()
		{
			if (_channel!=null)
			{
				// The event helper is shut down before its channel is removed.
				if (_ehelper != null)
					_ehelper.Exit();

				ChannelServices.UnregisterChannel(_channel);
			}
		}

		#region Declarations
		private RETestEventHelper _ehelper = null;
		private TcpChannel _channel = null;
		#endregion
	}
}
