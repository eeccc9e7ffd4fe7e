using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Windows.Forms;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using System.Reflection;
using System.IO;

using Agilent.BasebandStudio.N5103.Link;
using Agilent.BasebandStudio.N5103.HardwareSystem;
using Agilent.BasebandStudio.N5103.CommonUtilities;
using Agilent.BasebandStudio.RuntimeC;

using Agilent.BasebandStudio.N5101A;
using Agilent.BasebandStudio.N5101A.Pci;

using Agilent.BasebandStudio.HwSystem;
using Agilent.BasebandStudio.Framework;
using Agilent.BasebandStudio.Runtime;
using Agilent.BasebandStudio.Licensing;

namespace Agilent.BasebandStudio.N5120.Remoting
{
	/// <summary>
	/// Contains all methods/properties associated with application-wide behavior.
	/// </summary>
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	[System.Runtime.InteropServices.Guid("D3E12260-5C5D-44d3-9622-6C86C152C4AB")]
	public class RETest : MarshalByRefObject, CCW.IRETest
	{
		// Variables

		private N5103.RETest _reTest;
		private Uplink _ulControl;
		private Downlink _dlControl;
		private CAndMControl _cmControl;
		private TimingMeasurement _tmControl;
		private MarkerData[] _markerControl;
		private LinkControl _linkControl;

		private MessageReportedEventHandler h;    // borrowed the "h" style from numerous .NET classes
		/// <summary>
		/// Raised whenever a message is reported on the system.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public event MessageReportedEventHandler HiddenMessageReported
		{
			add{lock(this){h+=value;}}//synchronize access to this event
			remove{lock(this){h-=value;}}//synchronize access to this event
		}

		/// <summary>Controls lifetime leasing for this class.</summary>
		/// <returns>Always returns null to make this class an infinite-lived object.</returns>
		public override object InitializeLifetimeService()
		{
			return null;
		}

		#region Declarations

		// caches frequently used serializer and attribute overrides
		private XmlSerializer  _systemSerializer=null;
		private XmlAttributeOverrides _overrides = null;
		private LicensedFeatureAttribute[] _featureAttributes = null;

		internal bool _dlDone=false;
		internal bool _ulDone=false;

		#endregion

		/// <summary>
		/// Public default consructor for the RETest class.
		/// </summary>
		public RETest()
		{
			// This runs before any controller or hardware object is created, so it comes ahead of
			// every other call into the referenced assemblies.
			AssemblyResolver.Init();

			// All the facades below wrap controllers taken from this one instance, so they share
			// its state.
			_reTest = new N5103.RETest(true);
			_reTest.GetMessageMonitorModel().OnModelChanged += new ModelChangedHandler (OnMessageModelChanged); 
			_linkControl = new LinkControl(_reTest.GetLinkController());
			_ulControl = new Uplink(_reTest.GetUplinkController());
			_dlControl = new Downlink(_reTest.GetDownlinkController());
			_cmControl = new CAndMControl(_reTest.GetCAndMController());
			_tmControl = new TimingMeasurement(_reTest.GetTMController());
			// create the marker objects/facade
			_markerControl = new MarkerData[2];
			// Both markers wrap the same marker controller and differ only by their MarkerID.
			_markerControl[0] = new MarkerData(_reTest.GetMarkerController(),MarkerID.Marker1);
			_markerControl[1] = new MarkerData(_reTest.GetMarkerController(),MarkerID.Marker2);

			// This tells the serializer that CurrentSystem.HardwareSystem may hold
			// N5101A_N5103A_HwSystem, so that concrete type can be written and read back.
			_overrides = new XmlAttributeOverrides(); 
			XmlAttributes xmlAttributes = new XmlAttributes();
			xmlAttributes.XmlElements.Add(new XmlElementAttribute(typeof(N5101A_N5103A_HwSystem)));
			_overrides.Add(typeof(CurrentSystem),"HardwareSystem",xmlAttributes);
			// The serializer is built once and cached, because the framework does not cache
			// serializers built with attribute overrides.
			_systemSerializer = new XmlSerializer(typeof(CurrentSystem),_overrides);

			// These are the features checked by GetApplicationLicensesFound, each at version
			// "1.0".
			_featureAttributes = new LicensedFeatureAttribute[3];
			_featureAttributes[0] = new LicensedFeatureAttribute("N5120A-109","1.0");
			_featureAttributes[1] = new LicensedFeatureAttribute("N5120A-145","1.0");
			_featureAttributes[2] = new LicensedFeatureAttribute("N5120A-121","1.0");

			//temp fix so that medusa works
			_reTest.SetHardwareSystem(new N5101A_N5103A_HwSystem());
		}

