/*
 * COM interface for link and clock control. It selects the SFP module and link type, drives the RE
 * reset request and TX SDI alarm bits, reports the setup state, BFN count and received alarm bits,
 * and selects the reference clock and frequency sources.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Agilent.BasebandStudio.N5120.Remoting.CCW
{
    [Guid("C8B291B7-B488-4879-94A6-19A9F68B6037")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public interface ILinkControl
    {
        [DispId(1361051648)]
        SfpID SfpModule { get; set; }
        [DispId(1361051649)]
        SfpModule GetSfpModule(SfpID id);
        [DispId(1361051650)]
        LinkType LinkType { get; set; }

        /// <summary>
        /// RequestREReset is settable while AcknowledgeREReset is read-only, so a client sets the
        /// request bit and reads the acknowledge bit back.
        /// </summary>
        [DispId(1361051651)]
        SetClearBit RequestREReset { get; set; }
        [DispId(1361051652)]
        SetClearBit TXSdiAlarmBit { get; set; }

        /// <summary>
        /// Values come from LinkSetupState, ordered from ResetState 0 up to ActiveMode 5.
        /// </summary>
        [DispId(1361051653)]
        LinkSetupState CurrentLinkState { get; }

        [DispId(1361051654)]
        int BfnCount { get; }

        /// <summary>
        /// RE Rx LOS 
        /// </summary>
        [DispId(1361051655)]
        SetClearBit LosAlarmBit { get; }

        /// <summary>
        /// RE Rx LOF. 
        /// </summary>
        [DispId(1361051656)]
        SetClearBit LofAlarmBit { get; }

        /// <summary>
        /// RE Rx RAI 
        /// </summary>
        [DispId(1361051657)]
        SetClearBit RaiAlarmBit { get; }

        /// <summary>
        /// RE Rx SDI 
        /// </summary>
        [DispId(1361051658)]
        SetClearBit RXSdiAlarmBit { get; }

        [DispId(1361051659)]
        ClockSource ReferenceClockSource { get; set; }

        [DispId(1361051660)]
        ClockSource ReferenceFrequencySource { get; set; }

        /// <summary>
        /// Takes one of twelve fixed ReferenceFrequency values; IsRefClockLocked then reports lock
        /// of the reference clock.
        /// </summary>
        [DispId(1361051661)]
        ReferenceFrequency ExternalReferenceFrequency { get; set; }

        [DispId(1361051662)]
        bool IsRefClockLocked();

        [DispId(1361051663)]
        SetClearBit AcknowledgeREReset { get; }

    }
}
