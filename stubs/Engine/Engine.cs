// Stand-in for the maker's runtime: the N5103 RE Test engine, which plays an N5103A module on a simulated
// CPRI link whose RE loops the downlink back to the uplink. The real engine cannot be had.
// Its settings file part (Export/Import) is one <N5103Settings> element holding an element a settings
// holder, with an attribute a setting.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml;
using Agilent.BasebandStudio.Licensing;
using Agilent.BasebandStudio.N5103.CAndM;
using Agilent.BasebandStudio.N5103.CommonUtilities;
using Agilent.BasebandStudio.N5103.Downlink;
using Agilent.BasebandStudio.N5103.FrameBuilder;
using Agilent.BasebandStudio.N5103.Hardware;
using Agilent.BasebandStudio.N5103.HardwareSystem;
using Agilent.BasebandStudio.N5103.Link;
using Agilent.BasebandStudio.N5103.Marker;
using Agilent.BasebandStudio.N5103.TimingMeasurement;
using Agilent.BasebandStudio.N5103.Uplink;
using Agilent.BasebandStudio.Runtime;

namespace Agilent.BasebandStudio.N5103
{
	public class InvalidLicenseException : Exception { public InvalidLicenseException(string m) : base(m) { } }

	public class RETest
	{
		private static readonly string[] Features = { "N5120A-109", "N5120A-145", "N5120A-121" };
		private readonly MessageMonitorModel _messages = new MessageMonitorModel();
		private readonly LinkController _link = new LinkController();
		private readonly MarkerController _markers = new MarkerController();
		private readonly DownlinkController _dl = new DownlinkController();
		private readonly UplinkController _ul;
		private readonly CAndMController _cm;
		private readonly TMController _tm = new TMController();
		private N5101A_N5103A_HwSystem _hw;
		private bool _playing;

		public RETest(bool b)
		{
			_ul = new UplinkController(_link);
			_cm = new CAndMController(_link);
		}

		public bool UplinkOpState { get; set; } = true;
		public bool DownlinkOpState { get; set; } = true;
		public bool TimingMeasurementOpState { get; set; } = true;

		public MessageMonitorModel GetMessageMonitorModel() { return _messages; }
		public LinkController GetLinkController() { return _link; }
		public MarkerController GetMarkerController() { return _markers; }
		public DownlinkController GetDownlinkController() { return _dl; }
		public UplinkController GetUplinkController() { return _ul; }
		public CAndMController GetCAndMController() { return _cm; }
		public TMController GetTMController() { return _tm; }

		public N5101A_N5103A_HwSystem GetHardwareSystem() { return _hw; }

		// A card's system needs the N5120A licence on that card.
		public void SetHardwareSystem(N5101A_N5103A_HwSystem hw)
		{
			if (hw.CardName != null && FlexLM.Instance.GetFeatureInfo(hw.CardName, Features).Length == 0)
				throw new InvalidLicenseException("No N5120A licence was found for the N5101A card " + hw.CardName + ".");
			_hw = hw;
		}

		public bool IsSimulated() { return _hw == null || _hw.CardName == null; }

		// The simulated hardware has no status thread.
		public void DisposeHwStatusThread() { }

		public bool IsLinkConnected() { return _link.IsUp; }

		public void ConnectLink()
		{
			_link.Connect();
			_messages.Post(MessageType.Info, "Link connected: " + _link.CurrentState);
		}

		public void DisconnectLink()
		{
			_link.Disconnect();
			_messages.Post(MessageType.Info, "Link disconnected");
		}

		public bool IsPlaying() { return _playing; }

