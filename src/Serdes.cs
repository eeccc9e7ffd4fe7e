/*
 * Wraps a SerdesController for remote and COM clients. It translates the internal loopback setting
 * between the link-layer and Remoting Loopback enums, and passes the Enabled flag straight
 * through. Apart from the controller it keeps no state, so every get reads the controller's
 * current value.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Agilent.BasebandStudio.N5120.Remoting.CCW;

using Link = Agilent.BasebandStudio.N5103.Link;

namespace Agilent.BasebandStudio.N5120.Remoting
{
    [Guid("908F4031-CE39-4179-ABBC-7B664BCE10B0")]
    [ClassInterface(ClassInterfaceType.None)]
    public class Serdes : MarshalByRefObject, ISerdes
    {
        internal Serdes(Link.SerdesController c)
        {
            _c = c;
        }

        /// <summary>
        /// This is used to check data integrity, not intended to be used together with an external device.
        /// </summary>
        public Loopback InternalLoopback
        {
            get 
            {
                // Any value other than Off reads as On.
                if (_c.InternalLoopback == Link.Loopback.Off)
                {
                    return Remoting.Loopback.Off;
                }
                else
                {
                    return Loopback.On;
                }
            }
            set 
            {
                // Off and On are the only accepted values. Any other cast value throws and leaves
                // the loopback setting unchanged.
                if(value == Remoting.Loopback.Off)
                {
                    _c.InternalLoopback = Link.Loopback.Off;
                }
                else if(value == Remoting.Loopback.On)
                {
                    _c.InternalLoopback = Link.Loopback.On;
                }
                else
                {
                    throw new InvalidEnumArgumentException();
                }
            }
        }

        /// <summary>
        /// Enable or disable the SERDES chip. By default, it is enabled.
        /// </summary>
        public bool Enabled
        {
            // The bool is read from and written to the controller with no translation.
            get { return _c.Enabled; }
            set { _c.Enabled = value; }
        }

        /// <summary>
        /// A null lease gives this remoted object an infinite lifetime.
        /// </summary>
        public override Object InitializeLifetimeService()
        {
            return null;
        }

        private Link.SerdesController _c;
    }
}
