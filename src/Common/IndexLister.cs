/*
 * Records a list's index, name, memory location, word size and count from its constructor; no
 * member reads them back, and the parameterless constructor leaves text empty and numbers zero.
 */
using System;
namespace Common
{
	public class IndexLister
	{
		private string ListName;
		private string MemoryLocation;
		private int WordSize;
		private int ListCount;
		private int Index;
		
		public IndexLister()
		{
			ListName = "";
			MemoryLocation = "";
			WordSize = 0;
			ListCount = 0;
			Index = 0;
		}
		
		public IndexLister(int indexer, string name, string location, int size, int count)
		{
			ListName = name;
			MemoryLocation = location;
			WordSize = size;
			ListCount = count;
			Index = indexer;
		}
		
	}
}
