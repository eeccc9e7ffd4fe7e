/*
 * Exposes one N5103.Link SFP controller to remote and COM clients, turning its booleans into
 * SetClearBit values and its RateOption into SfpRate. The RXLos, TXFault, TransmitEnabled and Rate
 * members are guarded by the controller's Support* flags; each getter or setter throws
 * ApplicationException when the flag is false, as the Sfp2 test shows. The serdes wrapper is
 * chosen once in the constructor from the serdes controller's type and handed out by GetSerdes.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Agilent.BasebandStudio.N5103.Common;

namespace Agilent.BasebandStudio.N5120.Remoting
{
    [Guid("9FE138CC-1CAF-4386-8D46-0CF99E9F3EFB")]
    [ClassInterface(ClassInterfaceType.None)]
    public class SfpModule : MarshalByRefObject, CCW.ISfpModule
    {
        #region Private Members
        private N5103.Link.SfpController _c;
        private Serdes _serdes;
        #endregion

        #region Internal Constructor
        /// <summary>
        /// Internal, so only this assembly builds these wrappers. A TlkSerdesController gets a
        /// TlkSerdes; every other controller is passed to PmcSerdes through an as cast. Because the
        /// wrapper is built here, GetSerdes returns the same instance on every call, and settings
        /// made through it stay on one object.
        /// </summary>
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

        /// <summary>
        /// No support check, so it answers on every SFP, including one that refuses all the
        /// optional signals.
        /// </summary>
        public bool IsConnected()
        {
            return _c.Connected;
        }

        public SetClearBit RXLosBit
        {
            get
            {
                // The support check comes first, so an SFP without the signal throws instead of
                // reporting a value.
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

                // Any RateOption other than Full reads back as Reduced.
                if (_c.Rate == RateOption.Full)
                    return SfpRate.Full;
                else
                    return SfpRate.Reduced;
            }
            set
            {
                // The support check runs before the value check. On an SFP without rate select,
                // even an invalid value therefore gives ApplicationException rather than
                // InvalidEnumArgumentException.
                if (!_c.SupportRateSelect)
                    throw new ApplicationException("RATE_SELECT is not implemented in the SFP");

                // Only Full and Reduced are mapped. Any other SfpRate, such as an integer cast to
                // the enum, throws InvalidEnumArgumentException and leaves the controller
                // unchanged.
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

        /// <summary>
        /// Null gives an infinite lease, so remoting does not disconnect this object after idle
        /// time.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }
        #endregion
    }
}
