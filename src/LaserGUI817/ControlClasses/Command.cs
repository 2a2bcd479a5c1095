/*
 * Turns a CommandList entry into a request object that holds an ID, a read or write mode, the
 * command text and a data payload. Set_Command builds write requests and Get_Command builds read
 * requests. Both reject an entry whose command string is empty or whose type is None. Both then
 * pick a normal or memory mode from the entry's type and keep only the tail of its command string.
 */
using System;

namespace LaserGUI817.ControlClasses
{
    public abstract class Command
    {
        private Com_Utility.ID id;

        protected Com_Utility.MODE mode;

        private string _data;

        protected string _Cmd;


        public string Data
        {
            set
            {
                _data = value;
            }

            get
            {
                return _data;
            }
        }

        public string Cmd
        {
            get
            {
                return _Cmd;
            }
        }

        public Com_Utility.ID ID
        {
            get
            {
                return id;
            }
        }

        public Com_Utility.MODE MODE
        {
            get
            {
                return mode;
            }
        }

        /// <summary>
        /// This is the number of items to read. It starts at 1, and callers may change it.
        /// </summary>
        public int Read_Amount
        {
            get;set;
        }

        public Command(Com_Utility.ID _id)
        {
            this.id = _id;
            this.Read_Amount = 1;
            this.Data = string.Empty;
            // Data and Cmd start as empty strings, not null, until a derived constructor or a
            // caller sets them.
            this._Cmd = string.Empty;
        }

        public enum READ
        {
            Read,
            Mem_Read
        }

        public enum WRITE
        {
            Write,
            Mem_Write
        }
    }

    public class Set_Command : Command
    {
        public Set_Command(Com_Utility.ID _id, CommandList _Cmd) :base(_id)
        {
            try
            {
                if (_Cmd.CMD == string.Empty)
                    throw new ArgumentException("Command string cannot be null");

                // A type that matches no case leaves mode at its default value and Cmd empty.
                switch (_Cmd.Type)
                {
                    case CommandList.CMD_TYPE.None:
                        throw new ArgumentException("Command type cannot be none");
                    case CommandList.CMD_TYPE.Normal:
                        this.mode = Com_Utility.MODE.Write;
                        // Normal entries lose their first six characters and memory entries their
                        // first four, e.g. a Normal entry "ABCDEF12" keeps "12". Get_Command trims
                        // the same way.
                        this._Cmd = _Cmd.CMD.Substring(6);
                        break;
                    case CommandList.CMD_TYPE.Memory:
                        this.mode = Com_Utility.MODE.MemoryWrite;
                        this._Cmd = _Cmd.CMD.Substring(4);
                        break;

                }
            }
            catch (ArgumentNullException e)
            {
                // Only ArgumentNullException is caught and rethrown here; the ArgumentExceptions
                // above go straight out to the caller.
                throw e;
            }   
        }
    }

    public class Get_Command : Command
    {
        public Get_Command(Com_Utility.ID _id, CommandList _Cmd)
            : base(_id)
        {
            try
            {
                if (_Cmd.CMD == string.Empty)
                    throw new ArgumentException("Command string cannot be null");

                switch (_Cmd.Type)
                {
                    case CommandList.CMD_TYPE.None:
                        throw new ArgumentException("Command type cannot be none");
                    case CommandList.CMD_TYPE.Normal:
                        this.mode = Com_Utility.MODE.Read;
                        this._Cmd = _Cmd.CMD.Substring(6);
                        break;
                    case CommandList.CMD_TYPE.Memory:
                        this.mode = Com_Utility.MODE.MemoryRead;
                        this._Cmd = _Cmd.CMD.Substring(4);
                        break;

                }
            }
            catch (ArgumentNullException e)
            {
                throw e;
            }   
        }
    }
}
