/*
 * Exposes a LinkController to remote and COM clients through ILinkControl, and translates every
 * property between the hardware or link-layer enums and the Remoting enums on each get and set.
 * The constructor wraps both SFP modules once and subscribes to the controller's link-state event.
 * When that event fires, OnLinkStateChanged converts the previous and current states and starts an
 * asynchronous call to each handler added through HiddenLinkStateChanged. A handler whose call
 * fails, either at BeginInvoke or at EndInvoke in LinkStateChangedResultsReturned, is removed from
 * the shared _linkStateChanged delegate, whose add and remove accessors are synchronized.
 * LinkStateChangedEventArgs carries the two converted states to those handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Agilent.BasebandStudio.N5120.Remoting.CCW;

using Hw = Agilent.BasebandStudio.N5103.Hardware;
using Link = Agilent.BasebandStudio.N5103.Link;
using Agilent.BasebandStudio.N5103.Link;

namespace Agilent.BasebandStudio.N5120.Remoting
{
    /// <summary>
    /// ClassInterfaceType.None means COM clients get no generated class interface and reach this
    /// object only through ILinkControl, and the fixed Guid gives it a stable COM class identity.
    /// Deriving from MarshalByRefObject means remote clients call this one instance through a proxy
    /// instead of receiving a copy.
    /// </summary>
    [Guid("8763C0A8-0424-4141-8101-D0E9DEEFDBC6")]
    [ClassInterface(ClassInterfaceType.None)]
    public class LinkControl : MarshalByRefObject, ILinkControl
    {
        /// <summary>
        /// Internal, so only this assembly can build one around an existing controller. The SFP
        /// lookups and the event subscription below dereference c at once, so it must not be null.
        /// </summary>
        internal LinkControl(Link.LinkController c)
        {
            _c = c;
            // Both SFP wrappers are built once, index 0 for module 1 and index 1 for module 2.
            // GetSfpModule therefore returns the same wrapper instance on every call, and relies
            // on this array order.
            _sfps = new SfpModule[2] { new SfpModule(_c.GetSfp(Hw.SfpModuleOption.SfpModule1)),
                                       new SfpModule(_c.GetSfp(Hw.SfpModuleOption.SfpModule2))};

            // Link-state changes reach HiddenLinkStateChanged subscribers as soon as construction
            // finishes, because this subscription is made here.
            _c.OnLinkStateChanged += new LinkStateChangedHandler(OnLinkStateChanged);
        }

        /// <summary>
        /// Runs on whatever thread the controller raises its event on. It converts both states once
        /// and then starts one asynchronous call per subscriber, so the controller does not wait
        /// for any handler to finish.
        /// </summary>
        private void OnLinkStateChanged(object sender, LinkStateEventArgs e)
        {
            // Copying the field to a local gives a fixed snapshot. Delegates are immutable, so a
            // concurrent add or remove replaces the field but cannot change this list. The null
            // check also cannot race with the last handler being removed.
            LinkStateChangedEventHandler subscribers = _linkStateChanged;
            if(subscribers != null)
            {
                // Conversion is done once, outside the loop, and every subscriber receives the
                // same args object.
                LinkSetupState prevState = ConvertLinkState(e.GetPrevState());
                LinkSetupState curState = ConvertLinkState(e.GetCurState());

                LinkStateChangedEventArgs eventargs = new LinkStateChangedEventArgs(prevState, curState);

                // Walking the invocation list, rather than invoking the combined delegate, lets
                // each handler be called and, on failure, removed on its own. For example, with
                // three subscribers where the second throws at BeginInvoke, the first and third
                // still get the call and only the second is unsubscribed.
                foreach (Delegate handle in subscribers.GetInvocationList())
                {
                    LinkStateChangedEventHandler handler = (LinkStateChangedEventHandler)handle;

                    try
                    {
                        // The handler is passed as the async state so the callback can call
                        // EndInvoke on the same delegate that started the call.
                        handler.BeginInvoke(this, eventargs, new AsyncCallback(LinkStateChangedResultsReturned), handler);
                    }
                    catch(Exception e1)
                    {
                        Console.WriteLine(e1.Message);
                        Console.WriteLine("Remove delegate:" + handler);
                        // Removal goes through the synchronized remove accessor, so it changes the
                        // shared field under the same lock as client adds and removes. The local
                        // snapshot being iterated is not affected.
                        HiddenLinkStateChanged -= handler;
                    }
                }
            }
        }

        /// <summary>
        /// Completion callback for each BeginInvoke above. EndInvoke rethrows any exception the
        /// handler raised, so a handler that throws, or whose remote call fails, is dropped here
        /// and gets no later link-state changes.
        /// </summary>
        private void LinkStateChangedResultsReturned(IAsyncResult iar)
        {
            // AsyncState holds the handler supplied as the last BeginInvoke argument.
            LinkStateChangedEventHandler handler = (LinkStateChangedEventHandler)iar.AsyncState;
            try
            {
                // Collects the outcome of the asynchronous call, and is what brings the handler's
                // exception into the catch below.
                handler.EndInvoke(iar);
            }
            catch(Exception e)
            {
                Console.WriteLine(e.Message);
                Console.WriteLine("Remove delegate:" + handler);
                HiddenLinkStateChanged -= handler;
            }
        }

        /// <summary>
        /// Maps the hardware link-state enum to the Remoting enum by name. Five values are matched
        /// explicitly, and any hardware value not listed is reported as ActiveMode rather than
        /// raising an error.
        /// </summary>
        private LinkSetupState ConvertLinkState(Hw.LinkSetupState s)
        {
            switch (s)
            {
                case Hw.LinkSetupState.ResetState: return LinkSetupState.ResetState;
                case Hw.LinkSetupState.L1Synchronization: return LinkSetupState.L1Synchronization;
                case Hw.LinkSetupState.ProtocolSetUp: return LinkSetupState.ProtocolSetUp;
                case Hw.LinkSetupState.L2SetUp: return LinkSetupState.L2SetUp;
                case Hw.LinkSetupState.PassiveMode: return LinkSetupState.PassiveMode;
                default: return LinkSetupState.ActiveMode;
            }
        }

        /// <summary>
        /// Set to use sfp module 1 or 2, even if only one module is installed.
        /// However, if the module is not available, the Get SfpVendor name will say no module installed.
        /// </summary>
        public SfpID SfpModule
        {
            // Any controller value other than SfpModule1 reads back as Sfp2.
            get
            {
                if(_c.SfpModule == Hw.SfpModuleOption.SfpModule1)
                {
                    return SfpID.Sfp1;
                }
                else
                {
                    return SfpID.Sfp2;
                }
            }

            set
            {
                // Only the two named SfpID values are accepted. An integer cast to SfpID outside
                // them throws InvalidEnumArgumentException and leaves the controller unchanged.
                // Every setter below that throws InvalidEnumArgumentException follows the same
                // rule.
                if (value == SfpID.Sfp1)
                {
                    _c.SfpModule = Hw.SfpModuleOption.SfpModule1;
                }
                else if(value == SfpID.Sfp2)
                {
                    _c.SfpModule = Hw.SfpModuleOption.SfpModule2;
                }
                else
                {
                    throw new InvalidEnumArgumentException();
                }
            }
        }
        /// <summary>
        /// Get the sfp module control object.
        /// </summary>
        /// <param name="id">either sfp module 1 or 2</param>
        /// <returns>The sfp module control object</returns>
        public SfpModule GetSfpModule(SfpID id)
        {
            // Any id other than Sfp1, including an out-of-range cast value, returns the module 2
            // wrapper without throwing, unlike the SfpModule setter. The result is the instance
            // built in the constructor, not a new one.
            if (id == SfpID.Sfp1)
            {
                return _sfps[0];
            }
            else
            {
                return _sfps[1];
            }
        }

        /// <summary>
        /// Query for the link type, active or passive.
        /// </summary>
        public LinkType LinkType
        {
            get 
            {
                // Anything the controller reports other than Active is shown as Passive.
                if(_c.LinkType == Link.LinkType.Active)
                {
                    return Remoting.LinkType.Active;
                }
                else
                {
                    return Remoting.LinkType.Passive;
                }
            }
            set 
            {
                // Active and Passive are mapped, and any other value throws before the controller
                // is touched.
                if(value == Remoting.LinkType.Active)
                {
                    _c.LinkType = Link.LinkType.Active;
                }
                else if(value == Remoting.LinkType.Passive)
                {
                    _c.LinkType = Link.LinkType.Passive;
                }
                else
                {
                    throw new InvalidEnumArgumentException();
                }
            }
        }

        /// <summary>
        /// Set or get the RE_Reset bit that will be sent to RE.
        /// </summary>
        public SetClearBit RequestREReset
        {
            get
            {
                // Only Clear maps to Clear, and any other link-layer value reads as Set. Every
                // SetClearBit property below uses the same translation.
                if (_c.RequestREReset == Link.SetClearBit.Clear)
                {
                    return Remoting.SetClearBit.Clear;
                }
                else
                {
                    return Remoting.SetClearBit.Set;
                }
            }
            set 
            {
                if(value == Remoting.SetClearBit.Clear)
                {
                    _c.RequestREReset = Link.SetClearBit.Clear;
                }
                else if(value == Remoting.SetClearBit.Set)
                {
                    _c.RequestREReset = Link.SetClearBit.Set;
                }
                else
                {
                    throw new InvalidEnumArgumentException();
                }
            }
        }

        /// <summary>
        /// Set or get the TX_SDI_Ala bit.
        /// </summary>
        public SetClearBit TXSdiAlarmBit
        {
            get
            {
                // Reads and writes the controller's SdiAlarm, while RXSdiAlarmBit reads a separate
                // controller member, ViewSdiAlarm.
                if (_c.SdiAlarm == Link.SetClearBit.Clear)
                {
                    return Remoting.SetClearBit.Clear;
                }
                else
                {
                    return Remoting.SetClearBit.Set;
                }
            }
            set
            {
                if (value == Remoting.SetClearBit.Clear)
                {
                    _c.SdiAlarm = Link.SetClearBit.Clear;
                }
                else if (value == Remoting.SetClearBit.Set)
                {
                    _c.SdiAlarm = Link.SetClearBit.Set;
                }
                else
                {
                    throw new InvalidEnumArgumentException();
                }
            }
        }
        /// <summary>
        /// Monitor the link setup state.
        /// </summary>
        public LinkSetupState CurrentLinkState
        {
            get 
            {
                // Uses the same conversion as the event path, so a polled state and a pushed state
                // agree for any given hardware state.
                return ConvertLinkState(_c.CurrentState);
            }
        }

        /// <summary>
        /// Read the BfnCount from the RE-RE.
        /// </summary>
        public int BfnCount
        {
            // Returned from the controller without conversion.
            get { return _c.BfnCount; }
        }

        /// <summary>
        /// Read the Acknowledge_RE_Reset bit from the RE-RE.
        /// </summary>
        public SetClearBit AcknowledgeREReset
        {
            get
            {
                // Read-only counterpart of RequestREReset. It reports the controller's
                // AcknowledgeREReset as Clear or Set.
                if(_c.AcknowledgeREReset == Link.SetClearBit.Clear)
                {
                    return Remoting.SetClearBit.Clear;
                }
                else
                {
                    return Remoting.SetClearBit.Set;
                }
            }
        }

        /// <summary>
        /// Read the status of the L1 LOS bit from SFP module (RE-RE only).
        /// This bit will always be clear for active link.
        /// </summary>
        public SetClearBit LosAlarmBit
        {
            get 
            {
                if (_c.LosAlarm == Link.SetClearBit.Clear)
                {
                    return Remoting.SetClearBit.Clear;
                }
                else
                {
                    return Remoting.SetClearBit.Set;
                }
            }
        }

        /// <summary>
        /// Read the status of the L1 LOF bit from SFP module (RE-RE only).
        /// This bit will always be clear for active link.
        /// </summary>
        public SetClearBit LofAlarmBit
        {
            get 
            {
                if (_c.LofAlarm == Link.SetClearBit.Clear)
                {
                    return Remoting.SetClearBit.Clear;
                }
                else
                {
                    return Remoting.SetClearBit.Set;
                }
            }
        }
        
        /// <summary>
        /// Read the status of the L1 RAI bit from SFP module (RE-RE only)
        /// This bit will always be clear for active link.
        /// </summary>
        public SetClearBit RaiAlarmBit
        {
            get 
            {
                if (_c.RaiAlarm == Link.SetClearBit.Clear)
                {
                    return Remoting.SetClearBit.Clear;
                }
                else
                {
                    return Remoting.SetClearBit.Set;
                }
            }
        }

        /// <summary>
        /// Read the RX_SDI_Alarm bit from L2 VSS (Active Link only).
        /// On passive link, this bit will always be clear.
        /// </summary>
        public SetClearBit RXSdiAlarmBit
        {
            get
            {
                // The source is ViewSdiAlarm, not the SdiAlarm member that TXSdiAlarmBit writes.
                if (_c.ViewSdiAlarm == Link.SetClearBit.Clear)
                {
                    return Remoting.SetClearBit.Clear;
                }
                else
                {
                    return Remoting.SetClearBit.Set;
                }
            }
        }

        /// <summary>
        /// This setting is relevant only if the reference clock is set to use External.
        /// In this setting, either use the board's internal frequency setting circuit(Internal), 
        /// or use the clock generated by the FPGA(External).
        /// </summary>
        public ClockSource ReferenceClockSource
        {
            get 
            {
                // Internal maps to Internal, and any other hardware value reads as External.
                if(_c.ReferenceClockSource == Hw.InternalExternalType.Internal)
                {
                   return ClockSource.Internal;
                }
                else
                {
                    return ClockSource.External;
                }
            }
            set
            {
                // Internal and External are the only accepted values. Anything else throws and
                // leaves the setting unchanged.
                if(value == ClockSource.Internal)
                {
                    _c.ReferenceClockSource = Hw.InternalExternalType.Internal;
                }
                else if(value == ClockSource.External)
                {
                    _c.ReferenceClockSource = Hw.InternalExternalType.External;
                }
                else
                {
                    throw new InvalidEnumArgumentException();
                } 
            }
        }

        /// <summary>
        /// This setting is relevant only if the reference frequency is set to use External.
        /// In this setting, either use the board's internal frequency setting circuit(Internal), 
        /// or use the clock generated by the FPGA(External).
        /// </summary>
        public ClockSource ReferenceFrequencySource
        {
            get
            {
                // Same translation as ReferenceClockSource, but applied to the controller's
                // ReferenceFrequencySource member.
                if(_c.ReferenceFrequencySource == Hw.InternalExternalType.Internal)
                {
                    return ClockSource.Internal;
                }
                else
                {
                    return ClockSource.External;
                }
            }
            set
            {
                if(value == ClockSource.Internal)
                {
                    _c.ReferenceFrequencySource = Hw.InternalExternalType.Internal;
                }
                else if(value == ClockSource.External)
                {
                    _c.ReferenceFrequencySource = Hw.InternalExternalType.External;
                }
                else
                {
                    throw new InvalidEnumArgumentException();
                }
            }
        }

        /// <summary>
        /// Set or get the external reference frequency. This setting is only relevant if 
        /// External frequency source is used.
        /// </summary>
        public ReferenceFrequency ExternalReferenceFrequency
        {
            get
            {
                // Eleven frequencies are matched explicitly in ascending order, each to the
                // Remoting value of the same name. For example, MHz19_6608 from the controller
                // returns ReferenceFrequency.MHz19_6608.
                if (_c.ExternalReferenceFrequency == Hw.ReferenceFrequencyOption.MHz1_0000)
                {
                    return ReferenceFrequency.MHz1_0000;
                }
                else if(_c.ExternalReferenceFrequency == Hw.ReferenceFrequencyOption.MHz1_2288)
                {
                    return ReferenceFrequency.MHz1_2288;
                }
                else if(_c.ExternalReferenceFrequency == Hw.ReferenceFrequencyOption.MHz2_0000)
                {
                    return ReferenceFrequency.MHz2_0000;
                }
                else if (_c.ExternalReferenceFrequency == Hw.ReferenceFrequencyOption.MHz3_8400)
                {
                    return ReferenceFrequency.MHz3_8400;
                }
                else if (_c.ExternalReferenceFrequency == Hw.ReferenceFrequencyOption.MHz5_0000)
                {
                    return ReferenceFrequency.MHz5_0000;
                }
                else if (_c.ExternalReferenceFrequency == Hw.ReferenceFrequencyOption.MHz10_0000)
                {
                    return ReferenceFrequency.MHz10_0000;
                }
                else if (_c.ExternalReferenceFrequency == Hw.ReferenceFrequencyOption.MHz13_0000)
                {
                    return ReferenceFrequency.MHz13_0000;
                }
                else if (_c.ExternalReferenceFrequency == Hw.ReferenceFrequencyOption.MHz19_2000)
                {
                    return ReferenceFrequency.MHz19_2000;
                }
                else if (_c.ExternalReferenceFrequency == Hw.ReferenceFrequencyOption.MHz19_6608)
                {
                    return ReferenceFrequency.MHz19_6608;
                }
                else if (_c.ExternalReferenceFrequency == Hw.ReferenceFrequencyOption.MHz30_7200)
                {
                    return ReferenceFrequency.MHz30_7200;
                }
                else if (_c.ExternalReferenceFrequency == Hw.ReferenceFrequencyOption.MHz38_4000)
                {
                    return ReferenceFrequency.MHz38_4000;
                }
                else
                {
                    // Any controller value not matched above is reported as MHz40_0000.
                    return ReferenceFrequency.MHz40_0000;
                }
            }
            set 
            {
                // The setter lists all twelve values, including MHz40_0000, so only those twelve
                // reach the controller and any other cast value throws.
                if(value == ReferenceFrequency.MHz1_0000)
                {
                    _c.ExternalReferenceFrequency = Agilent.BasebandStudio.N5103.Hardware.ReferenceFrequencyOption.MHz1_0000;
                }
                else if(value == ReferenceFrequency.MHz1_2288)
                {
                    _c.ExternalReferenceFrequency = Agilent.BasebandStudio.N5103.Hardware.ReferenceFrequencyOption.MHz1_2288;
                }
                else if(value == ReferenceFrequency.MHz2_0000)
                {
                    _c.ExternalReferenceFrequency = Agilent.BasebandStudio.N5103.Hardware.ReferenceFrequencyOption.MHz2_0000;
                }
                else if(value == ReferenceFrequency.MHz3_8400)
                {
                    _c.ExternalReferenceFrequency = Agilent.BasebandStudio.N5103.Hardware.ReferenceFrequencyOption.MHz3_8400;
                }
                else if(value == ReferenceFrequency.MHz5_0000)
                {
                    _c.ExternalReferenceFrequency = Agilent.BasebandStudio.N5103.Hardware.ReferenceFrequencyOption.MHz5_0000;
                }
                else if(value == ReferenceFrequency.MHz10_0000)
                {
                    _c.ExternalReferenceFrequency = Agilent.BasebandStudio.N5103.Hardware.ReferenceFrequencyOption.MHz10_0000;
                }
                else if(value == ReferenceFrequency.MHz13_0000)
                {
                    _c.ExternalReferenceFrequency = Agilent.BasebandStudio.N5103.Hardware.ReferenceFrequencyOption.MHz13_0000;
                }
                else if(value == ReferenceFrequency.MHz19_2000)
                {
                    _c.ExternalReferenceFrequency = Agilent.BasebandStudio.N5103.Hardware.ReferenceFrequencyOption.MHz19_2000;
                }
                else if(value == ReferenceFrequency.MHz19_6608)
                {
                    _c.ExternalReferenceFrequency = Agilent.BasebandStudio.N5103.Hardware.ReferenceFrequencyOption.MHz19_6608;
                }
                else if(value == ReferenceFrequency.MHz30_7200)
                {
                    _c.ExternalReferenceFrequency = Agilent.BasebandStudio.N5103.Hardware.ReferenceFrequencyOption.MHz30_7200;
                }
                else if(value == ReferenceFrequency.MHz38_4000)
                {
                    _c.ExternalReferenceFrequency = Agilent.BasebandStudio.N5103.Hardware.ReferenceFrequencyOption.MHz38_4000;
                }
                else if(value == ReferenceFrequency.MHz40_0000)
                {
                    _c.ExternalReferenceFrequency = Agilent.BasebandStudio.N5103.Hardware.ReferenceFrequencyOption.MHz40_0000;
                }
                else
                {
                    throw new InvalidEnumArgumentException();
                }
            }
        }

        /// <summary>
        /// Check if the internal reference clock is locked.
        /// </summary>
        /// <returns>If locked, return true, otherwise, return false.</returns>
        public bool IsRefClockLocked()
        {
            // Returns the controller's ReferenceClockLock flag unchanged.
            return _c.ReferenceClockLock;
        }

        /// <summary>
        /// Returning null gives this remoted object an infinite lifetime lease, so .NET Remoting
        /// does not disconnect it when it sits idle. It lives until it is explicitly disconnected
        /// or the process ends.
        /// </summary>
        public override Object InitializeLifetimeService() 
        { 
            return null; 
        }

        /// <summary>
        /// Hidden from IntelliSense but still public, so remote and COM clients can subscribe.
        /// Handlers added here are stored in _linkStateChanged and called by OnLinkStateChanged.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event LinkStateChangedEventHandler HiddenLinkStateChanged
        {
            // Synchronized on an instance accessor locks this object for the call. Client adds,
            // client removes and the removals on the failure paths are therefore serialized
            // against each other.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Delegate.Combine appends to the invocation list, so a handler added twice is
                // called twice per state change.
                _linkStateChanged = (LinkStateChangedEventHandler)Delegate.Combine(_linkStateChanged, value);
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                // Delegate.Remove drops the last occurrence of the handler and leaves the field
                // unchanged if the handler is absent. Removing the only handler sets the field to
                // null, which OnLinkStateChanged checks for.
                _linkStateChanged = (LinkStateChangedEventHandler)Delegate.Remove(_linkStateChanged, value);
            }
        }
        
        /// <summary>
        /// The wrapped controller. Every property reads or writes through it, and it is not
        /// reassigned after construction.
        /// </summary>
        private Link.LinkController _c;
        /// <summary>
        /// Index 0 wraps SFP module 1 and index 1 wraps module 2, both fixed at construction.
        /// </summary>
        private SfpModule[] _sfps;
        /// <summary>
        /// Backing field of HiddenLinkStateChanged. It is null when there are no subscribers.
        /// </summary>
        private LinkStateChangedEventHandler _linkStateChanged;
    }

    /// <summary>
    /// Serializable and not derived from MarshalByRefObject, so remote subscribers receive a copy
    /// of the two states rather than a reference back into this process.
    /// </summary>
    [Guid("A0CC0BAE-3D67-4d29-83FC-8F3E51762B9F")]
    [ClassInterface(ClassInterfaceType.None)]
    [Serializable]
    public class LinkStateChangedEventArgs : EventArgs, ILinkStateChangedEventArgs
    {
        /// <summary>
        /// Internal, so only this assembly creates instances. LinkControl builds one per state
        /// change from the already converted Remoting states.
        /// </summary>
        internal LinkStateChangedEventArgs(LinkSetupState prevState, LinkSetupState curState)
        {
            _prev = prevState;
            _cur = curState;
        }

        /// <summary>
        /// Both states are fixed at construction and exposed through methods rather than
        /// properties.
        /// </summary>
        public LinkSetupState GetPrevState() { return _prev; }

        public LinkSetupState GetCurState() { return _cur; }

        private LinkSetupState _prev;
        private LinkSetupState _cur;

    }
}
