namespace Agilent.BasebandStudio.N5120.Remoting.CCW
{
   using System;
   using System.Runtime.InteropServices;

   /// <summary>
   /// The TimingMeasurement Interface exposes members that allows timing difference
   ///  	measurements to be performed.
   /// </summary>
   [Guid("E9323CCF-F51A-4d70-BF39-E715F7C0BD9F")]
   [InterfaceType(ComInterfaceType.InterfaceIsDual)]
   [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
   public interface ITimingMeasurement
   {
      /// <summary>
      ///     Gets the measurement uncertainty in seconds.
      /// </summary>
      [DispId(1361051648)]
      double GetMeasurementUncertainty();
      /// <summary>
      /// The DispIds and the declaration order are both part of the COM contract. Late-bound
      /// clients call by DispId, and early-bound clients of this dual interface call by vtable
      /// slot, which follows member order. Renumbering, reordering or inserting members here breaks
      /// existing callers.
      /// </summary>
      [DispId(1361051651)]
      TriggerSource StartTriggerSource{get; set; }
      /// <summary>
      /// The getter and setter of one property share a single DispId, and COM tells them apart by
      /// invoke kind, so each property needs only one number.
      /// </summary>
      [DispId(1361051652)]
      int StartTriggerDelay{get; set; }
      [DispId(1361051653)]
      Polarity StartTriggerPolarity{get; set; }
      /// <summary>
      /// The stop settings mirror the start settings with the same types, so any change to one
      /// group's types needs the same change in the other.
      /// </summary>
      [DispId(1361051654)]
      TriggerSource StopTriggerSource{get; set; }
      [DispId(1361051655)]
      int StopTriggerDelay{get; set; }
      [DispId(1361051656)]
      Polarity StopTriggerPolarity{get; set; }
   }

   /// <summary>
   /// This Guid is the interface identity seen by COM clients, and changing it stops existing
   /// clients from finding the interface. DispIds are scoped to one interface, so reusing
   /// 1361051648 from ITimingMeasurement here does not clash.
   /// </summary>
   [Guid("50F46325-58BE-4e39-B53A-DAF179110CBE")]
   [InterfaceType(ComInterfaceType.InterfaceIsDual)]
   [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
   public interface ITMCompletedEventArgs
   {
      /// <summary>
      ///		Returns the measurement performed.
      ///	</summary>
      [DispId(1361051648)]
      double GetResult();
   }

	/// <summary>
	/// Defines an interface for a SFP type device.
	/// <para>SFP, Small Form-factor Pluggable, is a widely-used hot-swappable optical transceiver
	/// package for Fibre Channel, Gigabit Ethernet, and other communications applications.
	/// It interfaces to an SERDES via differential AC-coupled LVDS.</para>
	/// </summary>
	[Guid("2250CC23-294D-485e-973C-E7F887DDA03F")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
	public interface ISfpModule
	{
		/// <summary>
		/// Returns a value indicating whether the SFP module is connected.
		/// </summary>
		[DispId(1361051648)]
		bool IsConnected();
		/// <summary>
		/// An indicator that tells us there is a problem with a receive channel.
		/// </summary>
		[DispId(1361051649)]
		SetClearBit RXLosBit { get; }
		/// <summary>
		/// Indicates a device error such as laser fault.
		/// </summary>
		[DispId(1361051650)]
		SetClearBit TXFaultBit { get; }

		/// <summary>
		/// Returns an object that is connected to the SFP module.
		/// </summary>
		[DispId(1361051651)]
		Serdes GetSerdes();

		/// <summary>
		/// Gets or sets a value indicating whether the SFP module is enabled to transmit.
		/// </summary>
		[DispId(1361051652)]
		bool TransmitEnabled { get; set; }

		/// <summary>
		/// Gets or sets the baud rate that the module is configured to.
		/// </summary>
		[DispId(1361051653)]
		SfpRate Rate { get; set; }
	}

	/// <summary>
	/// The TLK serdes chip commonly used by the N5106A
	/// </summary>
	[Guid("32EC6FC0-B4A1-4cd1-A737-11B76CBB398F")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
	public interface ITlkSerdes
	{
		/// <summary>
		/// An indicator that tells us there is a problem with a receive channel.
		/// </summary>
		[DispId(1361051648)]
		SetClearBit SerdesRXLosBit { get; }

		/// <summary>
		/// Gets/sets the serdes bit rate.
		/// </summary>
		[DispId(1361051649)]
		TlkRate BitRate { get; set; }
	}

	/// <summary>
	/// Defines methods and properties that can be used to configure the Uplink.
	/// </summary>
	[Guid("BBC7E9DB-8C48-45f8-951C-9689D29D3FEA")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
	public interface IUplink
	{
		/// <summary>
		/// Gets and sets the carrier ID.
		/// </summary>
		[DispId(1361051648)]
		int CarrierID { get; set; }

		/// <summary>
		/// Gets and sets the Sample Width.
		/// </summary>
		[DispId(1361051649)]
		int SampleWidth { get; set; }

		/// <summary>
		/// Gets and sets the OverSampling Ratio.
		/// </summary>
		[DispId(1361051650)]
		OverSamplingRatio OverSamplingRatio { get; set; }

		/// <summary>
		/// Gets and sets the Frame Packing Type.
		/// </summary>
		[DispId(1361051651)]
		FramePacking FramePackingType { get; set; }

		/// <summary>
		/// Gets or sets the word address (used for source address when hdlc is enabled).
		/// </summary>
		[DispId(1361051652)]
		int WordAddress { get; set; }

		/// <summary>
		/// Gets or sets the bit address (used for source address when hdlc is enabled).
		/// </summary>
		[DispId(1361051653)]
		int BitAddress { get; set; }

		/// <summary>
		/// Gets or sets the destination address type.
		/// </summary>
		[DispId(1361051654)]
		DestinationType DestinationType { get; set; }

		/// <summary>
		/// Retrieves the current destination as the uplink sees it.
		/// </summary>
		[DispId(1361051655)]
		Destination GetCurrentDestination();

		/// <summary>
		/// Checks to see if uplink is connected to VSA.
		/// </summary>
		[DispId(1361051656)]
		bool IsConnectedToVsa { get; }

	}
}
