// Stand-in for the N5120A application, the host program (which cannot be had) that publishes the
// RE Test to remote clients over .NET Remoting. It binds 127.0.0.1 only.
// Usage: mono N5120A.Server.exe [port]   (default 5555, the port that RETestClientLib.Main uses)
using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Threading;
using Agilent.BasebandStudio.N5120.Remoting;

class Program
{
	static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 5555;
		BinaryServerFormatterSinkProvider serverSinkProvider = new BinaryServerFormatterSinkProvider();
		serverSinkProvider.TypeFilterLevel = TypeFilterLevel.Full;
		IDictionary props = new Hashtable();
		props["port"] = port;
		props["bindTo"] = "127.0.0.1";
		ChannelServices.RegisterChannel(new TcpChannel(props, new BinaryClientFormatterSinkProvider(), serverSinkProvider), false);

		RemotingServices.Marshal(new RETest(), typeof(RETest).ToString());
		Console.WriteLine("RE Test published at tcp://127.0.0.1:{0}/{1}", port, typeof(RETest));
		Thread.Sleep(Timeout.Infinite);
	}
}
