using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Agilent.BasebandStudio.N5103.Hardware;
using Agilent.BasebandStudio.N5103.Common;

namespace Agilent.BasebandStudio.N5120.Remoting
{
    [Guid("3E3CA178-3329-4f6f-925F-C9F6E4B13E1D")]
    [ClassInterface(ClassInterfaceType.None)]
    public class TimingMeasurement : MarshalByRefObject, CCW.ITimingMeasurement
    {
        #region Private Members
        private N5103.TimingMeasurement.TMController _c;
        #endregion

        #region Internal Constructor
        internal TimingMeasurement(N5103.TimingMeasurement.TMController c)
        {
            _c = c;
            _c.OnTMCompleted += new N5103.TimingMeasurement.TMCompletedHandler(OnTMCompleted);
        }
        #endregion

        #region Public Methods
        public double GetMeasurementUncertainty()
        {
            return _c.GetMeasurementUncertainty();
        }
        #endregion

        #region Public Properties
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

        public int StartTriggerDelay
        {
            get { return (int)_c.StartTriggerDelay; }
            set
            {
                if (value < 0)
                    throw new ArgumentOutOfRangeException("Trigger delay must be >= 0");
                _c.StartTriggerDelay = (uint)value;
            }
        }

        public Polarity StartTriggerPolarity
        {
            get
            {
                if (_c.StartTriggerPolarity == N5103.Hardware.PolarityType.Negative)
                    return Polarity.Negative;
                else
                    return Polarity.Positive;
            }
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
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event TMCompletedEventHandler HiddenTMCompleted;

        private void OnTMCompleted(object sender, N5103.TimingMeasurement.TMCompletedEventArgs e)
        {
            TMCompletedEventHandler subscribers = HiddenTMCompleted;
            if (subscribers != null)
            {
                Delegate[] invkList = subscribers.GetInvocationList();
                foreach (Delegate singleCast in invkList)
                {
                    try
                    {
                        object[] eventargs = { sender,  new TMCompletedEventArgs(e.GetResult()) };
                        singleCast.Method.Invoke(singleCast.Target, eventargs);
                    }
                    catch (Exception)
                    {
                        Console.WriteLine("Remove delegate:" + singleCast);
                        HiddenTMCompleted -= (singleCast as TMCompletedEventHandler);
                    }
                }
            }
        }
        #endregion

        #region Public Overriden Methods

        public override object InitializeLifetimeService()
        {
            return null;
        }
        #endregion
    }

    [Guid("4DC6D436-8817-4c4b-841F-CE55DD0EBFED")]
    [ClassInterface(ClassInterfaceType.None)]
    [Serializable]
    public class TMCompletedEventArgs : EventArgs, CCW.ITMCompletedEventArgs
    {
        #region Private Members
        private double _timeResult;

        private double _secUnitMultiplier = Math.Pow(10, -9);
        private double _nsecUnitMultiplier = Math.Pow(10, 9);
        #endregion

        internal TMCompletedEventArgs(double timeResult)
        {
            this._timeResult = timeResult;
        }

        public double GetResult()
        {
            double val = _timeResult * _nsecUnitMultiplier;    // convert from sec into nsec

            double newVal = System.Math.Round(val);
            newVal = (newVal * _secUnitMultiplier);

            return newVal;
        }
    }

    [Guid("9FE138CC-1CAF-4386-8D46-0CF99E9F3EFB")]
    [ClassInterface(ClassInterfaceType.None)]
    public class SfpModule : MarshalByRefObject, CCW.ISfpModule
    {
        #region Private Members
        private N5103.Link.SfpController _c;
        private Serdes _serdes;
        #endregion

        #region Internal Constructor
        internal SfpModule(N5103.Link.SfpController c)
        {
            _c = c;
            N5103.Link.SerdesController serdesc = c.GetSerdes();
            if (serdesc is N5103.Link.TlkSerdesController)
                _serdes = new TlkSerdes(serdesc as N5103.Link.TlkSerdesController);
            else
                _serdes = new PmcSerdes(serdesc as N5103.Link.PmcSerdesController);
        }
        #endregion

        #region Public Methods

        public bool IsConnected()
        {
            return _c.Connected;
        }

        public SetClearBit RXLosBit
        {
            get
            {
                if (!_c.SupportRXLos)
                    throw new ApplicationException("Loss of Signal is not implemented in the SFP");

                if (_c.RXLos == true)
                    return SetClearBit.Set;
                else
                    return SetClearBit.Clear;
            }
        }

