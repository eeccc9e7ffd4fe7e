/*
 * Starts the server executable under mono on a free loopback port and drives it through the client
 * library. It flips a setting and checks that a fresh interface still sees the change. It then
 * subscribes to eight event kinds and runs link and C&M operations until all eight have been
 * raised. The server process is killed in the finally block whatever the outcome.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace Agilent.BasebandStudio.N5120.Remoting.Tests
{
	public class RemoteTests
	{
		[Fact]
		public void RemoteClientTogglesASettingAndReceivesEveryRelayedEvent()
		{
			// Port 0 makes the OS pick a free port; the listener is stopped again so the server
			// can bind that number.
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "N5120A.Server.exe");
			ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + exe + "\" " + port);
			info.UseShellExecute = false;
			info.RedirectStandardOutput = true;
			Process server = Process.Start(info);
			try
			{
				// Reading the first output line blocks until the server has written its endpoint,
				// so the client only connects after that.
				Assert.Contains("tcp://127.0.0.1:" + port, server.StandardOutput.ReadLine());
				RETestClientLib client = new RETestClientLib();
				RETest rt = client.GetApplicationInterface("127.0.0.1", port);
				bool state = rt.DownlinkOpState;
				rt.DownlinkOpState = !state;
				Assert.Equal(!state, rt.DownlinkOpState);
				// A newly fetched interface must report the toggled value, so the change is held
				// by the server rather than by the first proxy.
				rt = client.GetApplicationInterface("127.0.0.1", port);
				Assert.Equal(!state, rt.DownlinkOpState);

				// Handlers run on other threads, so every add and read takes the lock; duplicates
				// are ignored, so a count of 8 means each name arrived at least once.
				HashSet<string> seen = new HashSet<string>();
				RETestEventHelper events = client.GetApplicationEventHelper();
				events.MessageReported += (s, e) => { lock (seen) seen.Add("MessageReported"); };
				events.LinkStateChanged += (s, e) => { lock (seen) seen.Add("LinkStateChanged"); };
				events.DLCompleted += (s, e) => { lock (seen) seen.Add("DLCompleted"); };
				events.ULCompleted += (s, e) => { lock (seen) seen.Add("ULCompleted"); };
				events.TMCompleted += (s, e) => { lock (seen) seen.Add("TMCompleted"); };
				events.CMSendCompleted += (s, e) => { lock (seen) seen.Add("CMSendCompleted"); };
				events.CMReceiveCompleted += (s, e) => { lock (seen) seen.Add("CMReceiveCompleted"); };
				events.CMReceiveIncompleteTimedOut += (s, e) => { lock (seen) seen.Add("CMReceiveIncompleteTimedOut"); };

				rt.DownlinkOpState = true;
				rt.GetUplink().DestinationType = DestinationType.Vsa;
				rt.ConnectLink();
				rt.Start();
				CAndMControl cm = rt.GetCAndMControl();
				cm.CAndMReceiveAfterSend(Path.GetTempFileName(), 2, CmUplinkTriggerModeOption.Immediate);
				cm.CAndMSendHdlcCommand("7E01", "", 0);
				Wait.Until(() => { lock (seen) return seen.Contains("CMReceiveCompleted"); });
				// The shorter capture timeout is what the final wait relies on to bring
				// CMReceiveIncompleteTimedOut.
				cm.CAndMCaptureTimeout = 50;
				cm.CAndMReceiveImmediate(Path.GetTempFileName(), 2, CmUplinkTriggerModeOption.Immediate);
				Wait.Until(() => { lock (seen) return seen.Count == 8; });

				rt.Stop();
				client.UnregisterChannel();
			}
			finally
			{
				server.Kill();
			}
		}
	}
}
