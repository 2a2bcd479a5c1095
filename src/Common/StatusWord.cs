/*
 * Keeps a status word as an uppercase hex string, its bit count in _count, and one StatusBitLister
 * per bit. Constructors size the word from a bit count, a hex string or a bit list, and
 * InitializeStatusList gives each entry its own index as location. Reads and writes go through
 * BreakToBits' zero-padded binary string: GetBit and SetBit count position 0 from its right end,
 * while Setword and ModifyWord index it from the left by each entry's location. Name lookups take
 * the first matching entry and show a message box when none matches.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace Common
{
	public class StatusWord
	{
		/// <summary>
		/// Stays null when the bit-count constructor gets 0, which binarystatus checks for.
		/// </summary>
		private string _statusword;
		private int _count;
		private List<StatusBitLister> _statuslist = new List<StatusBitLister>();
		
		public StatusWord()
		{
			_statusword = "";
			_count = 0;
			InitializeStatusList();
		}
		
		public StatusWord(int _numberofbits)
		{
            if (_numberofbits == 0)
                return;
			// One digit per started group of four bits: 10 bits give 1+9/4 = 3 digits, "000",
			// while _count stays 10.
			for(int z = 0;z < (1+((_numberofbits-1)/4));z+=1)
				_statusword = _statusword + '0';

			_count = _numberofbits;
			InitializeStatusList();
		}
	
		
		public StatusWord(string word)
		{
			_statusword = word;
			// Four bits per digit, so "1A" gives _count 8; a non-hex character empties the word
			// and resets the count to 0.
			for (int i = 0; i < word.Length; i++)
            {
                if (!Uri.IsHexDigit(word[i]))
                {
                    _statusword = "";
                    _count = 0;
                    break;
                }
				_count = _count + 4;
			}
			InitializeStatusList();
		}
		
		public StatusWord(List <StatusBitLister> statuslist)
		{
			char[] tempword = new char[4];
			string templocation;
			_statusword = "";
			// The count is rounded up to whole nibbles, and in each nibble the lower list index is
			// the more significant bit, with entries past the list's end as 0: values T,F,F,F,T,T
			// give "1000" and "1100", so "8C".
			_count = 4*(1+((statuslist.Count - 1)/4));
			
			for(int i = 0; i<_count;i+=4)
			{
				tempword[0] = (i < statuslist.Count && statuslist[i].value)? '1':'0';
				tempword[1] = (i+1 < statuslist.Count && statuslist[i+1].value)? '1':'0';
				tempword[2] = (i+2 < statuslist.Count && statuslist[i+2].value)? '1':'0';
				tempword[3] = (i+3 < statuslist.Count && statuslist[i+3].value)? '1':'0';
				templocation= new string(tempword);
				_statusword =_statusword + Convert.ToInt32(templocation,2).ToString("X");
				
			}
			InitializeStatusList();
			// Keeps the caller's list object itself in place of the one just built.
			_statuslist = statuslist;
		}

        public void Setword(string word)
        {
            string queue;
            if (word.Length * 4 != this._count)
                return;
            this._statusword = word;
            queue = StatusWord.BreakToBits(this._statusword);
            // Each entry's location indexes both the list and the bit string from the left: with
            // default locations, word "8" on 4 bits ("1000") sets only entry 0.
            for (int i = 0; i < queue.Length && i < this._statuslist.Count; i++)
            {
                int loc = this._statuslist[i].location;
                this._statuslist[loc].value = (queue[loc]=='1') ? true : false;

            }

        }
		
		
		private void InitializeStatusList()
		{
			_statuslist.Clear();
			for(int i = 0;i < _count;i+= 1)
			{
				StatusBitLister newbit = new StatusBitLister ("",i,false);
				_statuslist.Add(newbit);
			}
		}
		
		public string statusword()
		{
			return _statusword;
		}
		
		public List<StatusBitLister> statuslist()
		{
			return _statuslist;
		}
		
		public string binarystatus()
        {
            if (_statusword != null)
            {
                return BreakToBits(_statusword);
            }
            else
				return "";
		}

        /// <summary>
        /// Int64 parsing allows at most 16 digits; padding back to four bits per digit keeps
        /// leading zeros: "0A" gives "00001010".
        /// </summary>
        public static string BreakToBits(string hexword)
        {
            if (hexword == "")
                return "";
            string word = "";
            word = Convert.ToString(Convert.ToInt64(hexword, 16), 2).PadLeft(hexword.Length * 4, '0');
            return word;
        }
		
		public static bool GetBit(StatusWord checkword, int position)
		{
            char bool_check = '0';
            int limit = checkword._count;
            if (position < limit)
            {
                string bitset = StatusWord.BreakToBits(checkword._statusword);
                bool_check = bitset[limit - position - 1];
            }
			return (bool_check == '1')? true : false;
		}
		
		/// <summary>
		/// Replaces one character of the bit string, counted from the right, and re-encodes it
		/// padded to _count/4 digits: "00" on 8 bits, position 1, true gives actual 6, "00000010",
		/// so "02". The entry updated is the one at index actual; position equal to _count gives
		/// actual -1 and changes nothing.
		/// </summary>
		public void SetBit(int position, bool value)
		{
            if (position < 0 || position > this._count)
                return;
			string bitset = "";
			string newset = null;
			bitset = BreakToBits(_statusword);
            char boolt;
            int actual, l = bitset.Length;
            actual = l -position - 1;
            boolt = (value) ? '1' : '0';
            if (actual < l && actual >=0)
            newset = bitset.Substring(0,actual)+ boolt + bitset.Substring(actual+1,position);
            if (newset != null && actual < _statuslist.Count)
            {
                _statusword = Convert.ToInt32(newset, 2).ToString("X").PadLeft(_count / 4, '0');
                _statuslist[actual].location = position;
                _statuslist[actual].value = value;
            }
            

		}
		
		/// <summary>
		/// Same rewrite as the other position overload, without its range check and parsing through
		/// Int64, and also names entry actual so name lookups return this position.
		/// </summary>
		public void SetBit(string name , int position, bool value)
		{
			string bitset;
			string newset = null;
			bitset = BreakToBits(_statusword);
			char boolt;
			int actual,l;
			l = bitset.Length;
			actual = l-position-1;
			boolt = (value)?'1':'0';
			
			if(actual < l && actual >= 0)
				newset = bitset.Substring(0,actual) + boolt + bitset.Substring(actual+1,position);
			if(newset != null && actual < _statuslist.Count)
			{
				_statusword = Convert.ToInt64(newset,2).ToString("X").PadLeft(_count/4,'0');
				_statuslist[actual].name = name;
				_statuslist[actual].location = position;
				_statuslist[actual].value = value;
			}
		}
		
        public void SetBit(string name,bool value)
        {
            int point = GetBitPosition(name);
            if (point >= 0)
            {
                SetBit(point, value);
            }
            
        }

        public void ModifyWord(string wordmodifier)
        {
            if (wordmodifier.Length * 4 != _count)
                return;
            else
            {
                // OR can only set bits: "0102" with "0010" gives "0112"; entries are then
                // refreshed as in Setword.
                _statusword = (Convert.ToInt32(_statusword,16) | Convert.ToInt32(wordmodifier,16)).ToString("X").PadLeft(_count / 4, '0');
                string templocation = BreakToBits(_statusword);
                int point,loc;
                for (point =0;point< templocation.Length && point < this._statuslist.Count;point++)
                {
                    loc = this._statuslist[point].location;
                    this._statuslist[loc].value = (templocation[loc] == '1') ? true : false;

                }
            }
            
        }

		/// <summary>
		/// Reads the first matching entry's location from the right of the bit string; null and
		/// missing names return false, a missing one after a message box.
		/// </summary>
		public bool GetBit(string name)
		{
            char bool_check = '0';
            bool flag = false;
            if (name == null)
                return false;
			for(int i=0; i < _count && i < _statuslist.Count;i++)
			{
				if(_statuslist[i].name == name)
				{
                    int loc = this._statuslist[i].location;
                    
                    flag = true;
					if(loc < _count)
					{
						string bitset = StatusWord.BreakToBits(this._statusword);
                        bool_check = bitset[_count - loc - 1];
					}
					break;
				}
			}
            if (!flag)
            {
                MessageBox.Show("error"+name + "  not found in statusword");

            }
            return (bool_check == '1') ? true : false;
		}
		
		/// <summary>
		/// Tests the word's integer value, bit 0 least significant, only for 0 to 15: "0012" is 18,
		/// so positions 1 and 4 are true.
		/// </summary>
		public bool GetBit(int position)
		{
            if (position < 0 || position > 15)
                return false;
			int checkword;
			checkword = Convert.ToInt32(_statusword, 16);
			return ((checkword & (1 << position)) != 0);

		}

        public int GetBitPosition(string name)
        {

            if (name == null)
                return -1;
            for (int i = 0; i < _count && i < _statuslist.Count; i++)
            {
                if (_statuslist[i].name == name)
                {
                    return this._statuslist[i].location;
                }
            }
            MessageBox.Show("error"+name + "  not found in statusword");
            return -1;

        }
	}
}
