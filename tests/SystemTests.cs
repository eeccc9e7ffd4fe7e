/*
 * Exercises RETest in-process: card detection and selection through the N5101A_CARDS variable,
 * licence refusals, quick setup and settings round-trips against Reset defaults, refusals while
 * the link is connected, licence search in an empty directory, self-tests, Exit, and the private
 * Main called by reflection. Several tests end with RunDiagnosticTest returning 100 or a Reset,
 * showing the object still works after the refused calls.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace Agilent.BasebandStudio.N5120.Remoting.Tests
{
	// The stand-in's settings are environment variables: the tests that set them run in this one class.
	public class SystemTests
	{
		/// <summary>
		/// Clearing the variable in finally keeps a failed assertion from leaving cards visible to
		/// later tests; setting it to null removes it.
		/// </summary>
		private static void WithCards(string cards, Action action)
		{
			Environment.SetEnvironmentVariable("N5101A_CARDS", cards);
			try { action(); }
			finally { Environment.SetEnvironmentVariable("N5101A_CARDS", null); }
		}

		[Fact]
		public void CardsAreDetectedAndSelectingOneNeedsTheLicence()
		{
			RETest rt = new RETest();
			// With no cards listed, detection returns null, not an empty array.
			Assert.Null(rt.AutoDetectN5101A());
			WithCards("CARD0;CARD1", () =>
			{
				Assert.Equal(new[] { "CARD0", "CARD1" }, rt.AutoDetectN5101A());
				// A listed card fails only on the licence, while an unlisted name or null is an
				// argument error.
				Assert.Throws<LicensingFailedException>(() => rt.SetHardwareSystem("CARD1"));
				Assert.Throws<ArgumentException>(() => rt.SetHardwareSystem("CARD2"));
				Assert.Throws<ArgumentException>(() => rt.SetHardwareSystem(null));
				rt.ConnectLink();
				// Once the link is connected, even a listed card is refused with
				// ApplicationException.
				Assert.Throws<ApplicationException>(() => rt.SetHardwareSystem("CARD0"));
			});
			Assert.Equal(100, rt.RunDiagnosticTest());
		}

		[Fact]
		public void QuickSetupNamingACardIsRefusedUnlessItIsListedAndLicensed()
		{
			RETest rt = new RETest();
			string file = Path.GetTempFileName();
			rt.SaveQuickSetup(file);
			// Swaps the empty HardwareSystem element of a freshly saved file for one naming CARD0,
			// so loading it must select that card.
			File.WriteAllText(file, File.ReadAllText(file).Replace("<HardwareSystem />", "<HardwareSystem><CardName>CARD0</CardName></HardwareSystem>"));
			Assert.Throws<ApplicationException>(() => rt.OpenQuickSetup(file));
			// With CARD0 listed, loading gets past the missing-card refusal and stops at the
			// licence, with an N5103 exception type rather than LicensingFailedException.
			WithCards("CARD0", () => Assert.Throws<N5103.InvalidLicenseException>(() => rt.OpenQuickSetup(file)));
			Assert.Equal(100, rt.RunDiagnosticTest());
		}

		[Fact]
		public void QuickSetupAndSettingsFilesRestoreWhatWasSavedAndResetRestoresDefaults()
		{
			RETest rt = new RETest();
			// The GUID folder is never created here, so saving must create it.
			string quickSetup = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "a.QuickSetup");
			string settings = Path.GetTempFileName();
			rt.DownlinkOpState = false;
			// Every value set here differs from the default asserted after Reset, so each later
			// check can tell a restored value from a default.
			rt.GetDownlink().GetACData(5).SetInputWaveformFile("five.wfm", WaveformType.Wcdma);
			rt.GetDownlink().GetACData(5).PowerScaling = 0.25;
			rt.GetLinkControl().LinkType = LinkType.Passive;
			rt.GetMarker(MarkerID.Marker2).TimingOffset = 9;
			rt.GetCAndMControl().CAndMBitRate = 480;
			rt.GetUplink().DestinationType = DestinationType.Ber;
			rt.SaveQuickSetup(quickSetup);
			Assert.Contains("Version=\"1.3.6.0\"", File.ReadAllText(quickSetup));

			rt.Reset();
			Assert.True(rt.DownlinkOpState);
			Assert.Null(rt.GetDownlink().GetACData(5).GetInputWaveformFile());
			Assert.Equal(1.0, rt.GetDownlink().GetACData(5).PowerScaling);
			Assert.Equal(LinkType.Active, rt.GetLinkControl().LinkType);
			Assert.Equal(0, rt.GetMarker(MarkerID.Marker2).TimingOffset);
			Assert.Equal(960, rt.GetCAndMControl().CAndMBitRate);
			Assert.Equal(DestinationType.File, rt.GetUplink().DestinationType);
			// Saved after Reset, this file holds defaults; opening it later must undo the quick
			// setup loaded in between.
			rt.SaveSettingsFile(settings);

			rt.OpenQuickSetup(quickSetup);
			Assert.False(rt.DownlinkOpState);
			Assert.Equal("five.wfm", rt.GetDownlink().GetACData(5).GetInputWaveformFile());
			Assert.Equal(WaveformType.Wcdma, rt.GetDownlink().GetACData(5).GetInputWaveformType());
			Assert.Equal(0.25, rt.GetDownlink().GetACData(5).PowerScaling);
			Assert.Equal(LinkType.Passive, rt.GetLinkControl().LinkType);
			Assert.Equal(9, rt.GetMarker(MarkerID.Marker2).TimingOffset);
			Assert.Equal(480, rt.GetCAndMControl().CAndMBitRate);
			Assert.Equal(DestinationType.Ber, rt.GetUplink().DestinationType);

			rt.OpenSettingsFile(settings);
			Assert.True(rt.DownlinkOpState);
			Assert.Equal(LinkType.Active, rt.GetLinkControl().LinkType);
		}

		[Fact]
		public void FilesAndResetAreRefusedWhenInvalidOrWithTheLinkConnected()
		{
			RETest rt = new RETest();
			string invalid = Path.GetTempFileName();
			File.WriteAllText(invalid, "not a settings file");
			// Assert.Throws requires exactly Exception, not a subclass, and the message is the
			// path followed by the fixed text.
			Exception e = Assert.Throws<Exception>(() => rt.OpenSettingsFile(invalid));
			Assert.Equal(invalid + " is an invalid Settings File", e.Message);

			string saved = Path.GetTempFileName();
			rt.SaveSettingsFile(saved);
			// With the link connected, even a valid file and Reset are refused.
			rt.ConnectLink();
			Assert.Throws<ApplicationException>(() => rt.OpenQuickSetup(saved));
			Assert.Throws<ApplicationException>(() => rt.OpenSettingsFile(saved));
			Assert.Throws<ApplicationException>(() => rt.Reset());
		}

		[Fact]
		public void NoLicenceIsFoundOnThisSystem()
		{
			string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			// Neither empty subdirectory yields a licence, so the list comes back empty.
			Directory.CreateDirectory(Path.Combine(dir, "US12345678"));
			Directory.CreateDirectory(Path.Combine(dir, "Demo"));
			Environment.SetEnvironmentVariable("N5120_LICENSE_DIR", dir);
			try { Assert.Empty(new RETest().GetApplicationLicensesFound()); }
			finally { Environment.SetEnvironmentVariable("N5120_LICENSE_DIR", null); }
		}

		[Fact]
		public void SelfTestsSayTheSystemIsSimulated()
		{
			RETest rt = new RETest();
			ApplicationException e = Assert.Throws<ApplicationException>(() => rt.RunBasicTest());
			Assert.Contains("simulated", e.Message);
			Assert.Equal(100, rt.RunDiagnosticTest());
		}

		[Fact]
		public void ExitStopsPlayingAndDropsTheLink()
		{
			RETest rt = new RETest();
			// Exit must stop playing and return the link to ResetState; the final Reset then
			// succeeds, whereas it is refused while the link is connected.
			rt.UplinkOpState = false;
			rt.ConnectLink();
			rt.Start();
			rt.Exit();
			Assert.Equal(LinkSetupState.ResetState, rt.GetLinkControl().CurrentLinkState);
			rt.Reset();
		}

		[Fact]
		public void AuthorsConsoleTestStopsWithoutACardAndAtTheLicenceWithOne()
		{
			// Main is private, static and parameterless, so it is called through reflection with
			// null arguments, and its exceptions arrive wrapped in TargetInvocationException.
			MethodInfo main = typeof(RETest).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
			TargetInvocationException e = Assert.Throws<TargetInvocationException>(() => main.Invoke(null, null));
			Assert.Equal("N5101A not detected.", e.InnerException.Message);
			WithCards("CARD0", () =>
			{
				e = Assert.Throws<TargetInvocationException>(() => main.Invoke(null, null));
				Assert.IsType<LicensingFailedException>(e.InnerException);
			});
		}
	}
}
