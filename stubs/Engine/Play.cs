// Stand-in for the maker's runtime: the N5103A module's downlink frame builder, uplink recorder,
// BER/BLER measurement and timing measurement, on a simulated link whose RE loops the downlink back
// to the uplink. The real ones cannot be had.
// Waveform and capture files (Bin and Wcdma alike): raw I/Q pairs of 16-bit little-endian samples, I then Q.
// Timing-measurement trigger delays are in ticks of the 122.88 MHz measurement clock.
// A BLER block is 244 bits (the RMC 12.2 kbit/s transport block); the BER pattern is PN9.
using System;
using System.IO;
using Agilent.BasebandStudio.N5103.Hardware;
using Agilent.BasebandStudio.N5103.Link;

namespace Agilent.BasebandStudio.N5103.FrameBuilder
{
	public class FrameBuilder
	{
		public const int MAX_NUM_CARRIERS = 24;
	}

	public enum AlignOption { LeadingZeros = 0, TrailingZeros = 1 }

	public class WaveformData
	{
		internal WaveformData(string fileName) { FileName = fileName; }

		public string FileName { get; private set; }

		internal short[] ReadSamples()
		{
			byte[] bytes = File.ReadAllBytes(FileName);
			short[] samples = new short[bytes.Length / 4 * 2];
			if (samples.Length == 0)
				throw new InvalidDataException(FileName + " holds no I/Q samples");
			Buffer.BlockCopy(bytes, 0, samples, 0, samples.Length * 2);
			return samples;
		}
	}

	public class BinWaveform : WaveformData { public BinWaveform(string fileName) : base(fileName) { } }

	public class WcdmaWaveform : WaveformData { public WcdmaWaveform(string fileName) : base(fileName) { } }

	public class ACData
	{
		internal ACData(int id) { CarrierID = id; }

		public int CarrierID { get; private set; }
		public AlignOption AlignOption { get; set; }
		public int WAddress { get; set; }
		public int BAddress { get; set; }
		public bool IsEnabled { get; set; }
		public double PowerScaling { get; set; } = 1.0;
		public WaveformData WaveformData { get; set; }
	}
}

namespace Agilent.BasebandStudio.N5103.Downlink
{
	using Agilent.BasebandStudio.N5103.FrameBuilder;

	public enum FramePackingOption { Flexible = 0, Packed = 1 }

	public delegate void DLCompletedHandler(object sender, EventArgs e);

	public class DownlinkController : MarshalByRefObject
	{
		private readonly ACData[] _carriers = new ACData[FrameBuilder.MAX_NUM_CARRIERS];

		internal DownlinkController()
		{
			for (int i = 0; i < _carriers.Length; i++)
				_carriers[i] = new ACData(i);
		}

		public event DLCompletedHandler OnDLCompleted;

		public FramePackingOption FramePacking { get; set; }
		public bool Normalize { get; set; }
		public int OutputSampleWidth { get; set; } = 16;

		public ACData GetCarrier(int index) { return _carriers[index]; }

		// A basic frame at 1228.8 Mbit/s carries 15 x 16 bits of I/Q; each carrier takes an I and a Q sample.
		public int NumberOfCarriersAllowed { get { return Math.Min(FrameBuilder.MAX_NUM_CARRIERS, 15 * 16 / (2 * OutputSampleWidth)); } }

		public int NumberOfCarriersEnabled { get { return Array.FindAll(_carriers, c => c.IsEnabled).Length; } }

		internal void Completed()
		{
			OnDLCompleted?.Invoke(this, EventArgs.Empty);
		}
	}
}

namespace Agilent.BasebandStudio.N5103.Uplink
{
	using Agilent.BasebandStudio.N5103.BER;

	public enum DestinationTypeEnum { Vsa = 0, Ber = 1, File = 2 }

	public enum FramePackingOption { Flexible = 0, Packed = 1 }

	public enum SampleWidth { Bit8_SC = 8, Bit14_SC = 14 }

	public delegate void UplinkCaptureCompleteHandler(object sender, EventArgs e);

	public class UplinkController : MarshalByRefObject
	{
		private readonly BerController _ber;

		internal UplinkController(LinkController link) { _ber = new BerController(link); }

		public event UplinkCaptureCompleteHandler OnULCaptureCompleteEvent;

		public int AntennaCarrierID { get; set; }
		public SampleWidth SampleWidth { get; set; } = SampleWidth.Bit14_SC;
		public OverSamplingRatio OverSamplingRatio { get; set; }
		public FramePackingOption FramePacking { get; set; }
		public int WordAddress { get; set; }
		public int BitAddress { get; set; }
		public DestinationTypeEnum DestinationType { get; set; } = DestinationTypeEnum.File;
		public string FileName { get; set; }
		public long NumberOfSamples { get; set; } = 38400;

		public BerController GetBerController() { return _ber; }