		#region Link Control methods

		/// <summary>
		/// Enables the N5103A physical transmit and receive data bus and indicates that the N5103A is in an active state.
		/// </summary>
		public void ConnectLink()
		{
			_reTest.ConnectLink();
		}

		/// <summary>
		/// Disables the N5103A physical transmit and receive data bus and indicates that the N5103A is in an idle state.
		/// </summary>
		public void DisconnectLink()
		{
			_reTest.DisconnectLink();
		}
		#endregion

		#region Marker Control methods and properties

		/// <summary>
		/// Gets one of the markers
		/// </summary>
		/// <param name="id">Indicates which marker is desired.</param>
		/// <returns>Marker object.</returns>
		public MarkerData GetMarker(MarkerID id)
		{
			// Any id other than Marker1 selects the second marker.
			if (id == MarkerID.Marker1)
				return _markerControl[0];
			else
				return _markerControl[1];
		}
		#endregion

		#region Playback and recording controls methods and properties

		/// <summary>
		/// Starts transmitting and receiving CPRI stream
		/// </summary>
		public void Start()
		{
			_reTest.Start();
		}

		/// <summary>
		/// Stops transmitting and receiving CPRI stream
		/// </summary>
		public void Stop()
		{
			_reTest.Stop();
		}
		#endregion

		/// <summary>
		/// Exits the RE Test and frees its resources.
		/// </summary>
		[Browsable (false)] //Hide from JScript client!!
		public void Exit()
		{
			_reTest.Exit();
		}

		#region Subsystem control methods

		/// <summary>
		///  Auto detects all N5101A PCI resources installed on the system.
		/// </summary>
		public string[] AutoDetectN5101A()
		{
			//Discover all N5101A resources
			N5101A.N5101AResourceList resources = N5101AExplorer.Discover();

			//if no resources found, return null
			int count = resources.Count;
			// Nothing found gives null, not an empty array; Main relies on this.
			if (count == 0)
				return null;

			string[] names = new string[count];
			int i = 0;
			//collect the name of each N5101A resource found
			foreach (N5101A.N5101AResource res in resources)
			{
				// Names come in the enumeration order of the resource list.
				names[i++] = res.Name;
			}
			return names;
		}

		/// <summary>
		/// Sets the N5101A PCI card with the specified resource id to be the current hardware system. 
		/// This call must be made, at least once, for the RE Test to function.
		/// </summary>
		/// <remarks>
		/// Make sure that the RE Test is in an inactive state when calling this method.
		/// </remarks>
		/// <param name="id">N5101A PCI card resource id. Use the AutoDetectN5101A() call to determine the list of resource ids.</param>
		public void SetHardwareSystem(string id)
		{
			//We cannot mess with the hardware system while the link is connected or when the systems are playing
			if (_reTest.IsLinkConnected() || this._reTest.IsPlaying())
				throw new ApplicationException("To set a new hardware system, please disconnect the link first.");

			// The state check runs before the null check, so a connected link is reported first
			// even when id is null.
			if (id == null)
				throw new System.ArgumentException("The N5101A PCI card id is not specified");

			// The current system is signalled before the new id is looked up, so this happens even
			// when the lookup or a test below fails.
			N5101A_N5103A_HwSystem hw = _reTest.GetHardwareSystem();
			if (hw != null)
				hw.OnN5101A_N5103A_HwSystemEvent(true);

			//see if this N5101A resource is valid
			N5101AResource res = N5101AExplorer.Find(id);
			if (res == null)
				throw new System.ArgumentException("Unable to find the specified N5101A PCI card on the current system.");

			//create a new hardware system
			N5101A_N5103A_HwSystem newHw = new N5101A_N5103A_HwSystem("N5101A/N5103 system", res);
		
			//test N5101A connection
			if (!newHw.TestN5101AConnection())
				throw new ApplicationException("N5101A IO connection test failed");

			//test N5103A connection
			if (!newHw.TestN5103AConnectionNoDramTest())
				throw new ApplicationException("N5103A IO connection test failed");
			
			// The tests run in this order, and the first failure throws. _reTest keeps its old
			// system unless all three pass.
			if (newHw.TestForDram() == DramSize.DramNotFound)
				throw new ApplicationException("DRAM not found on the N5101A PCI card");

			try
			{
				_reTest.SetHardwareSystem(newHw);
			}
			catch(N5103.InvalidLicenseException e)
			{
				// A license failure reaches callers as LicensingFailedException, carrying the same
				// message.
				throw new LicensingFailedException(e.Message);
			}
		}
		#endregion

