/*
 * Shared delegate and enum types for the remoting and COM layers. The delegates give the handler
 * shapes of the events in IRETestEvents. COM clients pass the enums as plain integers, so each
 * explicit number is part of the interface and must not change.
 */
using System;

namespace Agilent.BasebandStudio.N5120.Remoting
{
	/// <summary>
	/// Each delegate matches the IRETestEvents method of the same event name; four of them carry
	/// plain System.EventArgs.
	/// </summary>
	public delegate void CMReceiveCompletedEventHandler(object sender, System.EventArgs e);
	public delegate void CMReceiveIncompleteTimedOutEventHandler(object sender, System.EventArgs e);
	public delegate void CMSendCompletedEventHandler(object sender, System.EventArgs e);
	public delegate void DLCompletedEventHandler(object sender, System.EventArgs e);
	public delegate void LinkStateChangedEventHandler(object sender, LinkStateChangedEventArgs e);
	public delegate void MessageReportedEventHandler(object sender, MessageReportedEventArgs e);
	public delegate void TMCompletedEventHandler(object sender, TMCompletedEventArgs e);

	public enum Alignment
	{
		TrailingZeros = 0,
		LeadingZeros = 1,
	}

	public enum BerMeasurement
	{
		Ber = 0,
		Bler = 1,
	}

	public enum CAndMBitRateAdjustment
	{
		Auto = 0,
		Manual = 1,
	}

	public enum Channel
	{
		Dpdch = 0,
		Dch1 = 1,
		Dch2 = 2,
	}

	public enum ClockSource
	{
		Internal = 0,
		External = 1,
	}

	public enum CmUplinkTriggerModeOption
	{
		Immediate = 0,
		PatternSearch = 1,
	}

	/// <summary>
	/// Uplink's getter returns File for any hardware value other than Vsa or Ber, and its setter
	/// throws InvalidEnumArgumentException for integers outside 0 to 2.
	/// </summary>
	public enum DestinationType
	{
		File = 0,
		Vsa = 1,
		Ber = 2,
	}

	public enum DpdchDataType
	{
		PN9 = 0,
		RMC_12_2 = 1,
	}

	public enum FramePacking
	{
		Packed = 0,
		Flexible = 1,
	}

	public enum FrameSynchronizationMode
	{
		Auto = 0,
		Manual = 1,
		Calibration = 2,
	}

	public enum HighCurrent
	{
		Minimum = 0,
		Intermediate = 1,
		Maximum = 2,
	}

	public enum LinkSetupState
	{
		ResetState = 0,
		L1Synchronization = 1,
		ProtocolSetUp = 2,
		L2SetUp = 3,
		PassiveMode = 4,
		ActiveMode = 5,
	}

	public enum LinkType
	{
		Active = 0,
		Passive = 1,
	}

	public enum Loopback
	{
		Off = 0,
		On = 1,
	}

	/// <summary>
	/// The numbering differs from TriggerSource, where TXSync is 3 rather than 0, so casting the
	/// integer of one enum to the other picks the wrong event.
	/// </summary>
	public enum MarkerEvent
	{
		TXSync = 0,
		DLBasicFrame = 1,
		DLHyperFrame = 2,
		DLNodeBFrame = 3,
		RXSync = 4,
		ULBasicFrame = 5,
		ULHyperFrame = 6,
		ULNodeBFrame = 7,
		RefClock = 8,
		RFPulseDetect = 9,
	}

	public enum MarkerID
	{
		Marker1 = 0,
		Marker2 = 1,
	}

	public enum MessageType
	{
		Error = 0,
		Warning = 1,
		Info = 2,
	}

	/// <summary>
	/// Uplink's getter maps anything other than hardware x2 to Four, and its setter throws
	/// InvalidEnumArgumentException for any other integer, such as 2.
	/// </summary>
	public enum OverSamplingRatio
	{
		Two = 0,
		Four = 1,
	}

	/// <summary>
	/// No member is 0, so default(PmcRate) is not a named value.
	/// </summary>
	public enum PmcRate
	{
		R1228_8 = 1,
		R2457_6 = 2,
	}

	public enum Polarity
	{
		Positive = 0,
		Negative = 1,
	}

	public enum PreEmphasisLevel
	{
		XAUI46 = 0,
		XAUI56 = 1,
		XAUI66 = 2,
		XAUI76 = 3,
	}

	public enum ReferenceFrequency
	{
		MHz1_0000 = 0,
		MHz1_2288 = 1,
		MHz2_0000 = 2,
		MHz3_8400 = 3,
		MHz5_0000 = 4,
		MHz10_0000 = 5,
		MHz13_0000 = 6,
		MHz19_2000 = 7,
		MHz19_6608 = 8,
		MHz30_7200 = 9,
		MHz38_4000 = 10,
		MHz40_0000 = 11,
	}

	public enum SetClearBit
	{
		Clear = 0,
		Set = 1,
	}

	public enum SfpID
	{
		Sfp1 = 0,
		Sfp2 = 1,
	}

	public enum SfpRate
	{
		Full = 0,
		Reduced = 1,
	}

	public enum TlkRate
	{
		R614_4 = 0,
		R1228_8 = 1,
	}

	public enum TriggerSource
	{
		ExtTrigger1 = 0,
		ExtTrigger2 = 1,
		RFPulseDetector = 2,
		TXSync = 3,
		DLBasicFrame = 4,
		DLHyperFrame = 5,
		DLNodeBFrame = 6,
		RXSync = 7,
		ULBasicFrame = 8,
		ULHyperFrame = 9,
		ULNodeBFrame = 10,
	}

	public enum WaveformType
	{
		Wcdma = 0,
		Bin = 1,
	}
}