		// Records what the RE loops back: the carrier's downlink samples, or zeros where it has none.
		internal void Record(short[] loopedBack)
		{
			if (DestinationType == DestinationTypeEnum.File)
			{
				using (BinaryWriter w = new BinaryWriter(File.Create(FileName)))
					for (long k = 0; k < 2 * NumberOfSamples; k++)
						w.Write(loopedBack == null ? (short)0 : loopedBack[k % loopedBack.Length]);
			}
			else if (DestinationType == DestinationTypeEnum.Ber)
				_ber.StartBerMeasurement();

			OnULCaptureCompleteEvent?.Invoke(this, EventArgs.Empty);
		}
	}
}

namespace Agilent.BasebandStudio.N5103.BER
{
	public enum DPDCHDataType { RMC_12_2 = 0, PN9 = 1 }

	public enum FrameSynchronizationMode { Auto = 0, Calibration = 1, Manual = 2 }

	public enum MeasurementType { Ber = 0, Bler = 1 }

	public enum PassFail { Pass = 0, Fail = 1 }

	public enum TargetChannel { DPDCH = 0, DCH1 = 1, DCH2 = 2 }

	public class BerController
	{
		private readonly LinkController _link;

		internal BerController(LinkController link) { _link = link; }

		public int ScramblingCode { get; set; }
		public int DPCCHSlotFormat { get { return 0; } }
		public int DPDCHSlotFormat { get { return 2; } }
		public DPDCHDataType DPDCHDataType { get; set; }
		public MeasurementType MeasurementType { get; set; }
		public int NumberOfBitsOrBlocks { get; set; } = 10000;
		public TargetChannel TargetChannel { get; set; } = TargetChannel.DCH1;
		public double PassFailLimit { get; set; } = 0.001;
		public FrameSynchronizationMode FrameSynchronizationMode { get; set; }
		public int FrameTriggerDelay { get; set; }

		public int TotalBitsBlocks { get; private set; }
		public int ErrorBitsBlocks { get; private set; }
		public double BEROrBLERResult { get; private set; }
		public double PilotBERResult { get; private set; }
		public PassFail PassFailResult { get; private set; }

		// Sends the PN9 pattern over the looped-back link and compares what returns; nothing returns while the link is down.
		public void StartBerMeasurement()
		{
			bool looped = _link.IsUp;
			int bitsPerUnit = MeasurementType == MeasurementType.Bler ? 244 : 1;
			int register = 0x1FF, errorBits = 0, errorUnits = 0;
			for (int unit = 0; unit < NumberOfBitsOrBlocks; unit++)
			{
				bool errored = false;
				for (int b = 0; b < bitsPerUnit; b++)
				{
					int bit = ((register >> 8) ^ (register >> 4)) & 1;
					register = ((register << 1) | bit) & 0x1FF;
					if ((looped ? bit : 0) != bit)
					{
						errorBits++;
						errored = true;
					}
				}
				if (errored)
					errorUnits++;
			}
			TotalBitsBlocks = NumberOfBitsOrBlocks;
			ErrorBitsBlocks = errorUnits;
			BEROrBLERResult = TotalBitsBlocks == 0 ? 0 : (double)errorUnits / TotalBitsBlocks;
			PilotBERResult = TotalBitsBlocks == 0 ? 0 : (double)errorBits / ((double)TotalBitsBlocks * bitsPerUnit);
			PassFailResult = BEROrBLERResult <= PassFailLimit ? PassFail.Pass : PassFail.Fail;
		}

		// The measurement completes within StartBerMeasurement.
		public void StopBerMeasurement() { }
	}
}

namespace Agilent.BasebandStudio.N5103.TimingMeasurement
{
	public delegate void TMCompletedHandler(object sender, TMCompletedEventArgs e);

	public class TMCompletedEventArgs : EventArgs
	{
		private readonly double _result;

		internal TMCompletedEventArgs(double result) { _result = result; }

		public double GetResult() { return _result; }
	}

	public class TMController : MarshalByRefObject
	{
		private const double ClockHz = 122.88e6;

		public event TMCompletedHandler OnTMCompleted;

		public TriggerSource StartTriggerSource { get; set; } = TriggerSource.DLNodeBFrame;
		public uint StartTriggerDelay { get; set; }
		public PolarityType StartTriggerPolarity { get; set; }
		public TriggerSource StopTriggerSource { get; set; } = TriggerSource.ULNodeBFrame;
		public uint StopTriggerDelay { get; set; }
		public PolarityType StopTriggerPolarity { get; set; }

		public double GetMeasurementUncertainty() { return 1 / ClockHz; }

		// On the simulated link both triggers fire at once: what is measured is the delay between them, in seconds.
		internal void Measure()
		{
			OnTMCompleted?.Invoke(this, new TMCompletedEventArgs(((double)StopTriggerDelay - StartTriggerDelay) / ClockHz));
		}
	}
}