        public SetClearBit TXFaultBit
        {
            get
            {
                if (!_c.SupportTXFault)
                    throw new ApplicationException("TX_FAULT signal is not implemented in the SFP");

                if (_c.TXFault == true)
                    return SetClearBit.Set;
                else
                    return SetClearBit.Clear;
            }
        }

        public Serdes GetSerdes()
        {
            return _serdes;
        }

        public bool TransmitEnabled
        {
            get
            {
                if (!_c.SupportTransmitDisabled)
                    throw new ApplicationException("TX_DISABLE is not implemented in the SFP");

                return _c.TransmitEnabled;
            }
            set
            {
                if (!_c.SupportTransmitDisabled)
                    throw new ApplicationException("TX_DISABLE is not implemented in the SFP");

                _c.TransmitEnabled = value;
            }
        }

        public SfpRate Rate
        {
            get
            {
                if (!_c.SupportRateSelect)
                    throw new ApplicationException("RATE_SELECT is not implemented in the SFP");

                if (_c.Rate == RateOption.Full)
                    return SfpRate.Full;
                else
                    return SfpRate.Reduced;
            }
            set
            {
                if (!_c.SupportRateSelect)
                    throw new ApplicationException("RATE_SELECT is not implemented in the SFP");

                if (value == SfpRate.Full)
                    _c.Rate = RateOption.Full;
                else if (value == SfpRate.Reduced)
                    _c.Rate = RateOption.Reduced;
                else
                    throw new InvalidEnumArgumentException();
            }
        }
        #endregion Public Methods	

        #region Public Overriden Methods

        public override object InitializeLifetimeService()
        {
            return null;
        }
        #endregion
    }

    [Guid("984115B9-6694-4afb-A5DC-30CCDB58B5BA")]
    [ClassInterface(ClassInterfaceType.None)]
    [Serializable]
    public class TlkSerdes : Serdes, CCW.ITlkSerdes
    {
        #region Private Members
        private N5103.Link.TlkSerdesController _c;
        #endregion

        #region Internal Constructor
        internal TlkSerdes(N5103.Link.TlkSerdesController c)
            : base(c)
        {
            _c = c;
        }
        #endregion

        #region Public Methods

        public SetClearBit SerdesRXLosBit
        {
            get
            {
                if (_c.RXLos == true)
                    return SetClearBit.Set;
                else
                    return SetClearBit.Clear;
            }
        }

        public TlkRate BitRate
        {
            get
            {
                if (_c.BitRate == N5103.Link.TlkBitRate.Full)
                    return TlkRate.R614_4;
                else
                    return TlkRate.R1228_8;
            }
            set
            {
                if (value == TlkRate.R614_4)
                    _c.BitRate = N5103.Link.TlkBitRate.Full;
                else if (value == TlkRate.R1228_8)
                    _c.BitRate = N5103.Link.TlkBitRate.Reduced;
                else
                    throw new InvalidEnumArgumentException();
            }
        }
        #endregion Public Methods	

        #region Public Overriden Methods

        public override object InitializeLifetimeService()
        {
            return null;
        }
        #endregion
    }

    [Guid("B3ED6DCB-0509-46c9-BCDC-B5B2A3CE7555")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(CCW.IRETestEvents))]
    public class RETestEventHelper : MarshalByRefObject, CCW.IRETestEventHelper
    {
        #region Event Declarations
        public event MessageReportedEventHandler MessageReported;
        public event TMCompletedEventHandler TMCompleted;
        public event ULCompletedEventHandler ULCompleted;
        public event CMSendCompletedEventHandler CMSendCompleted;
        public event CMReceiveCompletedEventHandler CMReceiveCompleted;
        public event CMReceiveIncompleteTimedOutEventHandler CMReceiveIncompleteTimedOut;
        public event LinkStateChangedEventHandler LinkStateChanged;
        public event DLCompletedEventHandler DLCompleted;
        #endregion

        #region Private Member
        private RETest _proxy = null;
        #endregion

