/*
 * Declares one serial operation: send a command string and get an RS232Frame back.
 */
namespace ComTalk.Common.Communications
{
    public interface ISerialConnection
    {
        RS232Frame SendCommandWithoutChecksum(string command);
    }
}
