namespace ComTalk.Common.Communications
{
	using System.Collections.Generic;

	/*
	 * The SerialConnection class provides a method or two to interact with the
	 * serial connection. Most of the heavy lifting for the serial is done by
	 * PortTalk.
	 */
	public class SerialConnection : ISerialConnection
	{
		#region Instance Variables (3)

		private readonly global::Communications.PortTalk _serial = global::Communications.PortTalk.Port_Instance;
		#endregion Instance Variables

		#region Public Methods (1)

		/// <summary>
		/// Appends the computed checksum, sends the command, and returns the parsed reply. Returns
		/// null when the command cannot be checksummed or the reply fails the length or checksum
		/// check.
		/// </summary>
		public RS232Frame SendCommandWithoutChecksum(string command)
		{
			var calculatedChecksum = CalculateChecksum(command);
			if (string.IsNullOrEmpty(calculatedChecksum))
			{
				return null;
			}

			var response = _serial.SendCmd(command + calculatedChecksum);
			var responseFrame = ConvertResponseStringToFrame(response);

			if (!ResponseIsGood(responseFrame, response))
			{
				return null;
			}

			return responseFrame;
		}

		#endregion Public Methods

		#region Private Methods (3)

		private string CalculateChecksum(string command)
		{
			var sum = 0;
			var commandLength = command.Length;
			// The second character holds the frame length as the number of data words in one hex
			// digit, so a frame carries at most 15 words.
			var frameLength = System.Convert.ToInt32(command.Substring(1, 1), 16);

			// test for even number of hex bytes
			if ((commandLength % 2) == 1)
			{
				return "";
			}

			// test for correct number of bytes received
			if (commandLength != ((frameLength * 4) + 4))
			{
				return "";
			}

			for (var i = 0; i < (commandLength / 2); i++)
			{
				// check sum adds all values without any special zero between address and length,
				// but the checksum argument forms a whole word by padding zero, and adds on the front.
				var tempCheckSum = System.Convert.ToInt32(command.Substring(2 * i, 2), 16);
				sum += tempCheckSum;
			}

			// The checksum is the sum of all byte pairs, formatted as four hex digits. A sum above
			// FFFF yields more than four digits and will not match a received 16-bit checksum.
			var responseChecksum = sum.ToString("X4");

			return responseChecksum;
		}

		private RS232Frame ConvertResponseStringToFrame(string response)
		{
			// Twelve characters is the minimum for a reply with no data words: four header
			// characters, a four-character checksum, and four more. Shorter replies are rejected
			// before parsing.
			if (response.Length < 12)
			{
				return null;
			}

			var responseFrame = new RS232Frame();

			responseFrame.Address = System.Convert.ToByte(response.Substring(0, 1), 16);
			responseFrame.Length = System.Convert.ToByte(response.Substring(1, 1), 16);
			responseFrame.Command = System.Convert.ToByte(response.Substring(2, 2), 16);

			if (response.Length < (responseFrame.Length * 4) + 8)
			{
				return null;
			}

			// Data
			var data = new List<ushort>();
			var i = 0;
			while (i < responseFrame.Length)
			{
				// The reply was checked above to carry as many words as the length digit states.
				var dataPoint = System.Convert.ToUInt16(response.Substring((4 * i) + 4, 4), 16);
				data.Add(dataPoint);
				i++;
			}

			responseFrame.Data = data;
			responseFrame.Checksum = System.Convert.ToUInt16(response.Substring((4 * i) + 4, 4), 16);

			return responseFrame;
		}

		private bool ResponseIsGood(RS232Frame frame, string response)
		{
			if (frame == null)
			{
				return false;
			}

			var responseLength = response.Length;
			// The last four characters are the received checksum; the checksum is recomputed over
			// everything before them.
			var checksum_of_response = this.CalculateChecksum(response.Substring(0, responseLength - 4));

			if (checksum_of_response != frame.Checksum.ToString("X4"))
			{
				return false;
			}

			return true;
		}

		#endregion Private Methods
	}
}
