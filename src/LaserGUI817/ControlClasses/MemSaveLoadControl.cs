/*
 * Copies a 128-block device memory to an encrypted file and writes such a file back to the device.
 * SaveMemToFile resets progress and sends 128 read requests. Each reply arrives through Update,
 * which stores the block by its address; once every slot is filled, Update joins the blocks,
 * encrypts them with SimplerAES and binary-serializes a MemValues to a timestamped file.
 * FileToMemory reverses this: it deserializes the file with a binder that admits only MemValues,
 * decrypts it, and sends 128 write requests of 32 characters each. It then calls the D1 and D2
 * hour setters with their current Hours values. A single lazily created instance holds the shared
 * buffer, filename and progress.
 */
using System.Runtime.Serialization;
using LaserGUI817.DataModels;
using System.IO;
using Caliburn.Micro;
using System.Windows;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System;

namespace LaserGUI817.ControlClasses
{
    public class MemSaveLoadControl
    {
        /// <summary>
        /// Prefix placed before the hex address in every read and write request.
        /// </summary>
        const string ID = "15";
        static MemSaveLoadControl memcontrol;
        string[] memorydata;
        string filename;
        MemCtrl_Data memdata;
        MemValues serializedmem;
        SimplerAES aes_encryption;

        public MemCtrl_Data ProgressData
        {
            get { return memdata; }
        }

        private MemSaveLoadControl()
        {
            memdata = new MemCtrl_Data();
            serializedmem = new MemValues();
            aes_encryption = new SimplerAES();
        }

        public static MemSaveLoadControl SaveLoadControl
        {
            get
            {
                if(memcontrol == null)
                {
                    memcontrol = new MemSaveLoadControl();
                }
                return memcontrol;
            }
        }

        public void Update(string cmd_data)
        {
            // The first four hex characters give the address, and dividing by 16 maps it to a
            // slot; for example "0020" is 32, which is slot 2. SaveMemToFile must have allocated
            // memorydata before any reply arrives.
            int i = Com_Utility.HexToInt(cmd_data.Substring(0, 4)) / 16;
            // Keeps the characters after the first 8 and drops the last 4.
            memorydata[i] = cmd_data.Substring(8, cmd_data.Length - 12);
            memdata.SaveProgress += 1.0;
            // Nothing is written until all 128 slots hold data, so replies can arrive in any
            // order.
            if (alldataread())
            {
                StringBuilder totaldata = new StringBuilder();
                for (int j = 0; j < 128; j++)
                {
                    totaldata.Append(memorydata[j]);
                }
                string extrainfo = DateTime.Now.ToString(".MM-dd-yyyy hh_mm_tt");
                i = filename.LastIndexOf('.');
                // The .mem extension is replaced by a dot followed by the month-day-year and
                // hour_minute stamp, and .mem is then appended again.
                filename = filename.Replace(".mem", extrainfo);
                filename += ".mem";
                serializedmem.Data = aes_encryption.Encrypt(totaldata.ToString());
                SerializeData(filename, serializedmem);
            }
        }

        public void SaveMemToFile(string filename)
        {
            memdata.SaveProgress = 0;
            this.filename = filename;
            // A fresh array of nulls keeps alldataread false until every reply for this save has
            // arrived.
            memorydata = new string[128];
            for (int i = 0; i < 128; i++)
            {
                // Addresses step by 16 from 0 to 2032, matching the division by 16 in Update.
                Com_Utility.SendRequest(ID + Com_Utility.IntToHex(i * 16), Com_Utility.MODE.MemoryRead, 8);
            }
        }

        public void FileToMemory(string file)
        {
            memdata.SaveProgress = 0;
            serializedmem = DeserializeData(file);
            string encrypteddata = serializedmem.Data;
            string data = aes_encryption.Decrypt(encrypteddata);
            // 128 blocks of 32 characters need 4096 characters; shorter decrypted data sends
            // nothing.
            if (data.Length < 4096)
                return;
            for (int i = 0; i < 128; i++)
            {
                string memdata = data.Substring(i * 32, 32);
                Com_Utility.SendRequest(ID + Com_Utility.IntToHex(i * 16) + memdata, Com_Utility.MODE.MemoryWrite, 1);
            }
            _Controller.CMD_CTRL.D1_Functions.D1_Set_Hrs(_Controller.CMD_CTRL.D1_Functions.D1_Data.Hours);
            _Controller.CMD_CTRL.D2_Functions.D2_Set_Hrs(_Controller.CMD_CTRL.D2_Functions.D2_Data.Hours);
        }

        bool alldataread()
        {
            for(int i=0; i<128; i++)
            {
                // A slot that is null or empty counts as not yet received.
                if(memorydata[i]==string.Empty || memorydata[i]== null)
                {
                    return false;
                }
            }
            return true;
        }
        private void SerializeData(string path, MemValues value)
        {
            Stream stream = File.Open(path, FileMode.Create);
            BinaryFormatter formatter = new BinaryFormatter();
            // Serializing the memory copy
            formatter.Serialize(stream, value);
            stream.Close();
        }
        private MemValues DeserializeData(string path)
        {
            MemValues loadedConfig;
            Stream stream = File.Open(path, FileMode.Open);
            BinaryFormatter formatter = new BinaryFormatter();
            // The binder limits what the formatter may construct to MemValues.
            formatter.Binder = new MemValuesBinder();
            // Deserializing from the file
            loadedConfig = (MemValues)formatter.Deserialize(stream);
            stream.Close();
            return loadedConfig;
        }

        sealed class MemValuesBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName == typeof(MemValues).FullName)
                    return typeof(MemValues);
                // Any other type name stops loading with this exception.
                throw new SerializationException("Unexpected type in memory file: " + typeName);
            }
        }
    }

    [Serializable()]
    public class MemValues : ISerializable
    {
        #region Data
        string data = string.Empty;
        #endregion
        #region Properties
        public string Data
        {
            get { return data; }
            set { data = value; }
        }
        public MemValues() { }
        #endregion

        /// <summary>
        /// The formatter calls this during deserialization; it reads the same "MemoryCopy" key that
        /// GetObjectData writes.
        /// </summary>
        public MemValues(SerializationInfo info, StreamingContext ctxt)
        {

            //Get the values from info and assign them  to the appropriate properties
            data = (string)info.GetValue("MemoryCopy", typeof(string));
        }

        //Serialization function.
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {

            info.AddValue("MemoryCopy", data);

        }

    }
}
