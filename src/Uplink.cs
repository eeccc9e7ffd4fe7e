using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.CompilerServices;

namespace Agilent.BasebandStudio.N5120.Remoting
{
	public delegate void ULCompletedEventHandler(object sender, System.EventArgs e);
	

	/// <summary>
	/// Uplink settings of the instrument, exposed to remote and COM clients.
	/// </summary>
	[Guid("067FDF1B-5456-482b-BB6B-B6207D331840")]
    [ClassInterface(ClassInterfaceType.None)]
	public class Uplink:  MarshalByRefObject, CCW.IUplink
	{
		/// <summary>
		/// Backing field for HiddenULCompleted. It is read only as a snapshot when relaying.
		/// </summary>
		private ULCompletedEventHandler ulCompleted=null;		// Needed for CCW Events

		#region CCW events
		[EditorBrowsable(EditorBrowsableState.Never)] // should be hidden from UI
		public event  ULCompletedEventHandler HiddenULCompleted
		{
			// Synchronized locks on this instance, so adds and removes from different threads do
			// not lose handlers.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { ulCompleted+=value;}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove{ulCompleted-=value;}
		}

		#endregion

		internal Uplink( Agilent.BasebandStudio.N5103.Uplink.UplinkController c)
		{
			this._c =c;
			//Subscribe to Uplink capture complete - for CCW events.
			_c.OnULCaptureCompleteEvent+=new Agilent.BasebandStudio.N5103.Uplink.UplinkCaptureCompleteHandler(OnULComplete);
		}

		//Subscriber of "UplinkCaptureCompleteHandler" event.
		private void OnULComplete(object sender, System.EventArgs e)
		{
			// Raise "UplCaptureComplete event to top-level clients(CCW clients) subscribed.
			// NOTE: ULComplete event is needed only for CCW.
			ULCompletedEventHandler subscribers=ulCompleted;
			if(subscribers!=null)
			{
				// Each handler is invoked separately, so one that throws does not keep the rest
				// from being called. The array is a snapshot, so removing a handler during the
				// loop is allowed.
				Delegate[] handlers=subscribers.GetInvocationList();
				foreach(Delegate handler in handlers)
				{
					try {
						// Method.Invoke reports handler exceptions as TargetInvocationException,
						// which is caught below.
						handler.Method.Invoke(handler.Target, new object[]{sender, e});
					}
					catch( Exception ){
						Console.WriteLine("Remove delegate:"+handler);
						// Removes through the synchronized accessor. A handler that throws once is
						// not called again.
						HiddenULCompleted-=(handler as ULCompletedEventHandler);
					}
				}
			}
		}

		#region Implementation of IUplink
		public int CarrierID
		{
			get
			{
				return _c.AntennaCarrierID;
			}
			set
			{
				_c.AntennaCarrierID=value;
			}
		}

		public int SampleWidth
		{
			get
			{
				// Returns the numeric value of the controller's SampleWidth enum.
				return Convert.ToInt32(_c.SampleWidth);
			}
			set
			{
				// Only values from the numeric value of Bit8_SC to that of Bit14_SC, inclusive,
				// are cast straight to the enum and applied. Anything else leaves the setting
				// unchanged without an error.
				if (
					value<= Convert.ToInt32(Agilent.BasebandStudio.N5103.Uplink.SampleWidth.Bit14_SC)
					&& 
					value>= Convert.ToInt32(Agilent.BasebandStudio.N5103.Uplink.SampleWidth.Bit8_SC)
					)
				{
					_c.SampleWidth= (Agilent.BasebandStudio.N5103.Uplink.SampleWidth)value;
				}
			}
		}

		public  Remoting.OverSamplingRatio OverSamplingRatio
		{
			get
			{
				// Any ratio other than x2 reads back as Four.
				if ( _c.OverSamplingRatio == Agilent.BasebandStudio.N5103.Hardware.OverSamplingRatio.x2)
				{
					return Remoting.OverSamplingRatio.Two;
				}
				else
				{
					return Remoting.OverSamplingRatio.Four;
				}								
			}
			set
			{
                if (value == Remoting.OverSamplingRatio.Two)
                {
                    _c.OverSamplingRatio = Agilent.BasebandStudio.N5103.Hardware.OverSamplingRatio.x2;
                }
                else if (value == Remoting.OverSamplingRatio.Four)
                {
                    _c.OverSamplingRatio = Agilent.BasebandStudio.N5103.Hardware.OverSamplingRatio.x4;
                }
                else
                {
                    throw new InvalidEnumArgumentException();
                }
			}
		}