        #region Public Constructor
        public RETestEventHelper(RETest proxy)
        {
            _proxy = proxy;

            _messageReportedEH = new MessageReportedEventHandler(this.OnMessageReported);
            _tmCompletedEH = new TMCompletedEventHandler(this.OnTMCompleted);
            _ulCompletedEH = new ULCompletedEventHandler(this.OnULCompleted);
            _cmReceiveCompletedEH = new CMReceiveCompletedEventHandler(this.OnCMReceiveCompleted);
            _cmReceiveIncompleteTimedOutEH = new CMReceiveIncompleteTimedOutEventHandler(this.OnCMReceiveIncompleteTimeOut);
            _cmSendCompletedEH = new CMSendCompletedEventHandler(this.OnCMSendCompleted);
            _linkStateChangedEH = new LinkStateChangedEventHandler(this.OnLinkStateChanged);
            _dlCompletedEH = new DLCompletedEventHandler(this.OnDLCompleted);

            _proxy.HiddenMessageReported += _messageReportedEH;
            _proxy.GetTimingMeasurement().HiddenTMCompleted += _tmCompletedEH;
            _proxy.GetUplink().HiddenULCompleted += _ulCompletedEH;
            _proxy.GetCAndMControl().HiddenCMReceiveCompleted += _cmReceiveCompletedEH;
            _proxy.GetCAndMControl().HiddenCMReceiveIncompleteTimedOut += _cmReceiveIncompleteTimedOutEH;
            _proxy.GetCAndMControl().HiddenCMSendCompleted += _cmSendCompletedEH;
            _proxy.GetLinkControl().HiddenLinkStateChanged += _linkStateChangedEH;
            _proxy.GetDownlink().HiddenDLCompleted += _dlCompletedEH;
        }
        #endregion

        #region Public Methods
        public void Exit()
        {
            if (_proxy != null)
            {
                _proxy.HiddenMessageReported -= _messageReportedEH;
                _proxy.GetTimingMeasurement().HiddenTMCompleted -= _tmCompletedEH;
                _proxy.GetUplink().HiddenULCompleted -= _ulCompletedEH;
                _proxy.GetCAndMControl().HiddenCMReceiveCompleted -= _cmReceiveCompletedEH;
                _proxy.GetCAndMControl().HiddenCMReceiveIncompleteTimedOut -= _cmReceiveIncompleteTimedOutEH;
                _proxy.GetCAndMControl().HiddenCMSendCompleted -= _cmSendCompletedEH;
                _proxy.GetLinkControl().HiddenLinkStateChanged -= _linkStateChangedEH;
                _proxy.GetDownlink().HiddenDLCompleted -= _dlCompletedEH;
            }
        }

        public void OnMessageReported(object sender, MessageReportedEventArgs e)
        {
            MessageReportedEventHandler subscribers = MessageReported;
            if (subscribers != null)
            {
                subscribers(sender, e);
            }
        }

        public void OnTMCompleted(object sender, TMCompletedEventArgs e)
        {
            TMCompletedEventHandler subscribers = TMCompleted;
            if (subscribers != null)
            {
                subscribers(sender, e);
            }
        }

        public void OnULCompleted(object sender, EventArgs e)
        {
            ULCompletedEventHandler subscribers = ULCompleted;
            if (subscribers != null)
            {
                subscribers(sender, e);
            }
        }

        public void OnCMReceiveCompleted(object sender, EventArgs e)
        {
            CMReceiveCompletedEventHandler subscribers = CMReceiveCompleted;
            if (subscribers != null)
            {
                subscribers(sender, e);
            }
        }

        public void OnCMReceiveIncompleteTimeOut(object sender, EventArgs e)
        {
            CMReceiveIncompleteTimedOutEventHandler subscribers = CMReceiveIncompleteTimedOut;
            if (subscribers != null)
            {
                subscribers(sender, e);
            }
        }

        public void OnCMSendCompleted(object sender, EventArgs e)
        {
            CMSendCompletedEventHandler subscribers = CMSendCompleted;
            if (subscribers != null)
            {
                subscribers(sender, e);
            }
        }

        public void OnLinkStateChanged(object sender, LinkStateChangedEventArgs e)
        {
            LinkStateChangedEventHandler subscribers = LinkStateChanged;
            if (subscribers != null)
            {
                subscribers(sender, e);
            }
        }

        public void OnDLCompleted(object sender, EventArgs e)
        {
            DLCompletedEventHandler subscribers = DLCompleted;
            if (subscribers != null)
            {
                subscribers(sender, e);
            }
        }
        #endregion Public Methods	

        #region Private Members
        private MessageReportedEventHandler _messageReportedEH;
        private TMCompletedEventHandler _tmCompletedEH;
        private ULCompletedEventHandler _ulCompletedEH;
        private CMReceiveCompletedEventHandler _cmReceiveCompletedEH;
        private CMReceiveIncompleteTimedOutEventHandler _cmReceiveIncompleteTimedOutEH;
        private CMSendCompletedEventHandler _cmSendCompletedEH;
        private LinkStateChangedEventHandler _linkStateChangedEH;
        private DLCompletedEventHandler _dlCompletedEH;
        #endregion

        #region Public Overriden Methods

        public override object InitializeLifetimeService()
        {
            return null;
        }
        #endregion
    }
}
