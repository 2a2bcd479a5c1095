/*
 * Holds the command and response codes, word location, byte size and scale factor, plus an output
 * string that starts as "na". MakeCopy rebuilds an instance from those parameters, so the copy's
 * output is "na" again, and UpdateValue only resets it to "na".
 */
namespace Common
{
	public class CollectedValue
	{
		private string commandcode;
		private string responsecode;
		private int bytesize;
		private int wordlocation;
		private double scalefactor;
		private string outputvalue = "na";
		
		private CollectedValue()
		{
		}
		
		public CollectedValue(string _commandcode, string _responsecode, int _wordlocation, int _bytesize, double _scalefactor)
		{
			commandcode = _commandcode;
			responsecode = _responsecode;
			wordlocation = _wordlocation;
			bytesize = _bytesize;
			scalefactor = _scalefactor;
		}
		
		public CollectedValue MakeCopy()
		{
			return new CollectedValue(commandcode, responsecode, wordlocation, bytesize, scalefactor);
		}
		
		public void UpdateValue()
		{
			outputvalue = "na";
		}
		
		public string GetValue()
		{
			
			return outputvalue;
		}
	}
}
