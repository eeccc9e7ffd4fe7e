/*
 * Exercises the CAndMControl of a new RETest: bit rate adjustment, captures armed before or during
 * a send, capture timeouts, and the checks on send input and capture settings. Frames go in as
 * temporary hex text files, one frame per line. Captures come back in the same form, so results
 * are compared as line arrays. Completion is reported through the Hidden* events, and the tests
 * wait on flags set by those handlers instead of assuming the work is done when a call returns.
 */
using System;
using System.IO;
using Xunit;

namespace Agilent.BasebandStudio.N5120.Remoting.Tests
{
	public class CAndMTests
	{
		// A C&M file of the stand-in: one HDLC frame a line, in hex.
		private static string CAndMFile(params string[] frames)
		{
			string file = Path.GetTempFileName();
			File.WriteAllLines(file, frames);
			return file;
		}

		[Fact]
		public void SentFramesAreEchoedIntoTheCaptureAfterSend()
		{
			RETest rt = new RETest();
			CAndMControl cm = rt.GetCAndMControl();
			bool sent = false, received = false;
			cm.HiddenCMSendCompleted += (s, e) => sent = true;
			cm.HiddenCMReceiveCompleted += (s, e) => received = true;
			// In Auto the achieved rate differs from the request (1000 asked, 960 achieved). In
			// Manual the request is achieved as given.
			cm.CAndMBitRateAdjustment = CAndMBitRateAdjustment.Auto;
			cm.CAndMBitRate = 1000;
			Assert.Equal(960, cm.CAndMBitRateAchieved);
			cm.CAndMBitRateAdjustment = CAndMBitRateAdjustment.Manual;
			Assert.Equal(1000, cm.CAndMBitRateAchieved);
			Assert.Equal("1", cm.CAndMProtocolVersion);

			rt.ConnectLink();
			string capture = Path.GetTempFileName();
			// The 2-frame capture is armed before the 3-frame send, so it holds the first two
			// frames sent.
			cm.CAndMReceiveAfterSend(capture, 2, CmUplinkTriggerModeOption.Immediate);
			cm.CAndMSendFile(CAndMFile("7E0102", "7E0304", "7E0506"), 3);
			Wait.Until(() => sent && received);
			Assert.Equal(new[] { "7E0102", "7E0304" }, File.ReadAllLines(capture));

			// Only received is reset. sent is still true from the first send, so the wait depends
			// on the new capture alone.
			received = false;
			cm.CAndMCaptureTriggerPattern = "0xBEEF";
			cm.CAndMReceiveAfterSend(capture, 2, CmUplinkTriggerModeOption.PatternSearch);
			// The command and its second argument are joined into one frame, 01BEEF followed by
			// AA. That frame contains the BEEF pattern and is the single line captured, although
			// two frames were allowed.
			cm.CAndMSendHdlcCommand("01BEEF", "AA", 0);
			Wait.Until(() => received);
			Assert.Equal(new[] { "01BEEFAA" }, File.ReadAllLines(capture));
		}

		[Fact]
		public void ReceiveImmediateTimesOutWhenIdleAndCapturesASendUnderWay()
		{
			RETest rt = new RETest();
			CAndMControl cm = rt.GetCAndMControl();
			bool timedOut = false, received = false;
			cm.HiddenCMReceiveIncompleteTimedOut += (s, e) => timedOut = true;
			cm.HiddenCMReceiveCompleted += (s, e) => received = true;
			// With a short capture timeout and nothing being sent, the immediate capture ends with
			// the timed-out event and never raises receive completed.
			cm.CAndMCaptureTimeout = 20;
			rt.ConnectLink();
			cm.CAndMReceiveImmediate(Path.GetTempFileName(), 2, CmUplinkTriggerModeOption.Immediate);
			Wait.Until(() => timedOut);
			Assert.False(received);

			cm.CAndMCaptureTimeout = 5000;
			string capture = Path.GetTempFileName();
			cm.CAndMSendFile(CAndMFile("7E01", "7E02", "7E03", "7E04", "7E05", "7E06", "7E07", "7E08", "7E09", "7E10"), 0);
			// The capture starts after the 10-frame send is launched, yet still captures from its
			// first frame, 7E01 through 7E03.
			cm.CAndMReceiveImmediate(capture, 3, CmUplinkTriggerModeOption.Immediate);
			Wait.Until(() => received);
			Assert.Equal(new[] { "7E01", "7E02", "7E03" }, File.ReadAllLines(capture));
		}

		[Fact]
		public void SendErrorsAreWrappedAsApplicationExceptions()
		{
			RETest rt = new RETest();
			CAndMControl cm = rt.GetCAndMControl();
			string good = CAndMFile("7E01");
			// Sending a file or an HDLC command before ConnectLink fails.
			Assert.Throws<ApplicationException>(() => cm.CAndMSendFile(good, 0));
			Assert.Throws<ApplicationException>(() => cm.CAndMSendHdlcCommand("7E01", "", 0));
			rt.ConnectLink();
			// With the link up, a missing file, a line that is not hex and a command with a
			// non-hex digit each fail with ApplicationException as well.
			Assert.Throws<ApplicationException>(() => cm.CAndMSendFile(Path.Combine(Path.GetTempPath(), "missing.cm"), 0));
			Assert.Throws<ApplicationException>(() => cm.CAndMSendFile(CAndMFile("7E01", "not hex"), 0));
			Assert.Throws<ApplicationException>(() => cm.CAndMSendHdlcCommand("7G01", "", 0));
		}

		[Fact]
		public void CaptureSettingsAreCheckedAndKeepTheOldValueWhenRefused()
		{
			CAndMControl cm = new RETest().GetCAndMControl();
			cm.CAndMCaptureTriggerPattern = "1A2B";
			Assert.Equal("1A2B", cm.CAndMCaptureTriggerPattern);
			// A bare hex pattern and one with a 0x prefix are both accepted and read back exactly
			// as written.
			cm.CAndMCaptureTriggerPattern = "0x3C4D";
			Assert.Equal("0x3C4D", cm.CAndMCaptureTriggerPattern);
			// A refused pattern leaves the previous one in place, and the exception message names
			// that previous value.
			ApplicationException e = Assert.Throws<ApplicationException>(() => cm.CAndMCaptureTriggerPattern = "0xZZ");
			Assert.Contains("0x3C4D", e.Message);
			Assert.Equal("0x3C4D", cm.CAndMCaptureTriggerPattern);

			// A frame count of 1 is refused even before the link is up; a count of 2 is accepted
			// in the other tests.
			Assert.Throws<ArgumentOutOfRangeException>(() => cm.CAndMReceiveImmediate("c.txt", 1, CmUplinkTriggerModeOption.Immediate));
			Assert.Throws<ArgumentOutOfRangeException>(() => cm.CAndMReceiveAfterSend("c.txt", 1, CmUplinkTriggerModeOption.Immediate));
			cm.CAndMCaptureTimeout = 30;
			// A negative timeout throws, and the earlier value of 30 is kept.
			Assert.Throws<ArgumentOutOfRangeException>(() => cm.CAndMCaptureTimeout = -1);
			Assert.Equal(30, cm.CAndMCaptureTimeout);
		}
	}
}
