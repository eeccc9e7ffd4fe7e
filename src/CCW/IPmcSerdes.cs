/*
 * COM interface for PMC serdes settings: the bit rate, the pre-emphasis and equalization switches,
 * and the amplitude control used in each pre-emphasis state.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Agilent.BasebandStudio.N5120.Remoting.CCW
{
	[Guid("EA728FBC-6B3B-47bd-8A5E-A84ACE8E7F13")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	public interface IPmcSerdes
	{
        [DispId(1361051648)]
        PmcRate BitRate { get; set; }
		[DispId(1361051649)]
		bool PreEmphasisEnabled{get;set;}
        /// <summary>
        /// There are two amplitude controls: one typed PreEmphasisLevel for pre-emphasis on, and
        /// one typed HighCurrent for pre-emphasis off.
        /// </summary>
        [DispId(1361051650)]
        PreEmphasisLevel AmplitudeControlWithPreEmphasisOn { get; set; }
        [DispId(1361051651)]
        HighCurrent AmplitudeControlWithPreEmphasisOff { get; set; }
		[DispId(1361051652)]
		bool EqualizationEnabled{get; set;}
	}
}
