/*
 * Pairs a setting's command code, data code, count, byte size and scaling with a CollectedValue to
 * check against.
 */
namespace Common
{
	public class SettingValue
	{
		private string commandcode;
		private string datacode;
		private int datacount;
		private int bytesize;
		private double scalingfactor;
		private CollectedValue checkvalue;
		
		public SettingValue(string _commandcode, string _datacode, int _datacount, int _bytesize, double _scalingfactor, CollectedValue _checkvalue)
		{
		
			commandcode = _commandcode;
			datacode = _datacode;
			datacount = _datacount;
			bytesize = _bytesize;
			scalingfactor = _scalingfactor;
			checkvalue = _checkvalue;
		}
	
		
		/// <summary>
		/// Writes nothing: returns true only when value equals the check value's current output,
		/// which CollectedValue's own methods only ever set to "na".
		/// </summary>
		public bool Set(string value)
		{
			bool match = false;
			match = value == checkvalue.GetValue();
			return match;
				
		}
		
	}
}
