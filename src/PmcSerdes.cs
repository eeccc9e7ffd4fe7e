using System;
using System.ComponentModel;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Windows.Forms;

using Agilent.BasebandStudio.N5103.Link;
using Agilent.BasebandStudio.N5103.HardwareSystem;
using Agilent.BasebandStudio.N5103.CommonUtilities;

using Agilent.BasebandStudio.N5101A;

using Agilent.BasebandStudio.HwSystem;
using Agilent.BasebandStudio.Framework;
using Agilent.BasebandStudio.Runtime;
using Agilent.BasebandStudio.Licensing;

namespace Agilent.BasebandStudio.N5120.Remoting
{
	/// <summary>
	/// Controls setting the properties of the N5103A Pattern Marker Communication Port SerDes device.
	/// </summary>
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	[System.Runtime.InteropServices.Guid("4B6DD7EE-4848-4de2-B3C7-6ED74E91FDB7")]
	[System.Serializable]
	public class PmcSerdes: Serdes, CCW.IPmcSerdes
	{
		/// <summary>
		/// Same controller that is handed to the base class, kept here with its specific type for
		/// the PMC-only settings.
		/// </summary>
		private PmcSerdesController _c;
		internal PmcSerdes(PmcSerdesController c): base (c)
		{ _c = c; }

		/// <summary>
		/// Gets/sets the port data bit-rate. Default is 2457.6 Mbps.
		/// </summary>
		public PmcRate BitRate
		{
			get
			{
				// Any controller rate other than R1228_8 reads as R2457_6.
				if (_c.BitRate==PmcBitRate.R1228_8)return PmcRate.R1228_8;
				return PmcRate.R2457_6;
			}
			set
			{
				// Only the two defined rates reach the controller; any other cast value throws.
				if (value == PmcRate.R1228_8) _c.BitRate = PmcBitRate.R1228_8;
				else if (value == PmcRate.R2457_6) _c.BitRate = PmcBitRate.R2457_6;
				else throw new InvalidEnumArgumentException();
			}
		}

		/// <summary>
		/// Gets/sets whether the pre-emphasis part of the port amplitude parameter pair is on or off.
		/// Default is on.
		/// </summary>
		/// <remarks>
		/// Settings of the pre-emphasis amplitude property <see cref="AmplitudeControlWithPreEmphasisOn"/> and
		/// no-pre-emphasis amplitude property <see cref="AmplitudeControlWithPreEmphasisOff"/> are mutually exclusive.
		/// </remarks>
		public bool PreEmphasisEnabled
		{
			get { return _c.PreEmphasisEnabled; }
			set{_c.PreEmphasisEnabled = value;}
		}

		/// <summary>
		/// Gets/sets the port pre-emphasis level. This property is only valid when pre-emphasis is on.
		/// </summary>
		/// <remarks>
		/// Setting of this property effects only when <see cref="PreEmphasisEnabled"/> is true.
		/// </remarks>
		public PreEmphasisLevel AmplitudeControlWithPreEmphasisOn
		{
			get
			{
				// AmplitudeControl is one raw value, 0 to 3, read as a pre-emphasis level only
				// while pre-emphasis is on; values above 2 read as XAUI76.
				if (PreEmphasisEnabled)
				{
					if(_c.AmplitudeControl == 0)
						return PreEmphasisLevel.XAUI46;
					else if (_c.AmplitudeControl == 1)
						return PreEmphasisLevel.XAUI56;
					else if (_c.AmplitudeControl == 2)
						return PreEmphasisLevel.XAUI66;
					else
						return PreEmphasisLevel.XAUI76;
				}
				else
					throw new ApplicationException("Invalid request: Pre-emphasis is currently off");
			}
			set
			{
				// Turn pre-emphasis on before setting a level; while it is off this throws and the
				// stored value stays unchanged.
				if (PreEmphasisEnabled)
				{
					if(value == PreEmphasisLevel.XAUI46)
						_c.AmplitudeControl = 0;
					else if (value == PreEmphasisLevel.XAUI56)
						_c.AmplitudeControl = 1;
					else if (value == PreEmphasisLevel.XAUI66)
						_c.AmplitudeControl = 2;
					else if (value == PreEmphasisLevel.XAUI76)
						_c.AmplitudeControl = 3;
					else
						throw new InvalidEnumArgumentException();
				}
				else
					throw new ApplicationException("Invalid request: Pre-emphasis is currently off");
			}
		}

		/// <summary>
		/// Gets/sets the port amplitude level. This property is only valid when pre-emphasis is off.
		/// </summary>
		/// <remarks>
		/// Setting of this property effects only when <see cref="PreEmphasisEnabled"/> is false.
		/// </remarks>
		public HighCurrent AmplitudeControlWithPreEmphasisOff
		{
			get
			{
				if (!PreEmphasisEnabled)
				{
					// Raw 1 and 2 both read as Intermediate, but writing Intermediate stores 1, so
					// a raw 2 left from XAUI66 becomes 1 if written back.
					if(_c.AmplitudeControl == 0)
						return HighCurrent.Minimum;
					else if (_c.AmplitudeControl == 3)
						return HighCurrent.Maximum;
					else
						return HighCurrent.Intermediate;
				}
				else
					throw new ApplicationException("Invalid request: Pre-emphasis is currently on");
			}
			set
			{
				if (!PreEmphasisEnabled)
				{
					if(value == HighCurrent.Minimum)
						_c.AmplitudeControl = 0;
					else if (value == HighCurrent.Intermediate)
						_c.AmplitudeControl = 1;
					else if (value == HighCurrent.Maximum)
						_c.AmplitudeControl = 3;
					else
						throw new InvalidEnumArgumentException();
				}
				else
					throw new ApplicationException("Invalid request: Pre-emphasis is currently on");
			}
		}

		/// <summary>
		/// Gets/sets the port equalization option. Default is on.
		/// </summary>
		public bool EqualizationEnabled
		{
			get { return _c.EqualizationEnabled; }
			set { _c.EqualizationEnabled=value; }
		}

		/// <summary>
		/// Controls lifetime leasing for this class.
		/// </summary>
		/// <returns>Always returns null to make this class an infinite-lived object.</returns>
		public override object InitializeLifetimeService()
		{
    		// A null lease keeps the remoted object from being disconnected when a lease would
    		// expire.
    		return null;
		}
	}
}
