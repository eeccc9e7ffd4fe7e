// Stand-in for the maker's runtime: the N5103A module's CPRI link, SFP modules, SerDes and markers,
// played on a simulated link to an RE that answers what it is sent. The real ones cannot be had.
// SFP module 1 carries the PMC SerDes and has the optional SFP signals; module 2 carries the TLK SerDes
// and has none. Marker offsets are in chips (one basic frame); the marker clock runs at the chip rate.
using System;
using Agilent.BasebandStudio.N5103.Common;
using Agilent.BasebandStudio.N5103.Hardware;

namespace Agilent.BasebandStudio.N5103.Hardware
{
	public enum InternalExternalType { Internal = 0, External = 1 }

	public enum LinkSetupState { ResetState = 0, L1Synchronization = 1, ProtocolSetUp = 2, L2SetUp = 3, PassiveMode = 4, ActiveMode = 5 }

	public enum MarkerEventType { TxSync, DlBasicFrameSync, DlHyperFrame, DlNodeBFrame, RxSync, UlBasicFrameSync, UlHyperFrame, UlNodeBFrame, ReferenceClock, RfPulseDetect }

	public enum MarkerModeType { Input = 0, Output = 1 }

	public enum OverSamplingRatio { x2 = 0, x4 = 1 }

	public enum PolarityType { PolarityPositive = 0, PolarityNegative = 1, Positive = PolarityPositive, Negative = PolarityNegative }

	public enum ReferenceFrequencyOption { MHz1_0000, MHz1_2288, MHz2_0000, MHz3_8400, MHz5_0000, MHz10_0000, MHz13_0000, MHz19_2000, MHz19_6608, MHz30_7200, MHz38_4000, MHz40_0000 }

	public enum SfpModuleOption { SfpModule1 = 0, SfpModule2 = 1 }

	public enum TriggerSource { ExtTrigger1, ExtTrigger2, RFPulseDetector, TXSync, DLBasicFrame, DLHyperFrame, DLNodeBFrame, RXSync, ULBasicFrame, ULHyperFrame, ULNodeBFrame }
}

namespace Agilent.BasebandStudio.N5103.Common
{
	public enum RateOption { Full = 0, Reduced = 1 }
}

namespace Agilent.BasebandStudio.N5103.Link
{
	public enum SetClearBit { Clear = 0, Set = 1 }

	public enum LinkType { Active = 0, Passive = 1 }

	public enum Loopback { Off = 0, On = 1 }

	public enum PmcBitRate { R1228_8 = 0, R2457_6 = 1 }

	public enum TlkBitRate { Full = 0, Reduced = 1 }

	public delegate void LinkStateChangedHandler(object sender, LinkStateEventArgs e);

	public class LinkStateEventArgs : EventArgs
	{
		private readonly LinkSetupState _prev;
		private readonly LinkSetupState _cur;

		internal LinkStateEventArgs(LinkSetupState prev, LinkSetupState cur)
		{
			_prev = prev;
			_cur = cur;
		}

		public LinkSetupState GetPrevState() { return _prev; }

		public LinkSetupState GetCurState() { return _cur; }
	}

	public class LinkController
	{
		private readonly SfpController[] _sfps;
		private DateTime _upSince;

		internal LinkController()
		{
			_sfps = new SfpController[] { new SfpController(this, new PmcSerdesController(), true), new SfpController(this, new TlkSerdesController(), false) };
		}

		public event LinkStateChangedHandler OnLinkStateChanged;

		public LinkSetupState CurrentState { get; private set; }

		internal bool IsUp { get { return CurrentState == LinkSetupState.ActiveMode || CurrentState == LinkSetupState.PassiveMode; } }

		internal void Connect()
		{
			if (IsUp)
				return;
			_upSince = DateTime.UtcNow;
			ChangeState(LinkSetupState.L1Synchronization);
			ChangeState(LinkSetupState.ProtocolSetUp);
			ChangeState(LinkSetupState.L2SetUp);
			ChangeState(LinkType == LinkType.Active ? LinkSetupState.ActiveMode : LinkSetupState.PassiveMode);
		}

		internal void Disconnect()
		{
			if (CurrentState != LinkSetupState.ResetState)
				ChangeState(LinkSetupState.ResetState);
		}

		private void ChangeState(LinkSetupState state)
		{
			LinkSetupState prev = CurrentState;
			CurrentState = state;
			OnLinkStateChanged?.Invoke(this, new LinkStateEventArgs(prev, state));
		}

