/*
 * Checks LinkControl, the SFP modules with their serdes, and the markers of a new RETest. Settings
 * made before ConnectLink are read back afterwards, together with what the RE answers.
 * DisconnectLink returns the link to ResetState with its alarms raised again. Link state changes
 * arrive as HiddenLinkStateChanged events, which the handler collects under a lock while
 * Wait.Until checks the count. The SFP tests pin down which optional signals Sfp1 and Sfp2 support
 * and which serdes type each one carries.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Xunit;

namespace Agilent.BasebandStudio.N5120.Remoting.Tests
{
	public class LinkTests
	{
		[Fact]
		public void LinkComesUpAndTheREAnswersWhatItIsSent()
		{
			RETest rt = new RETest();
			LinkControl link = rt.GetLinkControl();
			// Before ConnectLink, both LosAlarmBit and LofAlarmBit are Set.
			Assert.Equal(SetClearBit.Set, link.LosAlarmBit);
			Assert.Equal(SetClearBit.Set, link.LofAlarmBit);
			// These settings are made while the link is down and must still hold after
			// ConnectLink.
			link.RequestREReset = SetClearBit.Set;
			link.TXSdiAlarmBit = SetClearBit.Set;
			link.ReferenceClockSource = ClockSource.External;
			link.ReferenceFrequencySource = ClockSource.External;
			link.ExternalReferenceFrequency = ReferenceFrequency.MHz30_7200;
			link.SfpModule = SfpID.Sfp2;

			rt.ConnectLink();
			Assert.Equal(LinkSetupState.ActiveMode, link.CurrentLinkState);
			Assert.Equal(SetClearBit.Clear, link.LosAlarmBit);
			Assert.Equal(SetClearBit.Clear, link.LofAlarmBit);
			Assert.Equal(SetClearBit.Clear, link.RaiAlarmBit);
			// The RE acknowledges the reset request made before connecting. In active mode it also
			// echoes TXSdiAlarmBit back as RXSdiAlarmBit.
			Assert.Equal(SetClearBit.Set, link.AcknowledgeREReset);
			Assert.Equal(SetClearBit.Set, link.RXSdiAlarmBit);
			Assert.Equal(ClockSource.External, link.ReferenceClockSource);
			Assert.Equal(ClockSource.External, link.ReferenceFrequencySource);
			Assert.Equal(ReferenceFrequency.MHz30_7200, link.ExternalReferenceFrequency);
			Assert.Equal(SfpID.Sfp2, link.SfpModule);
			Assert.True(link.IsRefClockLocked());
			// After 50 ms, BfnCount must have advanced to at least 3 and must not exceed 4095.
			Thread.Sleep(50);
			Assert.InRange(link.BfnCount, 3, 4095);

			rt.DisconnectLink();
			// Disconnecting returns the link to ResetState, raises LosAlarmBit again and clears
			// the reset acknowledgement.
			Assert.Equal(LinkSetupState.ResetState, link.CurrentLinkState);
			Assert.Equal(SetClearBit.Set, link.LosAlarmBit);
			Assert.Equal(SetClearBit.Clear, link.AcknowledgeREReset);
		}

		[Fact]
		public void LinkStateChangesAreRelayedWithConvertedStatesUpToPassiveMode()
		{
			RETest rt = new RETest();
			LinkControl link = rt.GetLinkControl();
			List<string> changes = new List<string>();
			// The handler may run on another thread, so the list is only touched under its lock.
			link.HiddenLinkStateChanged += (s, e) => { lock (changes) changes.Add(e.GetPrevState() + ">" + e.GetCurState()); };
			link.LinkType = LinkType.Passive;
			link.TXSdiAlarmBit = SetClearBit.Set;

			rt.ConnectLink();
			// Four transitions lead from ResetState through L1Synchronization, ProtocolSetUp and
			// L2SetUp to PassiveMode.
			Wait.Until(() => { lock (changes) return changes.Count == 4; });
			Assert.Equal(LinkSetupState.PassiveMode, link.CurrentLinkState);
			// Unlike active mode, passive mode does not echo TXSdiAlarmBit, so RXSdiAlarmBit stays
			// Clear.
			Assert.Equal(SetClearBit.Clear, link.RXSdiAlarmBit);
			// Sorting makes the check independent of the order in which the events arrive; the
			// expected array is given in sorted order.
			changes.Sort();
			Assert.Equal(new[] { "L1Synchronization>ProtocolSetUp", "L2SetUp>PassiveMode", "ProtocolSetUp>L2SetUp", "ResetState>L1Synchronization" }, changes);
		}

		[Fact]
		public void SfpModulesAndTheirSerdesKeepTheirSettings()
		{
			RETest rt = new RETest();
			LinkControl link = rt.GetLinkControl();
			// Sfp1 supports every optional signal: RXLosBit is Set before connecting and Clear
			// once the link is up.
			SfpModule sfp1 = link.GetSfpModule(SfpID.Sfp1);
			Assert.True(sfp1.IsConnected());
			Assert.Equal(SetClearBit.Set, sfp1.RXLosBit);
			rt.ConnectLink();
			Assert.Equal(SetClearBit.Clear, sfp1.RXLosBit);
			Assert.Equal(SetClearBit.Clear, sfp1.TXFaultBit);
			sfp1.TransmitEnabled = false;
			sfp1.Rate = SfpRate.Reduced;
			Assert.False(sfp1.TransmitEnabled);
			Assert.Equal(SfpRate.Reduced, sfp1.Rate);

			// Sfp1 carries a PmcSerdes and Sfp2 a TlkSerdes. These casts throw if either pairing
			// changes.
			PmcSerdes pmc = (PmcSerdes)sfp1.GetSerdes();
			pmc.InternalLoopback = Loopback.On;
			pmc.Enabled = false;
			pmc.BitRate = PmcRate.R1228_8;
			pmc.EqualizationEnabled = false;
			Assert.Equal(Loopback.On, pmc.InternalLoopback);
			Assert.False(pmc.Enabled);
			Assert.Equal(PmcRate.R1228_8, pmc.BitRate);
			Assert.False(pmc.EqualizationEnabled);

			SfpModule sfp2 = link.GetSfpModule(SfpID.Sfp2);
			TlkSerdes tlk = (TlkSerdes)sfp2.GetSerdes();
			tlk.BitRate = TlkRate.R1228_8;
			Assert.Equal(TlkRate.R1228_8, tlk.BitRate);
			// The Tlk serdes of Sfp2 reports its RX LOS bit as Set in this state.
			Assert.Equal(SetClearBit.Set, tlk.SerdesRXLosBit);
		}

		[Fact]
		public void PmcAmplitudeFollowsThePreEmphasisOnOffRule()
		{
			PmcSerdes pmc = (PmcSerdes)new RETest().GetLinkControl().GetSfpModule(SfpID.Sfp1).GetSerdes();
			// Pre-emphasis starts enabled, so only the WithPreEmphasisOn amplitude can be read or
			// written, and every PreEmphasisLevel value must round-trip.
			Assert.True(pmc.PreEmphasisEnabled);
			foreach (PreEmphasisLevel level in Enum.GetValues(typeof(PreEmphasisLevel)))
			{
				pmc.AmplitudeControlWithPreEmphasisOn = level;
				Assert.Equal(level, pmc.AmplitudeControlWithPreEmphasisOn);
			}
			Assert.Throws<ApplicationException>(() => pmc.AmplitudeControlWithPreEmphasisOff);
			Assert.Throws<ApplicationException>(() => pmc.AmplitudeControlWithPreEmphasisOff = HighCurrent.Minimum);

			// Turning pre-emphasis off swaps the rule: the HighCurrent amplitude becomes usable,
			// and the pre-emphasis one throws on both get and set.
			pmc.PreEmphasisEnabled = false;
			foreach (HighCurrent current in Enum.GetValues(typeof(HighCurrent)))
			{
				pmc.AmplitudeControlWithPreEmphasisOff = current;
				Assert.Equal(current, pmc.AmplitudeControlWithPreEmphasisOff);
			}
			Assert.Throws<ApplicationException>(() => pmc.AmplitudeControlWithPreEmphasisOn);
			Assert.Throws<ApplicationException>(() => pmc.AmplitudeControlWithPreEmphasisOn = PreEmphasisLevel.XAUI46);
		}

		[Fact]
		public void SfpWithoutTheOptionalSignalsRefusesThem()
		{
			// Sfp2 is connected but supports none of the optional signals, so each getter and
			// setter throws the ApplicationException from SfpModule's Support* checks.
			SfpModule sfp2 = new RETest().GetLinkControl().GetSfpModule(SfpID.Sfp2);
			Assert.True(sfp2.IsConnected());
			Assert.Throws<ApplicationException>(() => sfp2.RXLosBit);
			Assert.Throws<ApplicationException>(() => sfp2.TXFaultBit);
			Assert.Throws<ApplicationException>(() => sfp2.TransmitEnabled);
			Assert.Throws<ApplicationException>(() => sfp2.TransmitEnabled = true);
			Assert.Throws<ApplicationException>(() => sfp2.Rate);
			Assert.Throws<ApplicationException>(() => sfp2.Rate = SfpRate.Full);
		}

		[Fact]
		public void MarkersKeepTheirSettingsAndOffsetLimitsFollowTheirEvents()
		{
			RETest rt = new RETest();
			MarkerData m1 = rt.GetMarker(MarkerID.Marker1), m2 = rt.GetMarker(MarkerID.Marker2);
			m1.OutputMode = true;
			m1.MarkerEvent = MarkerEvent.DLHyperFrame;
			m1.TimingOffset = 100;
			m1.Polarity = Polarity.Negative;
			m2.MarkerEvent = MarkerEvent.ULNodeBFrame;
			m2.TimingOffset = 7;

			Assert.True(m1.OutputMode);
			// Settings left unset default to OutputMode false and Polarity Positive.
			Assert.False(m2.OutputMode);
			Assert.Equal(MarkerEvent.DLHyperFrame, m1.MarkerEvent);
			Assert.Equal(MarkerEvent.ULNodeBFrame, m2.MarkerEvent);
			Assert.Equal(100, m1.TimingOffset);
			Assert.Equal(7, m2.TimingOffset);
			Assert.Equal(Polarity.Negative, m1.Polarity);
			Assert.Equal(Polarity.Positive, m2.Polarity);
			// The maximum offset depends on the marker's event: 255 for DLHyperFrame, 150 * 256 -
			// 1 = 38399 for ULNodeBFrame, and 0 for ULBasicFrame.
			Assert.Equal(255, m1.GetMaximumOffset());
			Assert.Equal(150 * 256 - 1, m2.GetMaximumOffset());
			m2.MarkerEvent = MarkerEvent.ULBasicFrame;
			Assert.Equal(0, m2.GetMaximumOffset());
			Assert.Equal(1, m1.GetUncertainty());

			// A negative offset throws and leaves the earlier value of 100.
			Assert.Throws<ArgumentOutOfRangeException>(() => m1.TimingOffset = -1);
			Assert.Equal(100, m1.TimingOffset);
		}
	}
}