		public Remoting.FramePacking FramePackingType
		{
			get
			{
				// Anything other than Flexible reads back as Packed.
				if ( _c.FramePacking == Agilent.BasebandStudio.N5103.Uplink.FramePackingOption.Flexible)
				{
					return Remoting.FramePacking.Flexible;
				}
				else
				{
					return Remoting.FramePacking.Packed;
				}
			}
			set
			{
                if (value == Remoting.FramePacking.Flexible)
                {
                    _c.FramePacking = Agilent.BasebandStudio.N5103.Uplink.FramePackingOption.Flexible;
                }
                else if (value == Remoting.FramePacking.Packed)
                {
                    _c.FramePacking = Agilent.BasebandStudio.N5103.Uplink.FramePackingOption.Packed;
                }
                else
                {
                    throw new InvalidEnumArgumentException();
                }
			}
		}

		public int WordAddress
		{
			get
			{
				return _c.WordAddress;
			}
			set
			{
				_c.WordAddress=value;
			}
		}

		public int BitAddress
		{
			get
			{
				return _c.BitAddress;
			}
			set
			{
				 _c.BitAddress=value;
			}
		}

		public DestinationType DestinationType
		{
			get
			{
				// Any type other than Vsa or Ber reads back as File.
				if (Agilent.BasebandStudio.N5103.Uplink.DestinationTypeEnum.Vsa == _c.DestinationType)
				{
					return DestinationType.Vsa;
				}
				else if (Agilent.BasebandStudio.N5103.Uplink.DestinationTypeEnum.Ber == _c.DestinationType)
				{
					return DestinationType.Ber;
				}
				else 
				{
					return DestinationType.File;
				}			
			}
			set
			{
                if (value == Remoting.DestinationType.Vsa)
                {
                    _c.DestinationType = Agilent.BasebandStudio.N5103.Uplink.DestinationTypeEnum.Vsa;                  
                }
                else if (value == Remoting.DestinationType.Ber)
                {
                    _c.DestinationType = Agilent.BasebandStudio.N5103.Uplink.DestinationTypeEnum.Ber;                    
                }
                else if (value == Remoting.DestinationType.File)
                {
                    _c.DestinationType = Agilent.BasebandStudio.N5103.Uplink.DestinationTypeEnum.File;
                }
                else
                {
                    throw new InvalidEnumArgumentException();
                }
			}
		}

		/// <summary>
		/// Builds a new wrapper on every call, chosen by the current DestinationType. File, or any
		/// type other than Vsa and Ber, gives a HardDisk.
		/// </summary>
		public Destination GetCurrentDestination()
		{
            if (this.DestinationType == Remoting.DestinationType.Vsa)
			{
				return new VSA(_c);
			}
            else if (this.DestinationType == Remoting.DestinationType.Ber)
			{
				return new BerControl(_c.GetBerController());
			}
			else 
			{
				return new HardDisk(_c);
			}
		}

		public bool IsConnectedToVsa
		{
			get
			{
				// Reads the controller directly, so it agrees with DestinationType being Vsa.
				return _c.DestinationType == Agilent.BasebandStudio.N5103.Uplink.DestinationTypeEnum.Vsa;
			}
		}

		#endregion

		// MarshallByRefObject derived classes are normally leased out from the server for a default 
		// duration of 5 minutes. Remoting will terminate the object if you do not lease it. 
		// However, in the GUI, we write note objects as field members that are used by property getters. 
		// If we allow them to be terminated, we could get an InvalidOperationException "Trying to use 
		// a note that is no longer in scope.". To solve this, we simply override the 
		// InitializeLifetimeService method here and return null to indicate "I want an infinite lease".
		public override object InitializeLifetimeService()
		{
			return null;
		}

        /// <summary>
        /// The UplinkController object
        /// </summary>
		private Agilent.BasebandStudio.N5103.Uplink.UplinkController _c;
	}
}