		#region Main method for Console test

		private static void Main()
		{
			RETest jsRETest = new RETest();
			// The handler is added to the backing field directly, which bypasses the locked add
			// accessor.
			jsRETest.h += new MessageReportedEventHandler(OnMessageReported);
			string[] li = jsRETest.AutoDetectN5101A();
			if (li == null)
				throw new ApplicationException("N5101A not detected.");

			// The first card detected is used.
			jsRETest.SetHardwareSystem(li[0]);
			jsRETest.Reset();
			// ---------------- Setup uplink now --------------
			Uplink uplink = jsRETest.GetUplink();
			//setup the storage location
			uplink.DestinationType = N5120.Remoting.DestinationType.File;
			//set up listener for the UL completed event
			uplink.HiddenULCompleted +=new ULCompletedEventHandler(jsRETest.uplink_ULCompletedEvent);
			//Get the current storage location to set filename
			HardDisk destination = uplink.GetCurrentDestination() as HardDisk;

			//Screen shot save file is need before capture perform
			destination.DiskFile="N5120_capture.bin";
			// ---------------- End of Setting up of uplink now --------------

			// ---------------- Setup downlink now --------------
			Downlink downlink = jsRETest.GetDownlink();
			
			//set up listener for the DL completed event
			downlink.HiddenDLCompleted +=new DLCompletedEventHandler(jsRETest.downlink_DLCompletedEvent);
			downlink.SampleWidth = 16;
			downlink.FramePackingType = FramePacking.Packed;
			downlink.GetACData(0).SetInputWaveformFile ("V:/enigma/N5103AppSolution/bin/Debug/util/RAMP.wfm",WaveformType.Wcdma);
			downlink.GetACData(0).IsEnabled = true;

			jsRETest.UplinkOpState = true;
			jsRETest.DownlinkOpState = true;

			// ---------------- End of Setting up of downlinknow --------------
			jsRETest.ConnectLink();
			Console.WriteLine(jsRETest.GetLinkControl().CurrentLinkState);
			jsRETest.Start();

			//wait for download to complete
			while (!jsRETest._dlDone)
				System.Threading.Thread.Sleep(1000);

			// Both flags must be set by the completion handlers before Stop is reached; each loop
			// polls once a second.
			while (!jsRETest._ulDone)
				System.Threading.Thread.Sleep(1000);

			//stop the actual recording
			jsRETest.Stop();

		}

		internal static void OnMessageReported(object sender, MessageReportedEventArgs e)
		{
			Console.WriteLine("***************************************");
			Console.WriteLine(e.MessageType);
			Console.WriteLine(e.TimeStamp);
			Console.WriteLine(e.Message);
			Console.WriteLine("***************************************");
		}

		internal void downlink_DLCompletedEvent(object sender, EventArgs e)
		{
			_dlDone = true;
			Console.WriteLine("Downlink completed!!!");
		}
		internal void uplink_ULCompletedEvent(object sender, EventArgs e)
		{
			_ulDone = true;
			Console.WriteLine("Uplink completed!!!");
		}

		#endregion

		#region Quick Setup and document support methods

