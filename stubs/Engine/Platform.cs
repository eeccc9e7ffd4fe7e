// Stand-in for the maker's runtime: the Baseband Studio platform (Framework, HwSystem, Licensing,
// Runtime), the N5101A PCI card and the N5103A hardware system. The real ones cannot be had.
// Settings (environment variables):
//   N5101A_CARDS       names of the N5101A cards on the simulated PCI bus, separated by ';' (none when unset)
//   N5120_LICENSE_DIR  FlexLM's licence folder (default: <CommonApplicationData>/Agilent/Licensing)
// The FlexLM stand-in is a licence server that always refuses: it grants no feature.
using System;
using System.Collections;
using System.IO;
using Agilent.BasebandStudio.N5101A;
using Agilent.BasebandStudio.N5103.CommonUtilities;

namespace Agilent.BasebandStudio.Framework
{
	public class CurrentSystem
	{
		public string Function { get; set; }
		public HwSystem.HardwareSystem HardwareSystem { get; set; }
	}
}

namespace Agilent.BasebandStudio.HwSystem
{
	public class HardwareSystem
	{
		public virtual void TestIOConnections() { }
	}
}

namespace Agilent.BasebandStudio.N5103.HardwareSystem
{
	/// <summary>An N5101A card with its N5103A module; without a card, the simulated system.</summary>
	public class N5101A_N5103A_HwSystem : Agilent.BasebandStudio.HwSystem.HardwareSystem
	{
		public N5101A_N5103A_HwSystem() { }

		public N5101A_N5103A_HwSystem(string name, N5101AResource resource) { CardName = resource.Name; }

		/// <summary>The N5101A card of this system, kept in Quick Setup files; null for the simulated system.</summary>
		public string CardName { get; set; }

		private bool Listed { get { return CardName != null && N5101AExplorer.Find(CardName) != null; } }

		public override void TestIOConnections()
		{
			if (CardName != null && !Listed)
				throw new ApplicationException("The N5101A card " + CardName + " is not found on this system.");
		}

		public bool TestN5101AConnection() { return Listed; }

		public bool TestN5103AConnectionNoDramTest() { return Listed; }

		public DramSize TestForDram() { return Listed ? DramSize.Dram512MB : DramSize.DramNotFound; }

		public bool RunSelfTests() { return Listed; }

		// The simulated card raises no hardware status events.
		public void OnN5101A_N5103A_HwSystemEvent(bool value) { }
	}
}

namespace Agilent.BasebandStudio.N5101A
{
	public enum DramSize { DramNotFound = 0, Dram512MB = 512 }

	public class N5101AResource
	{
		internal N5101AResource(string name) { Name = name; }

		public string Name { get; private set; }
	}

	public class N5101AResourceList : IEnumerable
	{
		private readonly ArrayList _resources = new ArrayList();

		internal void Add(N5101AResource r) { _resources.Add(r); }

		public int Count { get { return _resources.Count; } }

		public IEnumerator GetEnumerator() { return _resources.GetEnumerator(); }
	}

	/// <summary>Finds the N5101A cards of the simulated PCI bus, listed in N5101A_CARDS.</summary>
	public class N5101AExplorer
	{
		public static N5101AResourceList Discover()
		{
			N5101AResourceList list = new N5101AResourceList();
			string cards = Environment.GetEnvironmentVariable("N5101A_CARDS") ?? "";
			foreach (string name in cards.Split(';'))
				if (name.Trim().Length > 0)
					list.Add(new N5101AResource(name.Trim()));
			return list;
		}

		public static N5101AResource Find(string id)
		{
			foreach (N5101AResource r in Discover())
				if (r.Name == id)
					return r;
			return null;
		}
	}
}

namespace Agilent.BasebandStudio.N5101A.Pci
{
	public class PciMercuryAddress { }
}

namespace Agilent.BasebandStudio.Licensing
{
	public class FeatureInfo
	{
		public string Feature { get; }
		public string ID { get; }
		public string VendorInfo { get; }
	}

	/// <summary>The FlexLM licence server: it always refuses.</summary>
	public class FlexLM
	{
		private static readonly FlexLM _instance = new FlexLM();

		public static FlexLM Instance { get { return _instance; } }

		public static string LicenseDirectoryBase
		{
			get
			{
				return Environment.GetEnvironmentVariable("N5120_LICENSE_DIR")
					?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Agilent", "Licensing");
			}
		}

		public FeatureInfo[] GetFeatureInfo(string id, string[] features) { return new FeatureInfo[0]; }
	}

	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public class LicensedFeatureAttribute : Attribute
	{
		public string featureValue;

		public LicensedFeatureAttribute(string feature, string version) { featureValue = feature; }
	}
}

namespace Agilent.BasebandStudio.Runtime
{
	public delegate void ModelChangedHandler(object sender, EventArgs e);

	/// <summary>The engine's messages: each one posted raises OnModelChanged with a MessagePostedEventArgs.</summary>
	public class MessageMonitorModel
	{
		public event ModelChangedHandler OnModelChanged;

		internal void Post(MessageType type, string text)
		{
			OnModelChanged?.Invoke(this, new RuntimeC.MessagePostedEventArgs(new Message(type, text)));
		}
	}
}

namespace Agilent.BasebandStudio.RuntimeC
{
	public class MessagePostedEventArgs : EventArgs
	{
		private readonly Message _message;

		internal MessagePostedEventArgs(Message m) { _message = m; }

		public Message GetMessage() { return _message; }
	}
}

namespace Agilent.BasebandStudio.N5103.CommonUtilities
{
	public enum MessageType { Error = 0, Warning = 1, Info = 2 }

	public class Message
	{
		internal Message(MessageType type, string text)
		{
			MessageType = type;
			MessageText = text;
			Received = DateTime.Now;
		}

		public string MessageText { get; private set; }
		public MessageType MessageType { get; private set; }
		public DateTime Received { get; private set; }
	}

	public class CAndMSendException : Exception { public CAndMSendException(string m) : base(m) { } }

	public class BadCAndMFileFormatException : Exception { public BadCAndMFileFormatException(string m) : base(m) { } }

	public class BadHdlcCommandException : Exception { public BadHdlcCommandException(string m) : base(m) { } }
}
