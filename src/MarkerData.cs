/*
 * Wraps a MarkerController for one of its two markers, chosen by the MarkerID given at
 * construction. It exposes that marker's direction, event, timing offset and polarity to remote
 * and COM clients. Each property branches on _id: Marker1 selects the controller's Marker1
 * members, and any other id selects the Marker2 members. Values are translated between the
 * hardware enums and the Remoting enums on each get and set, and setters throw for values they
 * cannot map. The uncertainty and maximum-offset queries instead pass the id to the controller as
 * an integer.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Agilent.BasebandStudio.N5120.Remoting.CCW;

using Mc = Agilent.BasebandStudio.N5103.Marker.MarkerController;
using Hw = Agilent.BasebandStudio.N5103.Hardware;

namespace Agilent.BasebandStudio.N5120.Remoting
{
    /// <summary>
    /// COM sees only IMarkerData, and remote clients call this instance through a proxy.
    /// </summary>
    [Guid("A164BB98-3BFF-49d6-A9D3-CA4BAEE3BAAD")]
    [ClassInterface(ClassInterfaceType.None)]
    public class MarkerData : MarshalByRefObject, IMarkerData
    {
        /// <summary>
        /// Several MarkerData objects can share one controller and differ only by _id. Nothing is
        /// cached here, so each read reflects the controller's current state.
        /// </summary>
        internal MarkerData(N5103.Marker.MarkerController c, MarkerID id)
        {
            _c = c;
            _id = id;
        }

        /// <summary>
        /// Each marker can either be set as input or output.
        /// </summary>
        public bool OutputMode
        {
            // Returns true for any mode other than Input, so only Input reads as false.
            get 
            {
                if(_id == MarkerID.Marker1)
                {
                    if(_c.Marker1Mode == Hw.MarkerModeType.Input)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    if(_c.Marker2Mode == Hw.MarkerModeType.Input)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            set 
            {
                // Only Marker1 is tested explicitly. Every other id, including an out-of-range
                // cast value, writes Marker2's mode.
                if(_id == MarkerID.Marker1)
                {
                    if(value == true)
                    {
                        _c.Marker1Mode = Hw.MarkerModeType.Output;
                    }
                    else
                    {
                        _c.Marker1Mode = Hw.MarkerModeType.Input;
                    }
                }
                else
                {
                    if(value == true)
                    {
                        _c.Marker2Mode = Hw.MarkerModeType.Output;
                    }
                    else
                    {
                        _c.Marker2Mode = Hw.MarkerModeType.Input;
                    }
                }
            }
        }

        /// <summary>
        /// Sets or gets the marker event
        /// </summary>
        public MarkerEvent MarkerEvent
        {
            get
            {
                // The TxSync starting value is always overwritten by one of the two branches; it
                // only satisfies definite assignment.
                Hw.MarkerEventType mevent = Hw.MarkerEventType.TxSync;
                
                if(_id == MarkerID.Marker1)
                {
                    mevent = _c.Marker1Event;
                }
                else
                {
                    mevent = _c.Marker2Event;
                }

                // Ten hardware events are mapped, some under shorter names, for example
                // DlBasicFrameSync becomes DLBasicFrame and ReferenceClock becomes RefClock. A
                // hardware value outside these ten makes the getter throw
                // InvalidEnumArgumentException instead of returning a default.
                switch (mevent)
                {
                    case Hw.MarkerEventType.TxSync: return Remoting.MarkerEvent.TXSync;
                    case Hw.MarkerEventType.DlBasicFrameSync: return Remoting.MarkerEvent.DLBasicFrame;
                    case Hw.MarkerEventType.DlHyperFrame: return Remoting.MarkerEvent.DLHyperFrame;
                    case Hw.MarkerEventType.DlNodeBFrame: return Remoting.MarkerEvent.DLNodeBFrame;
                    case Hw.MarkerEventType.RxSync: return Remoting.MarkerEvent.RXSync;
                    case Hw.MarkerEventType.UlBasicFrameSync: return Remoting.MarkerEvent.ULBasicFrame;
                    case Hw.MarkerEventType.UlHyperFrame: return Remoting.MarkerEvent.ULHyperFrame;
                    case Hw.MarkerEventType.UlNodeBFrame: return Remoting.MarkerEvent.ULNodeBFrame;
                    case Hw.MarkerEventType.ReferenceClock: return Remoting.MarkerEvent.RefClock;
                    case Hw.MarkerEventType.RfPulseDetect: return Remoting.MarkerEvent.RFPulseDetect;
                    default: throw new InvalidEnumArgumentException();
                }
            }
            set
            {
                if (_id == MarkerID.Marker1)
                {
                    // Both marker branches hold the same ten-way mapping and differ only in which
                    // controller member is written. A value outside the ten throws before anything
                    // is written.
                    switch (value)
                    {
                        case Remoting.MarkerEvent.TXSync: _c.Marker1Event = Hw.MarkerEventType.TxSync; break;
                        case Remoting.MarkerEvent.DLBasicFrame: _c.Marker1Event = Hw.MarkerEventType.DlBasicFrameSync; break;
                        case Remoting.MarkerEvent.DLHyperFrame: _c.Marker1Event = Hw.MarkerEventType.DlHyperFrame; break;
                        case Remoting.MarkerEvent.DLNodeBFrame: _c.Marker1Event = Hw.MarkerEventType.DlNodeBFrame; break;
                        case Remoting.MarkerEvent.RXSync: _c.Marker1Event = Hw.MarkerEventType.RxSync; break;
                        case Remoting.MarkerEvent.ULBasicFrame: _c.Marker1Event = Hw.MarkerEventType.UlBasicFrameSync; break;
                        case Remoting.MarkerEvent.ULHyperFrame: _c.Marker1Event = Hw.MarkerEventType.UlHyperFrame; break;
                        case Remoting.MarkerEvent.ULNodeBFrame: _c.Marker1Event = Hw.MarkerEventType.UlNodeBFrame; break;
                        case Remoting.MarkerEvent.RefClock: _c.Marker1Event = Hw.MarkerEventType.ReferenceClock; break;
                        case Remoting.MarkerEvent.RFPulseDetect: _c.Marker1Event = Hw.MarkerEventType.RfPulseDetect; break;
                        default: throw new InvalidEnumArgumentException();
                    }
                }
                else
                {
                    switch (value)
                    {
                        case Remoting.MarkerEvent.TXSync: _c.Marker2Event = Hw.MarkerEventType.TxSync; break;
                        case Remoting.MarkerEvent.DLBasicFrame: _c.Marker2Event = Hw.MarkerEventType.DlBasicFrameSync; break;
                        case Remoting.MarkerEvent.DLHyperFrame: _c.Marker2Event = Hw.MarkerEventType.DlHyperFrame; break;
                        case Remoting.MarkerEvent.DLNodeBFrame: _c.Marker2Event = Hw.MarkerEventType.DlNodeBFrame; break;
                        case Remoting.MarkerEvent.RXSync: _c.Marker2Event = Hw.MarkerEventType.RxSync; break;
                        case Remoting.MarkerEvent.ULBasicFrame: _c.Marker2Event = Hw.MarkerEventType.UlBasicFrameSync; break;
                        case Remoting.MarkerEvent.ULHyperFrame: _c.Marker2Event = Hw.MarkerEventType.UlHyperFrame; break;
                        case Remoting.MarkerEvent.ULNodeBFrame: _c.Marker2Event = Hw.MarkerEventType.UlNodeBFrame; break;
                        case Remoting.MarkerEvent.RefClock: _c.Marker2Event = Hw.MarkerEventType.ReferenceClock; break;
                        case Remoting.MarkerEvent.RFPulseDetect: _c.Marker2Event = Hw.MarkerEventType.RfPulseDetect; break;
                        default: throw new InvalidEnumArgumentException();
                    }
                }
            }
        }

        /// <summary>
        /// Set or Get the marker offset.
        /// </summary>
        public int TimingOffset
        {
            get
            {
                if(_id == MarkerID.Marker1)
                {
                    // The controller holds the offset as an unsigned value, which is cast to int
                    // here.
                    return (int)_c.Marker1Offset;
                }
                else
                {
                    return (int)_c.Marker2Offset;
                }
            }
            set
            {
                // Rejecting negatives makes the later uint cast exact. Without this check, -1
                // would become 4294967295. No upper bound is checked in this setter.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("Marker offset must be >= 0");
                }
                else
                {
                    if (_id == MarkerID.Marker1)
                    {
                        _c.Marker1Offset = (uint)value;
                    }
                    else
                    {
                        _c.Marker2Offset = (uint)value;
                    }
                }
            }
        }

        /// <summary>
        /// Read the marker uncertainty in chips.
        /// </summary>
        /// <returns>Uncertainty in chips.</returns>
        public int GetUncertainty()
        {
            // Passes the numeric value of _id to the controller, which selects the marker by that
            // integer rather than through the Marker1 and Marker2 members used elsewhere. The
            // result is cast to int.
            return (int)_c.GetOffsetUncertainty((int)_id);
        }

        /// <summary>
        /// Read the maximum marker offset.
        /// </summary>
        public int GetMaximumOffset()
        {
            // Selects the marker by the integer value of _id, as GetUncertainty does, and casts
            // the controller's result to int.
            return (int)_c.GetMaxLimitOffset((int)_id);
        }

        /// <summary>
        /// Each marker is initialized to use positive polarity.
        /// For DL/UL frame marker, set to be negative polarity so that the rising edge is as close as
        /// possible to the time/frequency mark.
        /// </summary>
        public Polarity Polarity
        {
            get
            {
                // The starting value only satisfies definite assignment; both branches overwrite
                // it.
                Hw.PolarityType polar = Hw.PolarityType.PolarityPositive;
                
                if(_id == MarkerID.Marker1)
                {
                    polar = _c.Marker1Polarity;
                }
                else
                {
                    polar = _c.Marker2Polarity;
                }

                // Only the two hardware polarities are mapped, and any other value makes the
                // getter throw.
                switch (polar)
                {
                    case N5103.Hardware.PolarityType.PolarityPositive: return Remoting.Polarity.Positive;
                    case N5103.Hardware.PolarityType.PolarityNegative: return Remoting.Polarity.Negative;
                    default: throw new InvalidEnumArgumentException();
                }
            }
            set 
            {
                // Marker1 writes Marker1Polarity and every other id writes Marker2Polarity. Values
                // other than Positive and Negative throw before any write.
                if (_id == MarkerID.Marker1)
                {
                    switch (value)
                    {
                        case Remoting.Polarity.Positive: _c.Marker1Polarity = Hw.PolarityType.PolarityPositive; break;
                        case Remoting.Polarity.Negative: _c.Marker1Polarity = Hw.PolarityType.PolarityNegative; break;
                        default: throw new InvalidEnumArgumentException();
                    }
                }
                else
                {
                    switch (value)
                    {
                        case Remoting.Polarity.Positive: _c.Marker2Polarity = Hw.PolarityType.PolarityPositive; break;
                        case Remoting.Polarity.Negative: _c.Marker2Polarity = Hw.PolarityType.PolarityNegative; break;
                        default: throw new InvalidEnumArgumentException();
                    }
                }
            }
        }

        /// <summary>
        /// A null lease gives an infinite lifetime, so a client's proxy stays valid however long it
        /// is idle.
        /// </summary>
        public override Object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>
        /// Controller that may be shared by both markers; _id below picks which of its marker
        /// members this object uses.
        /// </summary>
        private Mc _c;
        private MarkerID _id;
    }
}
