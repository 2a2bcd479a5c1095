/*
 * Holds one serial frame's address, length, command, 16-bit data words and checksum; nothing here
 * computes or checks them.
 */
using System.Collections.Generic;

namespace ComTalk.Common.Communications
{
    public class RS232Frame
    {
        public RS232Frame()
        {
            this.Data = new List<ushort>();
        }
        public byte Address { get; set; }
        public byte Length { get; set; }
        public byte Command { get; set; }
        public List<ushort> Data { get; set; }
        public ushort Checksum { get; set; }
    }
}
