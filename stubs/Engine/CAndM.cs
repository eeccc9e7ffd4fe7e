// Stand-in for the maker's runtime: the C&M (HDLC) channel of the simulated CPRI link, whose RE echoes
// every frame it is sent. The real one cannot be had.
// C&M file and capture file: one HDLC frame a line, in hex. Sending a frame takes one UMTS frame (10 ms);
// a capture keeps at most CaptureNumberUmtsFrames frames. BitRate is in kbit/s, CaptureTimeout in ms.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Agilent.BasebandStudio.N5103.CommonUtilities;
using Agilent.BasebandStudio.N5103.Link;

namespace Agilent.BasebandStudio.N5103.CAndM
{
	public enum BitRateAdjustment { Auto = 0, Manual = 1 }

	public enum CmUplinkTriggerModeOption { EventTriggerMode = 0, ImmediateTriggerMode = 1 }

	public delegate void CAndMSendCompletedHandler(object sender, EventArgs e);

	public delegate void CAndMReceiveCompletedHandler(object sender, EventArgs e);

	public delegate void CAndMReceiveIncompleteTimedOutEventHandler(object sender, EventArgs e);

	public class CAndMController : MarshalByRefObject
	{
		private static readonly double[] HdlcRates = { 240, 480, 960, 1920, 2400 };
		private readonly LinkController _link;
		private readonly object _lock = new object();
		private int _captures;
		private int _armed;   // the capture waiting for frames, 0 when none

		internal CAndMController(LinkController link) { _link = link; }

		public event CAndMSendCompletedHandler OnCAndMSendCompleted;
		public event CAndMReceiveCompletedHandler OnCAndMReceiveCompleted;
		public event CAndMReceiveIncompleteTimedOutEventHandler CAndMReceiveIncompleteTimedOut;

		public string ProtocolVersion { get { return "1"; } }
		public double BitRate { get; set; } = 960;
		public BitRateAdjustment BitRateAdjustment { get; set; }
		public string CAndMFile { get; set; }
		public int StartingHfn { get; set; }
		public string HdlcCommand { get; set; }
		public string VendorSpecificData { get; set; }
		public string CaptureFilename { get; set; }
		public ushort CaptureNumberUmtsFrames { get; set; } = 2;
		public uint CaptureTimeout { get; set; } = 1000;
		public CmUplinkTriggerModeOption CaptureTriggerMode { get; set; } = CmUplinkTriggerModeOption.ImmediateTriggerMode;
		public string CaptureTriggerPattern { get; set; } = "0x0000";
		public bool CaptureTxResponse { get; set; }

		public bool IsProcessing { get; private set; }

		// Manual: the rate asked for; auto: the HDLC rate of the link nearest to it.
		public double HdlcBitRateAchieved
		{
			get
			{
				if (BitRateAdjustment == BitRateAdjustment.Manual)
					return BitRate;
				double nearest = HdlcRates[0];
				foreach (double rate in HdlcRates)
					if (Math.Abs(rate - BitRate) < Math.Abs(nearest - BitRate))
						nearest = rate;
				return nearest;
			}
		}

		public void SendCAndMFile()
		{
			if (!_link.IsUp)
				throw new CAndMSendException("The link is not connected.");
			string[] lines;
			try { lines = File.ReadAllLines(CAndMFile); }
			catch (Exception e) { throw new CAndMSendException(e.Message); }
			List<string> frames = new List<string>();
			foreach (string line in lines)
				if (line.Trim().Length > 0)
					frames.Add(line.Trim());
			if (frames.Count == 0 || !frames.TrueForAll(IsHex))
				throw new BadCAndMFileFormatException(CAndMFile + " is not a C&M file of HDLC frames in hex.");
			Send(frames);
		}

		public void SendHdlcCommand()
		{
			if (!_link.IsUp)
				throw new CAndMSendException("The link is not connected.");
			string frame = HdlcCommand + VendorSpecificData;
			if (!IsHex(frame))
				throw new BadHdlcCommandException("The HDLC command is not in hex: " + frame);
			Send(new List<string> { frame });
		}

		// Captures what arrives from now on, until CaptureTimeout.
		public void ReceiveCAndM() { Arm(); }

		// Captures what arrives during the send under way.
		public void AllocateBufferIn() { Arm(); }

		private static bool IsHex(string s)
		{
			if (s.Length == 0 || s.Length % 2 != 0)
				return false;
			foreach (char c in s)
				if (!Uri.IsHexDigit(c))
					return false;
			return true;
		}

		private void Arm()
		{
			int capture;
			lock (_lock)
				capture = _armed = ++_captures;
			After((int)CaptureTimeout, delegate
			{
				lock (_lock)
				{
					if (_armed != capture)
						return;
					_armed = 0;
				}
				CAndMReceiveIncompleteTimedOut?.Invoke(this, EventArgs.Empty);
			});
		}

		private void Send(List<string> frames)
		{
			IsProcessing = true;
			if (CaptureTxResponse)
				Arm();
			After(10 * frames.Count, delegate
			{
				IsProcessing = false;
				OnCAndMSendCompleted?.Invoke(this, EventArgs.Empty);
				Echo(frames);
			});
		}

		private static void After(int milliseconds, ThreadStart action)
		{
			Thread thread = new Thread(delegate () { Thread.Sleep(milliseconds); action(); });
			thread.IsBackground = true;
			thread.Start();
		}

		// The RE's echo: an armed capture takes it from the first frame, or from the first frame holding the trigger pattern.
		private void Echo(List<string> frames)
		{
			string pattern = CaptureTriggerPattern.Replace("0x", "");
			List<string> captured = new List<string>();
			foreach (string frame in frames)
				if (captured.Count < CaptureNumberUmtsFrames && (captured.Count > 0 || CaptureTriggerMode == CmUplinkTriggerModeOption.ImmediateTriggerMode
					|| frame.IndexOf(pattern, StringComparison.OrdinalIgnoreCase) >= 0))
					captured.Add(frame);
			lock (_lock)
			{
				if (_armed == 0 || captured.Count == 0)
					return;
				_armed = 0;
			}
			try { File.WriteAllLines(CaptureFilename, captured.ToArray()); }
			catch (Exception)
			{
				CAndMReceiveIncompleteTimedOut?.Invoke(this, EventArgs.Empty);
				return;
			}
			OnCAndMReceiveCompleted?.Invoke(this, EventArgs.Empty);
		}
	}
}
