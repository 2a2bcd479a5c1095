namespace LaserGUI817.ControlClasses
{
    /// <summary>
    /// This Class Represents the RawCommand Tab functionality.
    /// This is a Singleton Class that provides access to the
    /// Send Raw Commands and Their responses.
    /// </summary>
    public class RawCommandControl
    {
        /// <summary>
        /// This tag goes after "0F" in every queued raw frame.
        /// </summary>
        private const string ID = "13";


        private static RawCommandControl rawcmd = null;

        private DataModels.RawResp_Data responseval;

        public DataModels.RawResp_Data Response
        {
            get
            {
                return responseval;
            }
        }

        /// <summary>
        /// The constructor is private; the only instance is obtained through RAWCMD.
        /// </summary>
        private RawCommandControl()
        {
            responseval = new DataModels.RawResp_Data();
        }

        /// <summary>
        /// Used to update the Response Value as and when a response is received
        /// </summary>
        /// <param name="data">The Response Value</param>
        public void Update(string data)
        {
            responseval.RESPONSE = data;
        }

        /// <summary>
        /// Using this property You Can Access RawCommandControl Instance
        /// </summary>
        public static RawCommandControl RAWCMD
        {
            get
            {
                if (rawcmd == null)
                {
                    rawcmd = new RawCommandControl();
                }
                return rawcmd;
            }
        }

        /// <summary>
        /// This method Sends The RAW Command by Adding the 
        /// Command to the PORT_Controller Que
        /// </summary>
        /// <param name="value">
        /// A Hex word composed of SADD, RADD CR SUF, Data, Check Sum
        /// </param>
        public void SendCommand(string value)
        {
            // The value is hex text and must be whole 4-character words. For example, "0102"
            // passes and "010" is rejected. An empty string passes this check.
            if (value.Length % 4 != 0) // string contains odd number of bytes
            {
                responseval.RESPONSE = "Invalid Data Length";
                return;
            }

            string checksum = ControlClasses.Com_Utility.CalculateCheckSum(value);
            // Frame layout: "0F", ID, "_RAW", the value, then a checksum computed over the value
            // alone.
            Port_Controller.AddQue("0F" + ID + "_RAW" + value + checksum);
        }
    }
}
