/*
 * Relays events from an RETest and its sub-objects through a single object, so a client subscribes
 * here instead of on six separate sources. The constructor hooks one handler onto each Hidden*
 * event: the RETest itself, plus its timing measurement, uplink, C&M control, link control and
 * downlink. Each handler raises the matching public event with the original sender and arguments.
 * Exit removes the same delegates again; until it runs, the RETest keeps this helper reachable and
 * keeps calling it. The COM attributes expose the public events through the CCW.IRETestEvents
 * source interface, and no class interface is generated, so COM sees only the CCW interfaces.
 */
using System;
using System.Runtime.InteropServices;

namespace Agilent.BasebandStudio.N5120.Remoting
{
    [Guid("B3ED6DCB-0509-46c9-BCDC-B5B2A3CE7555")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(CCW.IRETestEvents))]
    public class RETestEventHelper : MarshalByRefObject, CCW.IRETestEventHelper
    {
        #region Event Declarations
        /// <summary>
        /// Each public event mirrors one Hidden* event of the proxy and fires only while this
        /// helper is subscribed, from construction until Exit.
        /// </summary>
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
        /// <summary>
        /// The RETest passed in. The constructor dereferences it at once, so a null proxy ends
        /// construction with a NullReferenceException before any event is hooked.
        /// </summary>
        private RETest _proxy = null;
        #endregion

        #region Public Constructor
        public RETestEventHelper(RETest proxy)
        {
            _proxy = proxy;

            // The delegates are created once and kept in fields, so Exit removes the very
            // instances the constructor added.
            _messageReportedEH = new MessageReportedEventHandler(this.OnMessageReported);
            _tmCompletedEH = new TMCompletedEventHandler(this.OnTMCompleted);
            _ulCompletedEH = new ULCompletedEventHandler(this.OnULCompleted);
            _cmReceiveCompletedEH = new CMReceiveCompletedEventHandler(this.OnCMReceiveCompleted);
            _cmReceiveIncompleteTimedOutEH = new CMReceiveIncompleteTimedOutEventHandler(this.OnCMReceiveIncompleteTimeOut);
            _cmSendCompletedEH = new CMSendCompletedEventHandler(this.OnCMSendCompleted);
            _linkStateChangedEH = new LinkStateChangedEventHandler(this.OnLinkStateChanged);
            _dlCompletedEH = new DLCompletedEventHandler(this.OnDLCompleted);

            // Each sub-object is fetched through its getter at subscription time. Exit calls the
            // getters again, so it unsubscribes from whatever they return at that point.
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
        /// <summary>
        /// Detaches every handler the constructor added, after which the public events stop firing.
        /// It does not clear _proxy, so a second call repeats the same removals.
        /// </summary>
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

        /// <summary>
        /// Each On* method copies the event to a local before the null check. A subscriber removed
        /// on another thread between the check and the call therefore cannot cause a
        /// NullReferenceException. Sender and arguments pass through unchanged, so clients see the
        /// originating object rather than this helper.
        /// </summary>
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

        /// <summary>
        /// Bound to the CMReceiveIncompleteTimedOut event, although the method name ends in
        /// TimeOut.
        /// </summary>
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

        /// <summary>
        /// Returning null gives this remoted object an infinite lease, so the remoting lifetime
        /// service does not disconnect it after a period without calls.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }
        #endregion
    }
}
