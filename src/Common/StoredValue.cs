/*
 * Holds a raw hex word and its display text for one location and byte size. Set keeps the hex and
 * picks the conversion by scale factor: positive goes through CommonFunctions.HexToNum, zero
 * through HexToAscii, and negative leaves the old display text; the factor itself is not passed
 * on. The two-argument constructor uses factor 1, so numeric display.
 */
namespace Common
{
	public class StoredValue
	{
	private string _hexword;
	private string _location;
	private string _displayvalue;
	private double _scalefactor;
	private int _bytesize;

		public StoredValue()
		{
			_hexword = "";
			_location = "";
			_bytesize = 0;
			_scalefactor = 1;
		}
		
		public StoredValue(string location,int bytesize, double scalefactor)
		{
			_location = location;
			_bytesize = bytesize;
			_scalefactor = scalefactor;
		}
		
		public StoredValue(string location,int bytesize)
		{
			_location = location;
			_bytesize = bytesize;
			_scalefactor = 1;
		}
		
		public string  location()
		{
			return _location;
		}
		
		public int bytesize()
		{
			return _bytesize;
		}
		
				
		public void Set(string hexword)
		{
			_hexword = hexword;
			if(_scalefactor >0)
				_displayvalue = CommonFunctions.HexToNum(_hexword,_bytesize);
			else if(_scalefactor == 0)
				_displayvalue = CommonFunctions.HexToAscii(_hexword,_bytesize);
		}
		
		public string Value()
		{
			return _hexword;
		}
		
		public string DisplayValue()
		{
			return _displayvalue;
		}
	}
}