		public LinkType LinkType { get; set; }
		public SfpModuleOption SfpModule { get; set; }
		public InternalExternalType ReferenceClockSource { get; set; }
		public InternalExternalType ReferenceFrequencySource { get; set; }
		public ReferenceFrequencyOption ExternalReferenceFrequency { get; set; } = ReferenceFrequencyOption.MHz10_0000;
		public SetClearBit RequestREReset { get; set; }
		public SetClearBit SdiAlarm { get; set; }

		// The RE acknowledges a reset request that reaches it, and on an active link returns the SDI alarm it is sent.
		public SetClearBit AcknowledgeREReset { get { return Bit(IsUp && RequestREReset == SetClearBit.Set); } }
		public SetClearBit ViewSdiAlarm { get { return Bit(IsUp && LinkType == LinkType.Active && SdiAlarm == SetClearBit.Set); } }

		public SetClearBit LosAlarm { get { return Bit(!IsUp); } }
		public SetClearBit LofAlarm { get { return Bit(!IsUp); } }
		// The RE receives the link without fault, so it raises no remote alarm.
		public SetClearBit RaiAlarm { get { return SetClearBit.Clear; } }

		// One basic frame number a 10 ms frame while the link is up, modulo 4096.
		public int BfnCount { get { return IsUp ? (int)((DateTime.UtcNow - _upSince).Ticks / (10 * TimeSpan.TicksPerMillisecond) % 4096) : 0; } }

		public bool ReferenceClockLock { get { return true; } }

		public SfpController GetSfp(SfpModuleOption id) { return _sfps[(int)id]; }

		private static SetClearBit Bit(bool set) { return set ? SetClearBit.Set : SetClearBit.Clear; }
	}

	public class SfpController
	{
		private readonly LinkController _link;
		private readonly SerdesController _serdes;
		private readonly bool _optionalSignals;

		internal SfpController(LinkController link, SerdesController serdes, bool optionalSignals)
		{
			_link = link;
			_serdes = serdes;
			_serdes.Sfp = this;
			_optionalSignals = optionalSignals;
		}

		public bool Connected { get { return true; } }
		public bool SupportRXLos { get { return _optionalSignals; } }
		public bool SupportTXFault { get { return _optionalSignals; } }
		public bool SupportTransmitDisabled { get { return _optionalSignals; } }
		public bool SupportRateSelect { get { return _optionalSignals; } }

		// The module receives the link's signal when the link is up on it.
		public bool RXLos { get { return !(_link.IsUp && _link.GetSfp(_link.SfpModule) == this); } }
		public bool TXFault { get { return false; } }

		public bool TransmitEnabled { get; set; } = true;
		public RateOption Rate { get; set; }

		public SerdesController GetSerdes() { return _serdes; }
	}

	public class SerdesController
	{
		internal SfpController Sfp;

		public bool Enabled { get; set; } = true;
		public Loopback InternalLoopback { get; set; }
	}

	public class PmcSerdesController : SerdesController
	{
		public PmcBitRate BitRate { get; set; } = PmcBitRate.R2457_6;
		public bool PreEmphasisEnabled { get; set; } = true;
		public int AmplitudeControl { get; set; }
		public bool EqualizationEnabled { get; set; } = true;
	}

	public class TlkSerdesController : SerdesController
	{
		public TlkBitRate BitRate { get; set; }
		public bool RXLos { get { return Sfp.RXLos; } }
	}
}

namespace Agilent.BasebandStudio.N5103.Marker
{
	public class MarkerController
	{
		public MarkerModeType Marker1Mode { get; set; }
		public MarkerEventType Marker1Event { get; set; }
		public uint Marker1Offset { get; set; }
		public PolarityType Marker1Polarity { get; set; }
		public MarkerModeType Marker2Mode { get; set; }
		public MarkerEventType Marker2Event { get; set; }
		public uint Marker2Offset { get; set; }
		public PolarityType Marker2Polarity { get; set; }

		// markerId 0 is marker 1, 1 is marker 2. One chip is the marker clock's resolution.
		public uint GetOffsetUncertainty(int markerId) { return 1; }

		// The offset stays within one period of the marker's event: a basic frame, a hyperframe of 256 basic
		// frames, or else a UMTS frame of 150 hyperframes.
		public uint GetMaxLimitOffset(int markerId)
		{
			uint period = 150 * 256;
			switch (markerId == 0 ? Marker1Event : Marker2Event)
			{
				case MarkerEventType.DlBasicFrameSync:
				case MarkerEventType.UlBasicFrameSync: period = 1; break;
				case MarkerEventType.DlHyperFrame:
				case MarkerEventType.UlHyperFrame: period = 256; break;
			}
			return period - 1;
		}
	}
}
