/*
 * One bit of a StatusWord: its name, its bit position and whether it is set.
 */
namespace Common
{
	public class StatusBitLister
	{
		public string name {get;set;}
		public int location {get;set;}
		public bool value {get;set;}
		
		public StatusBitLister(string _name,int _location,bool _value)
		{
			name = _name;
			location = _location;
			value = _value;
		}
	}
}