		private void OpenFileHelper(string filename, bool IsQuickSetup)
		{
			XmlTextReader r = new XmlTextReader(filename); 
			// External DTDs and entities are not resolved while loading the file.
			r.XmlResolver = null;
			XmlDocument d = new XmlDocument();

			try
			{
				d.Load(r);

				// The expected layout is the one SaveQuickSetup writes: Application/Framework with
				// CurrentSystem and CurrentComponent.
				XmlNode nodeApp = d.SelectSingleNode("//Application");
				XmlNode nodeFramework = nodeApp.SelectSingleNode("Framework");
				XmlNode nodeSystem = nodeFramework.SelectSingleNode("CurrentSystem");
				XmlNodeReader nrSystem = new XmlNodeReader(nodeSystem);   
				
				CurrentSystem currentSystem = _systemSerializer.Deserialize(nrSystem) as CurrentSystem;
				XmlNode nodeComponent = nodeFramework.SelectSingleNode("CurrentComponent");
				// Only the first child of CurrentComponent is read. With no children, reader is
				// null and no component settings are imported.
				XmlReader reader = nodeComponent.ChildNodes.Count>0 ? new XmlNodeReader(nodeComponent.ChildNodes[0]) : null;

				// Only a quick setup replaces the hardware system. A settings file deserializes
				// the system but does not apply it.
				if (IsQuickSetup)
				{
					//temporary fix: force status thread to dispose otherwise operation will throw an exception
					_reTest.DisposeHwStatusThread();

					//Perform I/O connection test
					currentSystem.HardwareSystem.TestIOConnections();
					// The IO test runs before this call, so a system whose test throws is never
					// installed.
					_reTest.SetHardwareSystem(currentSystem.HardwareSystem as N5101A_N5103A_HwSystem);
				}

				//Deserialize
				if (reader==null) return; //no component settings to import
				reader.MoveToContent();
				if (reader.HasAttributes)
				{
					// These moves end with MoveToElement, so the reader is back on the component
					// element. The Name and Version attributes are not passed on.
					reader.MoveToFirstAttribute();
					reader.MoveToNextAttribute(); //ignore name and version
					reader.MoveToElement();
				}
				// This steps inside the component element, so Import starts at its content and not
				// at the wrapper SaveQuickSetup writes.
				reader.Read();
				_reTest.Import(reader);
			}
			catch (Exception e)
			{
				// Only a root-level parse error is reported as an invalid settings file. The match
				// is on the message text, ignoring case; every other exception goes to the caller.
				if (e is XmlException && e.Message.IndexOf("data at the root level is invalid", StringComparison.OrdinalIgnoreCase)>=0)
					throw new Exception(filename+" is an invalid Settings File");
				else
					throw e;
			}
			finally
			{
				if (r!=null) r.Close();
			}
		}

		/// <summary>
		/// Opens a Quick Setup file which configures the current hardware system and 
		/// the RE Test 'N5103' component.
		/// </summary>
		/// <remarks>This method cannot be executed when the playback or recording is operating.</remarks>
		/// <param name="filename">The full path name of the Quick Setup file.</param>
		public void OpenQuickSetup(string filename)
		{
			if (_reTest.IsLinkConnected() || _reTest.IsPlaying())
				throw new ApplicationException("To load a quick setup file, please disconnect the link first.");
				
			OpenFileHelper(filename, true);
		}

		/// <summary>
		/// Saves a Quick Setup file which configures the current hardware system and the
		/// RE Test 'N5103' component.
		/// </summary>
		/// <param name="filename">The full path name of where to save the Quick Setup file.</param>
		public void SaveQuickSetup(string filename)
		{
			// A bare file name has no directory part, so nothing is created for it.
			string directory = Path.GetDirectoryName(filename);
			if (!String.IsNullOrEmpty(directory) && !Directory.Exists(directory))
				Directory.CreateDirectory(directory);
         
			// The file is created or overwritten here, before anything is written to it.
			XmlTextWriter w = new XmlTextWriter(filename,System.Text.Encoding.UTF8); 
			try
			{
				w.Formatting = Formatting.Indented; 
				w.Indentation = 4; 

				//start the doc          
				w.WriteStartDocument(true);
				w.WriteStartElement("Application");
				w.WriteAttributeString("Name", "Agilent Baseband Studio for CPRI RE Test");
				string version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
				w.WriteAttributeString("Version", version);
				w.WriteStartElement("Framework");
				w.WriteAttributeString("SerializationVersion", "1.0");

				//save the system object
				CurrentSystem cSystem = new CurrentSystem();
				cSystem.Function = "CPRI RE Test Demo";
				cSystem.HardwareSystem = _reTest.GetHardwareSystem(); 
				// The single empty namespace stops the serializer from adding its default xsi and
				// xsd declarations.
				_systemSerializer.Serialize(w, cSystem,new XmlSerializerNamespaces(new XmlQualifiedName[] {new XmlQualifiedName("")}));

				//save the application stuff
				w.WriteStartElement("CurrentComponent");
				// The Name and Version attributes written here are the ones OpenFileHelper skips.
				w.WriteStartElement("N5103Component");
				w.WriteAttributeString("Name", "N5103 Component");
				w.WriteAttributeString("Version", "1.0.0.0");
				_reTest.Export(w);
				// These close, in order, N5103Component, CurrentComponent, Framework and
				// Application.
				w.WriteEndElement();
				w.WriteEndElement();

				w.WriteEndElement();
				w.WriteEndElement();
				w.Close();
			}
			catch
			{
				// On any failure the half-written file is deleted, so no partial settings file is
				// left behind.
				if (w!=null){
					w.Close();
					if (File.Exists(filename)) File.Delete(filename);
				}
				// A bare throw keeps the original stack trace.
				throw;
			}
		}