		public void Start()
		{
			if (!_link.IsUp)
				throw new InvalidOperationException("Connect the link before starting.");
			_playing = true;
			_messages.Post(MessageType.Info, "Playing started");

			short[][] played = new short[FrameBuilder.FrameBuilder.MAX_NUM_CARRIERS][];
			if (DownlinkOpState)
			{
				for (int i = 0; i < played.Length; i++)
				{
					ACData carrier = _dl.GetCarrier(i);
					if (!carrier.IsEnabled)
						continue;
					try
					{
						if (carrier.WaveformData == null)
							throw new InvalidOperationException("no waveform is set");
						played[i] = carrier.WaveformData.ReadSamples();
					}
					catch (Exception e)
					{
						_messages.Post(MessageType.Error, "Downlink carrier " + i + ": " + e.Message);
					}
				}
				_dl.Completed();
			}
			if (UplinkOpState)
			{
				try { _ul.Record(played[_ul.AntennaCarrierID]); }
				catch (Exception e) { _messages.Post(MessageType.Error, "Uplink: " + e.Message); }
			}
			if (TimingMeasurementOpState)
				_tm.Measure();
		}

		public void Stop()
		{
			if (!_playing)
				return;
			_playing = false;
			_messages.Post(MessageType.Info, "Playing stopped");
		}

		public void Exit()
		{
			Stop();
			DisconnectLink();
		}

		public void Reset()
		{
			object[] mine = Parts(), defaults = new RETest(true).Parts();
			for (int i = 0; i < mine.Length; i++)
				foreach (PropertyInfo p in Settings(mine[i]))
					p.SetValue(mine[i], p.GetValue(defaults[i], null), null);
		}

		public void Export(XmlWriter w)
		{
			w.WriteStartElement("N5103Settings");
			foreach (object part in Parts())
			{
				w.WriteStartElement(part.GetType().Name);
				foreach (PropertyInfo p in Settings(part))
				{
					object value = p.GetValue(part, null);
					if (value is WaveformData)
						value = value.GetType().Name + ":" + ((WaveformData)value).FileName;
					if (value != null)
						w.WriteAttributeString(p.Name, Convert.ToString(value, CultureInfo.InvariantCulture));
				}
				w.WriteEndElement();
			}
			w.WriteEndElement();
		}

		public void Import(XmlReader r)
		{
			XmlNode settings = new XmlDocument().ReadNode(r);
			if (settings == null || settings.Name != "N5103Settings")
				throw new XmlException("The N5103 settings are missing.");
			Reset();
			object[] parts = Parts();
			for (int i = 0; i < parts.Length && i < settings.ChildNodes.Count; i++)
				foreach (PropertyInfo p in Settings(parts[i]))
				{
					XmlAttribute a = settings.ChildNodes[i].Attributes[p.Name];
					if (a != null)
						p.SetValue(parts[i], Parse(p.PropertyType, a.Value), null);
				}
		}

		private static object Parse(Type type, string value)
		{
			if (type.IsEnum)
				return Enum.Parse(type, value);
			if (type != typeof(WaveformData))
				return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
			string[] waveform = value.Split(new char[] { ':' }, 2);
			if (waveform[0] == typeof(WcdmaWaveform).Name)
				return new WcdmaWaveform(waveform[1]);
			return new BinWaveform(waveform[1]);
		}

		// Everything that holds settings, in a fixed order.
		private object[] Parts()
		{
			List<object> parts = new List<object> { this, _link, _markers, _dl, _ul, _ul.GetBerController(), _cm, _tm };
			foreach (SfpModuleOption id in new SfpModuleOption[] { SfpModuleOption.SfpModule1, SfpModuleOption.SfpModule2 })
			{
				parts.Add(_link.GetSfp(id));
				parts.Add(_link.GetSfp(id).GetSerdes());
			}
			for (int i = 0; i < FrameBuilder.FrameBuilder.MAX_NUM_CARRIERS; i++)
				parts.Add(_dl.GetCarrier(i));
			return parts.ToArray();
		}

		// A setting is a public property that can be read and set.
		private static List<PropertyInfo> Settings(object part)
		{
			List<PropertyInfo> settings = new List<PropertyInfo>(part.GetType().GetProperties());
			settings.RemoveAll(p => p.GetGetMethod() == null || p.GetSetMethod() == null);
			return settings;
		}
	}
}
