/*
 * Tests what happens when an RETest plays: which parts run on Start, how downlink carrier and
 * uplink settings are kept, what the uplink records into each destination type, and the results of
 * BER and timing measurements. The uplink records the waveform of the enabled downlink carrier it
 * is set to, and both the recording and the BER tests rely on this. Waveforms are raw 16-bit I/Q
 * values in temporary files. Completion events are checked as soon as Start returns; only the
 * engine messages are waited for.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Agilent.BasebandStudio.N5120.Remoting.Tests
{
	public class PlayTests
	{
		// A waveform file of the stand-in: raw 16-bit I/Q pairs.
		private static string Waveform(params short[] iq)
		{
			string file = Path.GetTempFileName();
			using (BinaryWriter w = new BinaryWriter(File.Create(file)))
				foreach (short s in iq)
					w.Write(s);
			return file;
		}

		[Fact]
		public void OperationStatesChooseWhatPlaysUntilStop()
		{
			RETest rt = new RETest();
			List<string> done = new List<string>();
			rt.GetDownlink().HiddenDLCompleted += (s, e) => done.Add("DL");
			rt.GetUplink().HiddenULCompleted += (s, e) => done.Add("UL");
			rt.GetTimingMeasurement().HiddenTMCompleted += (s, e) => done.Add("TM");
			// With the uplink switched off, only the downlink and the timing measurement run; both
			// are on by default.
			rt.UplinkOpState = false;
			Assert.True(rt.DownlinkOpState && rt.TimingMeasurementOpState);

			// Start before ConnectLink is refused with InvalidOperationException.
			Assert.Throws<InvalidOperationException>(() => rt.Start());
			rt.ConnectLink();
			rt.Start();
			// Both completions have arrived by the time Start returns, DL before TM, and there is
			// none for the switched-off uplink.
			Assert.Equal(new[] { "DL", "TM" }, done);
			rt.DisconnectLink();
			// Reset is refused while playing, even after the link is down; it succeeds only after
			// Stop.
			Assert.Throws<ApplicationException>(() => rt.Reset());
			rt.Stop();
			rt.Reset();
		}

		[Fact]
		public void DownlinkCarriersKeepTheirSettings()
		{
			Downlink dl = new RETest().GetDownlink();
			// Carrier IDs run from 0 to 23: 23 is accepted here, while 24 and -1 throw further
			// down.
			ACData carrier = dl.GetACData(23);
			string file = Waveform(1, 2);
			carrier.SetInputWaveformFile(file, WaveformType.Bin);
			carrier.IsEnabled = true;
			carrier.WordAddress = 3;
			carrier.BitAddress = 5;
			carrier.PowerScaling = 0.5;
			carrier.Alignment = Alignment.LeadingZeros;
			dl.FramePackingType = FramePacking.Flexible;
			dl.ApplyNormalization = true;
			dl.SampleWidth = 8;

			Assert.Equal(23, carrier.CarrierID);
			Assert.Equal(file, carrier.GetInputWaveformFile());
			Assert.Equal(WaveformType.Bin, carrier.GetInputWaveformType());
			Assert.True(carrier.IsEnabled);
			Assert.Equal(3, carrier.WordAddress);
			Assert.Equal(5, carrier.BitAddress);
			Assert.Equal(0.5, carrier.PowerScaling);
			Assert.Equal(Alignment.LeadingZeros, carrier.Alignment);
			Assert.Equal(FramePacking.Flexible, dl.FramePackingType);
			Assert.True(dl.ApplyNormalization);
			// Only carrier 23 is enabled. The allowed count drops from 15 at sample width 8 to 7
			// at sample width 16.
			Assert.Equal(1, dl.NumCarriersEnabled);
			Assert.Equal(15, dl.NumCarriersAllowed);
			dl.SampleWidth = 16;
			Assert.Equal(7, dl.NumCarriersAllowed);

			Assert.Throws<ArgumentOutOfRangeException>(() => dl.GetACData(24));
			Assert.Throws<ArgumentOutOfRangeException>(() => dl.GetACData(-1));
		}

		[Fact]
		public void WaveformTypesAreKeptAndAMissingWaveformIsRefused()
		{
			ACData carrier = new RETest().GetDownlink().GetACData(0);
			// Before any file is set, the file reads null and the type getter throws.
			Assert.Null(carrier.GetInputWaveformFile());
			Assert.Throws<ApplicationException>(() => carrier.GetInputWaveformType());
			carrier.SetInputWaveformFile("a.wfm", WaveformType.Wcdma);
			Assert.Equal(WaveformType.Wcdma, carrier.GetInputWaveformType());
			// An undefined WaveformType value throws ApplicationException, and the earlier file
			// and type stay in place.
			Assert.Throws<ApplicationException>(() => carrier.SetInputWaveformFile("b.wfm", (WaveformType)7));
			Assert.Equal("a.wfm", carrier.GetInputWaveformFile());
		}

		[Fact]
		public void UplinkRecordsTheLoopedBackDownlinkToItsDestination()
		{
			RETest rt = new RETest();
			Downlink dl = rt.GetDownlink();
			// Three I/Q pairs on carrier 2, the carrier that the uplink selects through CarrierID.
			dl.GetACData(2).SetInputWaveformFile(Waveform(1, -1, 2, -2, 3, -3), WaveformType.Wcdma);
			dl.GetACData(2).IsEnabled = true;
			Uplink ul = rt.GetUplink();
			ul.CarrierID = 2;
			ul.SampleWidth = 10;
			ul.OverSamplingRatio = OverSamplingRatio.Four;
			ul.FramePackingType = FramePacking.Flexible;
			ul.WordAddress = 4;
			ul.BitAddress = 6;
			ul.DestinationType = DestinationType.File;
			HardDisk disk = (HardDisk)ul.GetCurrentDestination();
			disk.DiskFile = Path.GetTempFileName();
			// Five samples are recorded, more than the three pairs the waveform holds.
			disk.NumberOfSamples = 5;
			Assert.Equal(2, ul.CarrierID);
			Assert.Equal(10, ul.SampleWidth);
			Assert.Equal(OverSamplingRatio.Four, ul.OverSamplingRatio);
			Assert.Equal(FramePacking.Flexible, ul.FramePackingType);
			Assert.Equal(4, ul.WordAddress);
			Assert.Equal(6, ul.BitAddress);
			Assert.Equal(5, disk.NumberOfSamples);
			Assert.False(ul.IsConnectedToVsa);

			rt.ConnectLink();
			rt.Start();
			byte[] recorded = File.ReadAllBytes(disk.DiskFile);
			short[] iq = new short[recorded.Length / 2];
			// BlockCopy reads the bytes in host order, which matches BinaryWriter's little-endian
			// output on a little-endian host.
			Buffer.BlockCopy(recorded, 0, iq, 0, recorded.Length);
			// The five recorded pairs repeat the waveform: 1/-1, 2/-2, 3/-3, then 1/-1 and 2/-2
			// again. The values come back exactly despite the 10-bit sample width.
			Assert.Equal(new short[] { 1, -1, 2, -2, 3, -3, 1, -1, 2, -2 }, iq);

			// Switching the destination type changes the object GetCurrentDestination returns and
			// sets IsConnectedToVsa.
			ul.DestinationType = DestinationType.Vsa;
			Assert.IsType<VSA>(ul.GetCurrentDestination());
			Assert.True(ul.IsConnectedToVsa);
		}

		[Fact]
		public void UplinkIgnoresSampleWidthsOutside8To14AndRefusesNegativeSampleCounts()
		{
			Uplink ul = new RETest().GetUplink();
			ul.SampleWidth = 8;
			// Widths outside 8 to 14 are ignored without an exception, so setting 7 leaves 8 and
			// setting 15 leaves 14.
			ul.SampleWidth = 7;
			Assert.Equal(8, ul.SampleWidth);
			ul.SampleWidth = 14;
			ul.SampleWidth = 15;
			Assert.Equal(14, ul.SampleWidth);

			HardDisk disk = (HardDisk)ul.GetCurrentDestination();
			disk.NumberOfSamples = 10;
			// A negative sample count throws, and the earlier value of 10 is kept.
			Assert.Throws<ArgumentOutOfRangeException>(() => disk.NumberOfSamples = -1);
			Assert.Equal(10, disk.NumberOfSamples);
		}

		[Fact]
		public void BerMeasuresTheLoopedBackLinkAgainstItsLimit()
		{
			RETest rt = new RETest();
			Uplink ul = rt.GetUplink();
			ul.DestinationType = DestinationType.Ber;
			BerControl ber = (BerControl)ul.GetCurrentDestination();
			ber.MeasurementType = BerMeasurement.Bler;
			ber.NumberOfBitsOrBlocks = 50;
			ber.PassFailLimit = 0.01;
			ber.TargetChannel = Channel.Dpdch;
			ber.DpdchDataType = DpdchDataType.PN9;
			ber.FrameSynchronizationMode = FrameSynchronizationMode.Manual;
			ber.FrameTriggerDelay = 12;
			ber.ScramblingCode = 77;
			Assert.Equal(BerMeasurement.Bler, ber.MeasurementType);
			Assert.Equal(Channel.Dpdch, ber.TargetChannel);
			Assert.Equal(DpdchDataType.PN9, ber.DpdchDataType);
			Assert.Equal(FrameSynchronizationMode.Manual, ber.FrameSynchronizationMode);
			Assert.Equal(12, ber.FrameTriggerDelay);
			Assert.Equal(77, ber.ScramblingCode);

			rt.ConnectLink();
			rt.Start();
			// With the link up, all 50 blocks arrive without error. That is a rate of 0, which
			// passes the 0.01 limit.
			BerResult result = ber.GetBerResult();
			Assert.Equal(50, result.GetTotalBitsOrBlocks());
			Assert.Equal(0, result.GetErrorBitsOrBlocks());
			Assert.Equal(0, result.GetBerOrBlerResult());
			Assert.True(result.HasPassed());

			rt.Stop();
			rt.DisconnectLink();
			ber.MeasurementType = BerMeasurement.Ber;
			// With the link down, calling StartMeasurement directly yields between 1 and 49
			// errors. The result fetched earlier shows the new run, so the object GetBerResult
			// returned is updated in place.
			ber.StartMeasurement();
			Assert.InRange(result.GetErrorBitsOrBlocks(), 1, 49);
			// The rate is errors divided by 50, and the pilot result equals it. Even a single
			// error gives 0.02, above the 0.01 limit, so the test fails.
			Assert.Equal(result.GetErrorBitsOrBlocks() / 50.0, result.GetBerOrBlerResult());
			Assert.Equal(result.GetBerOrBlerResult(), result.GetPilotBerResult());
			Assert.False(result.HasPassed());
		}

		[Fact]
		public void TimingMeasurementGivesTheTriggerDelayInWholeNanoseconds()
		{
			RETest rt = new RETest();
			TimingMeasurement tm = rt.GetTimingMeasurement();
			tm.StartTriggerSource = TriggerSource.ExtTrigger2;
			tm.StopTriggerSource = TriggerSource.RXSync;
			tm.StartTriggerPolarity = Polarity.Negative;
			tm.StartTriggerDelay = 100;
			tm.StopTriggerDelay = 1329;
			Assert.Equal(TriggerSource.ExtTrigger2, tm.StartTriggerSource);
			Assert.Equal(TriggerSource.RXSync, tm.StopTriggerSource);
			Assert.Equal(Polarity.Negative, tm.StartTriggerPolarity);
			// StopTriggerPolarity was never set and reads its default, Positive.
			Assert.Equal(Polarity.Positive, tm.StopTriggerPolarity);
			Assert.Equal(100, tm.StartTriggerDelay);
			// The uncertainty is one period of a 122.88 MHz clock, about 8.14 ns.
			Assert.Equal(1 / 122.88e6, tm.GetMeasurementUncertainty());
			Assert.Throws<ArgumentOutOfRangeException>(() => tm.StopTriggerDelay = -1);

			double result = 0;
			tm.HiddenTMCompleted += (s, e) => result = e.GetResult();
			// Only the timing measurement runs, and its result has been set by the time Start
			// returns.
			rt.UplinkOpState = rt.DownlinkOpState = false;
			rt.ConnectLink();
			rt.Start();
			Assert.Equal(10002e-9, result, 15);   // 1229 ticks of 122.88 MHz = 10001.6 ns
		}

		[Fact]
		public void EngineMessagesReachClientsWithTheirTypeAndTime()
		{
			RETest rt = new RETest();
			List<MessageReportedEventArgs> messages = new List<MessageReportedEventArgs>();
			// Messages may come from another thread, so the list is locked when adding and while
			// Wait.Until searches it.
			rt.HiddenMessageReported += (s, e) => { lock (messages) messages.Add(e); };
			// Enabled carrier 1 points at a file that does not exist, so after Start the engine
			// reports an Error naming that carrier.
			rt.GetDownlink().GetACData(1).SetInputWaveformFile(Path.Combine(Path.GetTempPath(), "missing.wfm"), WaveformType.Bin);
			rt.GetDownlink().GetACData(1).IsEnabled = true;
			rt.UplinkOpState = false;
			DateTime before = DateTime.Now;

			rt.ConnectLink();
			rt.Start();
			Wait.Until(() => { lock (messages) return messages.Exists(m => m.MessageType == MessageType.Error); });
			MessageReportedEventArgs error = messages.Find(m => m.MessageType == MessageType.Error);
			Assert.Contains("carrier 1", error.Message);
			// The timestamp lies between the moment before connecting and the check. Connecting
			// also produced an Info message starting with "Link connected".
			Assert.InRange(error.TimeStamp, before, DateTime.Now);
			Assert.Contains(messages, m => m.MessageType == MessageType.Info && m.Message.StartsWith("Link connected"));
		}
	}
}