		/// <summary>
		/// Opens a Settings file which configures the current hardware system and 
		/// the RE Test 'N5103' component.
		/// </summary>
		/// <remarks>This method cannot be executed when the playback or recording is operating.</remarks>
		/// <param name="filename">The full path name of the Settings file.</param>
		public void OpenSettingsFile(string filename)
		{
			if (_reTest.IsLinkConnected() || _reTest.IsPlaying())
				throw new ApplicationException("To load a settings file, please disconnect the link first.");

			OpenFileHelper(filename, false);
		}

		/// <summary>
		/// Saves a Settings file which configures the current hardware system and the
		/// RE Test 'N5103' component.
		/// </summary>
		/// <param name="filename">The full path name of where to save the Settings file.</param>
		public void SaveSettingsFile(string filename)
		{
			// Settings files use the same format as quick setups; they differ only in how they are
			// opened.
			SaveQuickSetup(filename);
		}

		///<summary>
		/// Resets the HW system
		/// </summary>
		public void Reset()
		{
			//Cannot do this if the link is connected or if the system is playing
			if (_reTest.IsLinkConnected() || this._reTest.IsPlaying())
				throw new ApplicationException("To reset the settings, please disconnect the link first.");

			_reTest.Reset();
		}

		#endregion

		#region Control subsystem methods

		/// <summary>
		/// Gets the C&M Control object of the HW/SW system.
		/// </summary>
		/// <returns>The C&M Control object.</returns>
		public CAndMControl GetCAndMControl()
		{
			return _cmControl;
		}

		/// <summary>
		/// Gets the Downlink object of the HW/SW system.
		/// </summary>
		/// <returns>The Downlink object.</returns>
		public Downlink GetDownlink()
		{
			return _dlControl;
		}

		/// <summary>
		/// Gets the Uplink object of the HW/SW system.
		/// </summary>
		/// <returns>The Uplink object.</returns>
		public Uplink GetUplink()
		{
			return _ulControl;
		}

		/// <summary>
		/// Gets the Timing Measurement object of the HW/SW system.
		/// </summary>
		/// <returns>The Timing Measurement object.</returns>
		public TimingMeasurement GetTimingMeasurement()
		{
			return _tmControl;
		}

		/// <summary>
		/// Gets the Link Control object of the HW/SW system.
		/// </summary>
		/// <returns>The Link Control object.</returns>
		public LinkControl GetLinkControl()
		{
			return _linkControl;
		}
		#endregion

		#region Public methods

		/// <summary>
		/// Gets all the application Licenses found on the current system. 
		/// </summary>
		/// <remarks>Returns an empty array if none is found.</remarks>
		public string[] GetApplicationLicensesFound()
		{
			//Construct array of attributes
			string[] features = new string[_featureAttributes.Length];
			for (int i=0;i<_featureAttributes.Length;i++)
			{
				features[i] = _featureAttributes[i].featureValue;
			}

			//Get license folders
			string[] baseLicDir = new String[0];
			try
			{
				// If the license folder is missing or cannot be read, the list stays empty and an
				// empty array is returned.
				baseLicDir = Directory.GetDirectories(FlexLM.LicenseDirectoryBase);
			}
			catch{}
			
			ArrayList li = new ArrayList();
			FlexLM flexLM = FlexLM.Instance;
			foreach (string id in baseLicDir)
			{
				// Any folder whose path contains "Demo" (case-sensitive) is skipped.
				if (id.IndexOf("Demo")>=0)
					continue;

				FeatureInfo[] fInfo = flexLM.GetFeatureInfo(id, features);
				if (fInfo != null)
				{
					foreach (FeatureInfo feature in fInfo)
					{
						// One entry is made per feature found, for example "Feature:X, Baseband
						// ID:Y, Description:Z".
						string res = "Feature:"+feature.Feature+", Baseband ID:" + feature.ID+ ", Description:" + feature.VendorInfo;
						li.Add(res);
					}
				}
			}
			return li.ToArray(typeof(string)) as string[];
		}

