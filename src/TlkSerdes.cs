/*
 * Wraps an N5103.Link TlkSerdesController as a Serdes for remote and COM clients. It adds the
 * serdes RXLos bit as a SetClearBit, and a bit rate mapped between the controller's Full/Reduced
 * options and the TlkRate values.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Agilent.BasebandStudio.N5120.Remoting
{
    [Guid("984115B9-6694-4afb-A5DC-30CCDB58B5BA")]
    [ClassInterface(ClassInterfaceType.None)]
    [Serializable]
    public class TlkSerdes : Serdes, CCW.ITlkSerdes
    {
        #region Private Members
        /// <summary>
        /// The same controller that was given to the base, kept with its Tlk type so the Tlk-only
        /// members need no cast.
        /// </summary>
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
                // Full reads as R614_4 and every other controller value as R1228_8; the setter
                // maps the pair back the same way.
                if (_c.BitRate == N5103.Link.TlkBitRate.Full)
                    return TlkRate.R614_4;
                else
                    return TlkRate.R1228_8;
            }
            set
            {
                // Values other than the two mapped rates throw InvalidEnumArgumentException
                // without touching the controller.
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
}
