/*
 * Exposes a timing measurement to remote and COM clients by wrapping _c and passing every call and
 * property through to it. Trigger sources and polarities are converted between the public enums
 * and the N5103.Hardware enums, both ways. The delays are checked for negative values before they
 * are stored as unsigned. The wrapper subscribes to _c's completion event when it is built and
 * forwards each completion to the clients of HiddenTMCompleted. Clients that fail are dropped. The
 * result is rounded to whole nanoseconds on the way out.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Agilent.BasebandStudio.N5120.Remoting
{
    /// <summary>
    /// The fixed Guid gives COM a stable class identity, and ClassInterfaceType.None makes COM
    /// clients reach the class only through the interfaces it implements.
    /// </summary>
    [Guid("3E3CA178-3329-4f6f-925F-C9F6E4B13E1D")]
    [ClassInterface(ClassInterfaceType.None)]
    public class TimingMeasurement : MarshalByRefObject, CCW.ITimingMeasurement
    {
        #region Private Members
        /// <summary>
        /// Set once by the constructor; every member reads or writes through it, so the wrapper
        /// holds no measurement state of its own.
        /// </summary>
        private N5103.TimingMeasurement.TMController _c;
        #endregion

        #region Internal Constructor
        /// <summary>
        /// Only this assembly can build the wrapper, and it must supply the instance whose settings
        /// and completion event this object exposes.
        /// </summary>
        internal TimingMeasurement(N5103.TimingMeasurement.TMController c)
        {
            _c = c;
            // Subscribing here means every completion raised by _c reaches OnTMCompleted for as
            // long as this wrapper exists, and the delegate keeps this wrapper referenced from _c.
            _c.OnTMCompleted += new N5103.TimingMeasurement.TMCompletedHandler(OnTMCompleted);
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// The value from _c is returned unchanged and in its own units, with no rounding, unlike
        /// the result carried by TMCompletedEventArgs.
        /// </summary>
        public double GetMeasurementUncertainty()
        {
            return _c.GetMeasurementUncertainty();
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// The setter rejects any value outside the eleven named members, but the getter has no
        /// such check: any value it doesn't match falls through to ULNodeBFrame.
        /// </summary>
        public TriggerSource StartTriggerSource
        {
            get
            {
                if (_c.StartTriggerSource == N5103.Hardware.TriggerSource.ExtTrigger1)
                    return TriggerSource.ExtTrigger1;
                else if (_c.StartTriggerSource == N5103.Hardware.TriggerSource.ExtTrigger2)
                    return TriggerSource.ExtTrigger2;
                else if (_c.StartTriggerSource == N5103.Hardware.TriggerSource.RFPulseDetector)
                    return TriggerSource.RFPulseDetector;
                else if (_c.StartTriggerSource == N5103.Hardware.TriggerSource.TXSync)
                    return TriggerSource.TXSync;
                else if (_c.StartTriggerSource == N5103.Hardware.TriggerSource.DLBasicFrame)
                    return TriggerSource.DLBasicFrame;
                else if (_c.StartTriggerSource == N5103.Hardware.TriggerSource.DLHyperFrame)
                    return TriggerSource.DLHyperFrame;
                else if (_c.StartTriggerSource == N5103.Hardware.TriggerSource.DLNodeBFrame)
                    return TriggerSource.DLNodeBFrame;
                else if (_c.StartTriggerSource == N5103.Hardware.TriggerSource.RXSync)
                    return TriggerSource.RXSync;
                else if (_c.StartTriggerSource == N5103.Hardware.TriggerSource.ULBasicFrame)
                    return TriggerSource.ULBasicFrame;
                else if (_c.StartTriggerSource == N5103.Hardware.TriggerSource.ULHyperFrame)
                    return TriggerSource.ULHyperFrame;
                else
                    return TriggerSource.ULNodeBFrame;
            }
            // Values cast from integers outside the enum reach the final else and throw
            // InvalidEnumArgumentException, leaving the previous source unchanged.
            set
            {
                if (value == TriggerSource.ExtTrigger1)
                    _c.StartTriggerSource = N5103.Hardware.TriggerSource.ExtTrigger1;
                else if (value == TriggerSource.ExtTrigger2)
                    _c.StartTriggerSource = N5103.Hardware.TriggerSource.ExtTrigger2;
                else if (value == TriggerSource.RFPulseDetector)
                    _c.StartTriggerSource = N5103.Hardware.TriggerSource.RFPulseDetector;
                else if (value == TriggerSource.TXSync)
                    _c.StartTriggerSource = N5103.Hardware.TriggerSource.TXSync;
                else if (value == TriggerSource.DLBasicFrame)
                    _c.StartTriggerSource = N5103.Hardware.TriggerSource.DLBasicFrame;
                else if (value == TriggerSource.DLHyperFrame)
                    _c.StartTriggerSource = N5103.Hardware.TriggerSource.DLHyperFrame;
                else if (value == TriggerSource.DLNodeBFrame)
                    _c.StartTriggerSource = N5103.Hardware.TriggerSource.DLNodeBFrame;
                else if (value == TriggerSource.RXSync)
                    _c.StartTriggerSource = N5103.Hardware.TriggerSource.RXSync;
                else if (value == TriggerSource.ULBasicFrame)
                    _c.StartTriggerSource = N5103.Hardware.TriggerSource.ULBasicFrame;
                else if (value == TriggerSource.ULHyperFrame)
                    _c.StartTriggerSource = N5103.Hardware.TriggerSource.ULHyperFrame;
                else if (value == TriggerSource.ULNodeBFrame)
                    _c.StartTriggerSource = N5103.Hardware.TriggerSource.ULNodeBFrame;
                else
                    throw new InvalidEnumArgumentException();
            }
        }

        /// <summary>
        /// The delay is stored unsigned in _c. The setter admits only 0 to int.MaxValue, so any
        /// value set through it converts back to the same int in the getter.
        /// </summary>
        public int StartTriggerDelay
        {
            get { return (int)_c.StartTriggerDelay; }
            set
            {
                // The check comes first because casting a negative int to uint would wrap it to a
                // very large delay; for example, -1 would become 4294967295.
                if (value < 0)
                    throw new ArgumentOutOfRangeException("Trigger delay must be >= 0");
                _c.StartTriggerDelay = (uint)value;
            }
        }

        /// <summary>
        /// Only Negative is tested on read, so any other hardware polarity is reported as Positive.
        /// </summary>
        public Polarity StartTriggerPolarity
        {
            get
            {
                if (_c.StartTriggerPolarity == N5103.Hardware.PolarityType.Negative)
                    return Polarity.Negative;
                else
                    return Polarity.Positive;
            }
            // Only the two named members are accepted; anything else throws before _c is touched.
            set
            {
                if (value == Polarity.Negative)
                    _c.StartTriggerPolarity = N5103.Hardware.PolarityType.Negative;
                else if (value == Polarity.Positive)
                    _c.StartTriggerPolarity = N5103.Hardware.PolarityType.Positive;
                else
                    throw new InvalidEnumArgumentException();
            }
        }


        /// <summary>
        /// Mirrors StartTriggerSource for the stop trigger. The same unmatched value falls back to
        /// ULNodeBFrame on read.
        /// </summary>
        public TriggerSource StopTriggerSource
        {
            get
            {
                if (_c.StopTriggerSource == N5103.Hardware.TriggerSource.ExtTrigger1)
                    return TriggerSource.ExtTrigger1;
                else if (_c.StopTriggerSource == N5103.Hardware.TriggerSource.ExtTrigger2)
                    return TriggerSource.ExtTrigger2;
                else if (_c.StopTriggerSource == N5103.Hardware.TriggerSource.RFPulseDetector)
                    return TriggerSource.RFPulseDetector;
                else if (_c.StopTriggerSource == N5103.Hardware.TriggerSource.TXSync)
                    return TriggerSource.TXSync;
                else if (_c.StopTriggerSource == N5103.Hardware.TriggerSource.DLBasicFrame)
                    return TriggerSource.DLBasicFrame;
                else if (_c.StopTriggerSource == N5103.Hardware.TriggerSource.DLHyperFrame)
                    return TriggerSource.DLHyperFrame;
                else if (_c.StopTriggerSource == N5103.Hardware.TriggerSource.DLNodeBFrame)
                    return TriggerSource.DLNodeBFrame;
                else if (_c.StopTriggerSource == N5103.Hardware.TriggerSource.RXSync)
                    return TriggerSource.RXSync;
                else if (_c.StopTriggerSource == N5103.Hardware.TriggerSource.ULBasicFrame)
                    return TriggerSource.ULBasicFrame;
                else if (_c.StopTriggerSource == N5103.Hardware.TriggerSource.ULHyperFrame)
                    return TriggerSource.ULHyperFrame;
                else
                    return TriggerSource.ULNodeBFrame;
            }
            // As with the start trigger, an unnamed enum value throws here instead of being
            // stored.
            set
            {
                if (value == TriggerSource.ExtTrigger1)
                    _c.StopTriggerSource = N5103.Hardware.TriggerSource.ExtTrigger1;
                else if (value == TriggerSource.ExtTrigger2)
                    _c.StopTriggerSource = N5103.Hardware.TriggerSource.ExtTrigger2;
                else if (value == TriggerSource.RFPulseDetector)
                    _c.StopTriggerSource = N5103.Hardware.TriggerSource.RFPulseDetector;
                else if (value == TriggerSource.TXSync)
                    _c.StopTriggerSource = N5103.Hardware.TriggerSource.TXSync;
                else if (value == TriggerSource.DLBasicFrame)
                    _c.StopTriggerSource = N5103.Hardware.TriggerSource.DLBasicFrame;
                else if (value == TriggerSource.DLHyperFrame)
                    _c.StopTriggerSource = N5103.Hardware.TriggerSource.DLHyperFrame;
                else if (value == TriggerSource.DLNodeBFrame)
                    _c.StopTriggerSource = N5103.Hardware.TriggerSource.DLNodeBFrame;
                else if (value == TriggerSource.RXSync)
                    _c.StopTriggerSource = N5103.Hardware.TriggerSource.RXSync;
                else if (value == TriggerSource.ULBasicFrame)
                    _c.StopTriggerSource = N5103.Hardware.TriggerSource.ULBasicFrame;
                else if (value == TriggerSource.ULHyperFrame)
                    _c.StopTriggerSource = N5103.Hardware.TriggerSource.ULHyperFrame;
                else if (value == TriggerSource.ULNodeBFrame)
                    _c.StopTriggerSource = N5103.Hardware.TriggerSource.ULNodeBFrame;
                else
                    throw new InvalidEnumArgumentException();
            }
        }

        /// <summary>
        /// Same range rule as StartTriggerDelay: negative values are rejected so the unsigned field
        /// never receives a wrapped value.
        /// </summary>
        public int StopTriggerDelay
        {
            get { return (int)_c.StopTriggerDelay; }
            set
            {
                if (value < 0)
                    throw new ArgumentOutOfRangeException("Trigger delay must be >= 0");
                _c.StopTriggerDelay = (uint)value;
            }
        }

        /// <summary>
        /// Like StartTriggerPolarity, a read reports Positive for anything that is not Negative.
        /// </summary>
        public Polarity StopTriggerPolarity
        {
            get
            {
                if (_c.StopTriggerPolarity == N5103.Hardware.PolarityType.Negative)
                    return Polarity.Negative;
                else
                    return Polarity.Positive;
            }
            set
            {
                if (value == Polarity.Negative)
                    _c.StopTriggerPolarity = N5103.Hardware.PolarityType.Negative;
                else if (value == Polarity.Positive)
                    _c.StopTriggerPolarity = N5103.Hardware.PolarityType.Positive;
                else
                    throw new InvalidEnumArgumentException();
            }
        }
        #endregion

        #region TMCompleted Member
        /// <summary>
        /// Hidden from editor completion lists. Clients still subscribe to it to receive completed
        /// results.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event TMCompletedEventHandler HiddenTMCompleted;

        /// <summary>
        /// Runs when _c completes a measurement. It calls each subscriber separately so that one
        /// failing subscriber cannot stop the rest from being notified.
        /// </summary>
        private void OnTMCompleted(object sender, N5103.TimingMeasurement.TMCompletedEventArgs e)
        {
            // Copying the field to a local keeps the null check and the invocation list on the
            // same snapshot, even if clients subscribe or unsubscribe meanwhile.
            TMCompletedEventHandler subscribers = HiddenTMCompleted;
            if (subscribers != null)
            {
                // GetInvocationList returns a separate array, so removing a delegate inside the
                // loop does not disturb the iteration.
                Delegate[] invkList = subscribers.GetInvocationList();
                foreach (Delegate singleCast in invkList)
                {
                    try
                    {
                        // A fresh args object is built for each subscriber from e.GetResult(), so
                        // every client gets its own copy of the rounded value.
                        object[] eventargs = { sender,  new TMCompletedEventArgs(e.GetResult()) };
                        // The call goes through reflection, so any exception from the target
                        // arrives wrapped in a TargetInvocationException. The catch below handles
                        // it.
                        singleCast.Method.Invoke(singleCast.Target, eventargs);
                    }
                    catch (Exception)
                    {
                        Console.WriteLine("Remove delegate:" + singleCast);
                        // A subscriber that throws once is removed, so it is not called again on
                        // later completions.
                        HiddenTMCompleted -= (singleCast as TMCompletedEventHandler);
                    }
                }
            }
        }
        #endregion

        #region Public Overriden Methods

        /// <summary>
        /// Returning null gives the remoted object no lease, so remoting never disconnects it for
        /// lifetime reasons.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }
        #endregion
    }

    /// <summary>
    /// Marked Serializable so that remote clients receive a copy of the args by value, not a remote
    /// reference.
    /// </summary>
    [Guid("4DC6D436-8817-4c4b-841F-CE55DD0EBFED")]
    [ClassInterface(ClassInterfaceType.None)]
    [Serializable]
    public class TMCompletedEventArgs : EventArgs, CCW.ITMCompletedEventArgs
    {
        #region Private Members
        /// <summary>
        /// Stored in seconds, exactly as passed in. Rounding happens only in GetResult.
        /// </summary>
        private double _timeResult;

        /// <summary>
        /// Multiplying by these two factors in turn (1e9, then 1e-9) converts seconds to
        /// nanoseconds and back again.
        /// </summary>
        private double _secUnitMultiplier = Math.Pow(10, -9);
        private double _nsecUnitMultiplier = Math.Pow(10, 9);
        #endregion

        /// <summary>
        /// Internal, so only the measurement wrapper in this assembly creates these args.
        /// </summary>
        internal TMCompletedEventArgs(double timeResult)
        {
            this._timeResult = timeResult;
        }

        /// <summary>
        /// Returns the time in seconds, rounded to the nearest whole nanosecond. For example,
        /// 1.2345678e-6 s becomes 1234.5678 ns, which rounds to 1235 and is returned as 1.235e-6 s.
        /// </summary>
        public double GetResult()
        {
            double val = _timeResult * _nsecUnitMultiplier;    // convert from sec into nsec

            // Math.Round without a mode rounds an exact midpoint to the even integer, so a value
            // of 2.5 ns gives 2.
            double newVal = System.Math.Round(val);
            // Scaling back to seconds can add a tiny floating-point error, so the result is close
            // to a whole number of nanoseconds but may not be exactly one.
            newVal = (newVal * _secUnitMultiplier);

            return newVal;
        }
    }
}