		#endregion

		#region Operation States and Options Settings

		/// <summary>
		/// Gets/sets the Uplink operation state. Default is true.
		/// </summary>
		public bool UplinkOpState
		{
			get { return _reTest.UplinkOpState; }
			set 
			{ 
				_reTest.UplinkOpState = value; 
			}
		}

		/// <summary>
		/// Gets/sets the downlink operation state. Default is true.
		/// </summary>
		public bool DownlinkOpState
		{
			get { return _reTest.DownlinkOpState; }
			set 
			{ 
				_reTest.DownlinkOpState = value;
			}
		}

		/// <summary>
		/// Gets/sets the Timing Measurement operation state. Default is true.
		/// </summary>
		public bool TimingMeasurementOpState
		{
			get { return _reTest.TimingMeasurementOpState; }
			set 
			{ 
				_reTest.TimingMeasurementOpState = value;
			}
		}
		#endregion

		#region Private Properties

		private string ApplicationDirectory
		{
			get
			{
				string appDir = "";
				Assembly assm = Assembly.GetCallingAssembly();
				// An assembly loaded from the Global Assembly Cache has no application directory,
				// so no default path can be derived.
				if (assm.GlobalAssemblyCache)
					throw new ApplicationException(AssemblyName.GetAssemblyName(assm.Location).Name + ".dll is located in the Global Assembly Cache and a default application directory has not been defined.");
				else
					appDir = Path.GetDirectoryName(assm.Location);
				return appDir;
			}
		}

		private string QuickSetupPath
		{
			get
			{
				return Path.Combine(ApplicationDirectory,"Quick Setups"); 
			}
		}
		private string QuickSetupExtension
		{
			get
			{
				return "QuickSetup";
			}
		}

		/// <summary>
		/// For example, "TempForSelfTests" becomes "&lt;app dir&gt;/Quick
		/// Setups/TempForSelfTests.QuickSetup".
		/// </summary>
		private string GetQuickSetupFullName(string name)
		{
			string s = GetQuickSetupShortName(name);
			s = Path.Combine(QuickSetupPath,s);
			s = Path.ChangeExtension(s,QuickSetupExtension);
			return s;
		}
		private static string GetQuickSetupShortName(string name)
		{
			// For example, "C:\dir\name.xml" becomes "name".
			string s = Path.GetFileNameWithoutExtension(name);
			s = Path.GetFileName(s);
			return s;
		}
		#endregion

		#region Basic/Diagnostic Test methods

		/// <summary>
		/// Perform a basic test on the communcation between the N5120A Remote Test Point set and the N5101A hardware system.
		/// </summary>
		/// <returns>True if the tests are successful, false otherwise.</returns>
		public bool RunBasicTest()
		{
			if (_reTest.IsSimulated()) 
				throw new System.ApplicationException("The system is simulated");
			if (_reTest.IsLinkConnected() || _reTest.IsPlaying())
				throw new System.ApplicationException("Please disconnect the link before running a basic test (call RETest.DisconnectLink())");

			bool retVal = true;
			string fn = "";

			try
			{
				// The current setup is saved under a fixed name and reloaded afterwards through
				// OpenQuickSetup, which also re-tests and re-installs the hardware system.
				fn = GetQuickSetupFullName("TempForSelfTests");

				//Get the current configuration (we will be loading quick setup data into the system temporarily, so we need to save out the current setup
				SaveQuickSetup(fn);

				//Get the current hardware system
				N5101A_N5103A_HwSystem hw = _reTest.GetHardwareSystem();
				hw.OnN5101A_N5103A_HwSystemEvent(true);

				//Run the connection tests
				retVal = hw.TestN5101AConnection() && hw.TestN5103AConnectionNoDramTest();

				//Reload the original configuration
				OpenQuickSetup(fn);
			}
			catch(Exception e)
			{
				throw new Exception ("Error in running basic test", e);
			}
			finally
			{
				// This runs whether the test succeeds or fails, so the temporary file does not
				// remain.
				if (File.Exists(fn))
					File.Delete(fn);
			}
			return retVal;
		}

