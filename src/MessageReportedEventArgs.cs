using System;

namespace Agilent.BasebandStudio.N5120.Remoting
{

	/// <internal/>
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	[System.Serializable]
	[System.Runtime.InteropServices.GuidAttribute("C72CFC96-02F0-42b0-8F88-DB4D1828332B")]
	public class MessageReportedEventArgs : EventArgs, CCW.IMessageReportedEventArgs
	{
		private string _msgText;
		private DateTime _timestamp;
		private MessageType _msgType;

		/// <summary>
		/// Copies text and receive time out of the message, so the serializable args carry only
		/// plain values.
		/// </summary>
		internal MessageReportedEventArgs(Agilent.BasebandStudio.N5103.CommonUtilities.Message m)
 		{
			_msgText = m.MessageText;
			_timestamp = m.Received;
			// Only Error and Warning keep their own kind; every other source type becomes Info.
			if (m.MessageType==Agilent.BasebandStudio.N5103.CommonUtilities.MessageType.Error)
				_msgType = MessageType.Error;
			else if (m.MessageType==Agilent.BasebandStudio.N5103.CommonUtilities.MessageType.Warning)
				_msgType = MessageType.Warning;
			else 
				_msgType = MessageType.Info;
		}

		/// <summary>
		/// Gets the message text of the posted message.
		/// </summary>
		public string Message
		{
			get 
			{
				return _msgText;
			}
		}

		/// <summary>
		/// Gets the time the message was reported.
		/// </summary>
		public DateTime TimeStamp
		{
			get 
			{
				return _timestamp;
			}
		}

		/// <summary>
		/// Gets the message type of the posted message.
		/// </summary>
		public MessageType MessageType
		{
			get 
			{
				return _msgType;
			}
		}
	}
}