		/// <summary>
		/// <para>Perform a diagnostic test on the communcation between the N5120A Remote Test Point set and the N5101A hardware system.</para>
		/// <para>Return Values: 0 - no error
		/// 100 - the system is simulated, 
		/// 101 - failed N5101A connection test, 
		/// 102 - no DRAM detected on the N5101A, 
		/// 103 - failed N5103A IO connection test, 
		/// 104 - "3 LED flash" sequence test failed (normally not a serious problem),
		/// 105 - please disconnect the link before running a diagnostic test (call RETest.DisconnectLink())</para>
		/// </summary>
		/// <returns>See <see cref="Remoting.RETest.RunDiagnosticTest"/></returns>
		public int RunDiagnosticTest()
		{
			// Codes 100 and 105 are returned before any setup is saved or any hardware is touched.
			if (_reTest.IsSimulated()) 
				return 100;
			if (_reTest.IsLinkConnected() || _reTest.IsPlaying())
				return 105;

			string fn = "";
			int retVal = 0;//all tests went fine...
			try
			{
				fn = GetQuickSetupFullName("TempForSelfTests");

				//Get the current configuration (we will be loading quick setup data into the system temporarily
				SaveQuickSetup(fn);

				//Get the current hardware system
				N5101A_N5103A_HwSystem hw = _reTest.GetHardwareSystem();
				hw.OnN5101A_N5103A_HwSystemEvent(true);

				//Run the tests one after the other
				bool n5101AConnected = hw.TestN5101AConnection();
				if (!n5101AConnected) 
					retVal = 101; //N5101A IO connection test failed
				else
				{
					DramSize dram = hw.TestForDram();
					if (dram == DramSize.DramNotFound) 
						retVal = 102; //N5101A DRAM not found
					else
					{
						bool n5103AConnected = hw.TestN5103AConnectionNoDramTest();
						if (!n5103AConnected) 
							retVal = 103; //N5103A IO connection test failed
						else
						{
							bool s = hw.RunSelfTests();
							if (!s) 
								retVal = 104; //User interface self test failed
						}
					}
				}
				//Reload the original configuration
				OpenQuickSetup(fn);
			}
			catch(Exception e)
			{
				throw new Exception ("Error in running diagnostic test", e);
			}
			finally
			{
				if (File.Exists(fn))
					File.Delete(fn);
			}
			return retVal;
		}
		#endregion

		#region Other Properties
		private N5101A.Pci.PciMercuryAddress N5101AAddress
		{
			get
			{
				return null;
			}
		}
		#endregion

		#region Iternal Methods

		//Handles the MessagePosted event
		private void OnMessageModelChanged(object sender, EventArgs e)
		{
			if (e is MessagePostedEventArgs)
			{
				N5103.CommonUtilities.Message message = (e as MessagePostedEventArgs).GetMessage();
				// A local copy is taken so that a concurrent remove cannot change the list between
				// the null check and the loop.
				MessageReportedEventHandler subscribers = h;
				if (subscribers != null)
				{
					MessageReportedEventArgs args = new MessageReportedEventArgs(message);
					foreach (MessageReportedEventHandler handler in subscribers.GetInvocationList())
					{
						try
						{
							// Each subscriber is called asynchronously, so a slow or unreachable
							// client does not hold up the others. The handler is passed as state
							// so the callback can remove it.
							handler.BeginInvoke(this, args, new AsyncCallback(MessageReportedResultsReturned), handler); 
						} 
						catch(Exception ex)
						{
							Console.WriteLine(ex.Message);
							Console.WriteLine("Remove delegate:" + handler);
							// Removing here is allowed because GetInvocationList returned a
							// separate array.
							HiddenMessageReported -= handler;
						}
					}
				}
			}
		}

		private void MessageReportedResultsReturned (IAsyncResult iar) 
		{ 
			MessageReportedEventHandler client = (MessageReportedEventHandler) iar.AsyncState;
			try 
			{ 
				// EndInvoke rethrows whatever the handler threw, and that subscriber is then
				// dropped from the event.
				client.EndInvoke(iar); 
			} 
			catch (Exception ex) 
			{ 
				Console.WriteLine(ex.Message);
				Console.WriteLine("Remove delegate:" + client);
				HiddenMessageReported -= client; 
			}
		}
		#endregion
	}
}
