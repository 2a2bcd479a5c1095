// Stand-in for the laser controller board that ComTalk drives over its serial line, written from the
// program's side of the protocol (shared/PROTOCOL.md, CommandList/CommandString.cs, Port_Controller.cs).
// It reads CR-terminated hex request frames from a line opened as a file (a pty end, no SerialPort) and
// answers them as the program expects: a write's data is kept and answered to the matching read,
// toggles live in the status words 08/28/38, 7E/7F write and read a byte-addressed memory, anything
// never written reads as zeros. The key switch (status 08 bit 15) is the stand-in's own option.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace LaserDriver
{
    public sealed class Board : IDisposable
    {
        // Read code -> words answered when nothing was stored (the reply headers of CommandString.cs).
        static readonly Dictionary<int, int> Words = new Dictionary<int, int> {
            {0x08,1},{0x0A,1},{0x0B,1},{0x0D,1},{0x0E,1},{0x0F,1},{0x11,1},{0x12,1},{0x13,6},{0x15,1},
            {0x17,1},{0x19,2},{0x1B,1},{0x1C,1},{0x1F,1},{0x28,1},{0x2B,2},{0x2D,1},{0x2F,2},{0x38,1},
            {0x3B,1},{0x3D,3},{0x3F,2},{0x41,1},{0x43,4},{0x57,1},{0x59,5},{0x5B,1},{0x5F,6},{0x62,2},
            {0x64,1},{0x68,2},{0x69,2},{0x6A,2},{0x6D,1},{0x6E,1},{0x71,1},{0x74,1},{0x77,2},{0x78,2},
            {0x79,2},{0x7C,8},{0x7D,8} };

        // Set code -> the read code that answers its data (PROTOCOL.md, 'Set -> get pairs').
        static readonly Dictionary<int, int> GetOf = new Dictionary<int, int> {
            {0x09,0x0A},{0x0C,0x0D},{0x10,0x11},{0x14,0x15},{0x16,0x17},{0x18,0x19},{0x1A,0x1B},
            {0x1E,0x1F},{0x2C,0x2D},{0x2E,0x2F},{0x3A,0x3B},{0x3C,0x3D},{0x3E,0x3F},{0x56,0x57},
            {0x58,0x59},{0x5A,0x5B},{0x70,0x71},{0x73,0x74},{0x7B,0x7C},{0x75,0x77},{0x76,0x78},
            {0x63,0x62},{0x5E,0x5F},{0x65,0x68},{0x66,0x69},{0x67,0x6A} };

        // Reads whose data is kept per selector: the first byte of the payload (burst entry, motor, index).
        static readonly HashSet<int> Keyed = new HashSet<int> { 0x5F, 0x62, 0x68, 0x69, 0x6A };

        readonly object gate = new object();
        readonly Dictionary<string, string> stored = new Dictionary<string, string>();
        readonly Dictionary<int, int> status = new Dictionary<int, int> { {0x08,0}, {0x28,0}, {0x38,0} };
        FileStream input, output;
        Thread reader;
        volatile bool stopping;
        bool canPoll = true;

        /// <summary>The board's byte-addressed memory (16-bit addresses), blank at start.</summary>
        public byte[] Memory { get; } = new byte[0x10000];
        /// <summary>The key switch: status 08 bit 15. Set by whoever runs the board, never by the program.</summary>
        public bool PowerSwitchOn { get; set; }
        /// <summary>While true the board reads frames but answers none (the program's timeout path).</summary>
        public bool Silent { get; set; }
        public string LinePath { get; }
        /// <summary>Each request and the reply sent (null when silent), as text without the CR.</summary>
        public event Action<string, string> Answered;
        public TextWriter Log { get; set; }

        public Board(string linePath, bool powerSwitchOn = false)
        {
            LinePath = linePath;
            PowerSwitchOn = powerSwitchOn;
        }

        public void Start()
        {
            if (reader != null) return;
            stopping = false;
            input = new FileStream(LinePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
            output = new FileStream(LinePath, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
            var skip = new byte[256];
            try { while (canPoll && Readable(0) && input.Read(skip, 0, skip.Length) > 0) { } }   // bytes sent while no board listened are lost
            catch (IOException) { }
            reader = new Thread(Run) { IsBackground = true, Name = "LaserDriver " + LinePath };
            reader.Start();
        }

        public void Stop()
        {
            stopping = true;
            if (reader != null && reader != Thread.CurrentThread) reader.Join(2000);
            reader = null;
            input?.Dispose(); output?.Dispose();
            input = output = null;
        }

        public void Dispose() { Stop(); }

        /// <summary>Blanks the board: memory, every stored value and the toggles (not the key switch).</summary>
        public void Blank()
        {
            lock (gate)
            {
                Array.Clear(Memory, 0, Memory.Length);
                stored.Clear();
                foreach (var k in status.Keys.ToList()) status[k] = 0;
            }
        }

        /// <summary>Sets what a live reading (e.g. 79 alarms, 7D temperatures) answers, as hex words.</summary>
        public void SetReading(int getCode, string hexWords, int key = -1)
        {
            lock (gate) stored[Key(getCode, key)] = hexWords.ToUpperInvariant();
        }

        /// <summary>Answers one request frame (without its CR); returns the reply without CR, or null.</summary>
        public string Answer(string request)
        {
            string f = request.Trim().ToUpperInvariant();
            if (f.Length == 0) return null;
            lock (gate)
            {
                string reply = Silent ? null : Reply(f);
                Log?.WriteLine("> " + f + "   < " + (reply ?? "(silent)"));
                Answered?.Invoke(f, reply);
                return reply;
            }
        }

        string Reply(string f)
        {
            int kk = f.Length >= 4 && IsHex(f.Substring(2, 2)) ? Hex(f, 2, 2) : 0;
            // Malformed frame, bad checksum or a word count that does not match: status 01, resend.
            if (f.Length < 8 || f.Length % 2 != 0 || !IsHex(f) || Hex(f, f.Length - 4, 4) != Sum(f.Substring(0, f.Length - 4)))
                return Confirm(kk, 1);
            string w = f.Substring(4, f.Length - 8);
            if (w.Length != Hex(f, 0, 2) * 4) return Confirm(kk, 1);

            if (kk == 0x7E) return MemoryWrite(w);
            if (kk == 0x7F) return MemoryRead(w);
            int bit, word = Toggle(kk, out bit);
            if (word >= 0)
            {
                // The state is the payload's high byte ("0100" on); status bits sit in the word's high byte.
                if (w.Length >= 2) status[word] = Hex(w, 0, 2) != 0 ? status[word] | (0x100 << bit) : status[word] & ~(0x100 << bit);
                return Confirm(kk, 0);
            }
            if ((kk == 0x60 || kk == 0x61) && w.Length == 8)
            {
                // A move (60 CCW, 61 CW: motor byte, steps) leaves that motor's index (62) as many steps on.
                string at, key62 = Key(0x62, Hex(w, 0, 2));
                int index = stored.TryGetValue(key62, out at) ? Hex(at, 4, 4) : 0;
                stored[key62] = w.Substring(0, 4) + ((index + (kk == 0x61 ? 1 : -1) * Hex(w, 4, 4)) & 0xFFFF).ToString("X4");
                return Confirm(kk, 0);
            }
            int get;
            if (GetOf.TryGetValue(kk, out get))
            {
                if (w.Length > 0) stored[Key(get, w.Length >= 2 ? Hex(w, 0, 2) : -1)] = w;
                return Confirm(kk, 0);
            }
            if (!Words.ContainsKey(kk)) return Confirm(kk, 0);   // an action (reset, fire burst, motor move, 42 ...)

            string d;
            int key = Keyed.Contains(kk) && w.Length >= 2 ? Hex(w, 0, 2) : -1;
            if (status.ContainsKey(kk)) d = (status[kk] | (kk == 0x08 && PowerSwitchOn ? 0x8000 : 0)).ToString("X4");
            else if (!stored.TryGetValue(Key(kk, key), out d))
                d = (key >= 0 ? key.ToString("X2") : "00") + new string('0', Words[kk] * 4 - 2);   // never written: zeros, selector echoed
            return Frame((d.Length / 4).ToString("X2") + (kk | 0x80).ToString("X2") + d);
        }

        // 7E: CC 7E AAAA W1..Wn, n = CC - 1 words stored from byte address AAAA.
        string MemoryWrite(string w)
        {
            if (w.Length < 4) return Confirm(0x7E, 5);
            int addr = Hex(w, 0, 4), n = (w.Length - 4) / 2;
            if (addr + n > Memory.Length) return Confirm(0x7E, 5);
            for (int i = 0; i < n; i++) Memory[addr + i] = (byte)Hex(w, 4 + 2 * i, 2);
            return Confirm(0x7E, 0);
        }

        // 7F: 02 7F AAAA NN00 -> NN FF + 2*NN bytes from AAAA (CC = words returned, code 7F|80 = FF).
        string MemoryRead(string w)
        {
            if (w.Length != 8) return Confirm(0x7F, 5);
            int addr = Hex(w, 0, 4), n = Hex(w, 4, 2);
            if (n == 0 || addr + 2 * n > Memory.Length) return Confirm(0x7F, 5);
            var sb = new StringBuilder(n.ToString("X2") + "FF");
            for (int i = 0; i < 2 * n; i++) sb.Append(Memory[addr + i].ToString("X2"));
            return Frame(sb.ToString());
        }

        // Toggle code -> its status word and bit (PROTOCOL.md): 00-05 -> 08, 20/23-27 -> 28, 34-37 -> 38.
        static int Toggle(int code, out int bit)
        {
            bit = 0;
            if (code <= 0x05) { bit = code; return 0x08; }
            if (code == 0x20 || (code >= 0x23 && code <= 0x27)) { bit = code & 7; return 0x28; }
            if (code >= 0x34 && code <= 0x37) { bit = code - 0x30; return 0x38; }
            return -1;
        }

        static string Key(int get, int key) { return key >= 0 && Keyed.Contains(get) ? get.ToString("X2") + "/" + key.ToString("X2") : get.ToString("X2"); }
        static string Confirm(int kk, int st) { return Frame("01FF" + kk.ToString("X2") + st.ToString("X2")); }
        static string Frame(string body) { return body + Sum(body).ToString("X4"); }
        static int Hex(string s, int at, int len) { return Convert.ToInt32(s.Substring(at, len), 16); }
        static bool IsHex(string s) { return s.All(Uri.IsHexDigit); }

        static int Sum(string hex)
        {
            int sum = 0;
            for (int i = 0; i + 1 < hex.Length; i += 2) sum += Hex(hex, i, 2);
            return sum & 0xFFFF;   // a frame carries 4 digits
        }

        void Run()
        {
            var line = new StringBuilder();
            var buf = new byte[256];
            while (!stopping)
            {
                int n;
                try
                {
                    if (!Readable(200)) continue;
                    n = input.Read(buf, 0, buf.Length);
                }
                catch (ObjectDisposedException) { break; }
                catch (IOException) { Thread.Sleep(50); continue; }   // the other end is not open (pty EIO)
                if (n <= 0) { Thread.Sleep(20); continue; }
                for (int i = 0; i < n; i++)
                {
                    char c = (char)buf[i];
                    if (c != '\r') { if (c != '\n') line.Append(c); continue; }
                    string reply = Answer(line.ToString());
                    line.Clear();
                    if (reply == null) continue;
                    byte[] b = Encoding.ASCII.GetBytes(reply + "\r");
                    try { output.Write(b, 0, b.Length); output.Flush(); } catch (IOException) { }
                }
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        struct PollFd { public int Fd; public short Events, Revents; }

        [DllImport("libc", SetLastError = true)]
        static extern int poll([In, Out] PollFd[] fds, uint count, int timeoutMs);

        // Waits for input with poll(2) so that Stop() is not stuck behind a blocking read.
        bool Readable(int ms)
        {
            if (!canPoll) return true;
            try
            {
                var fds = new[] { new PollFd { Fd = input.SafeFileHandle.DangerousGetHandle().ToInt32(), Events = 1 } };
                return poll(fds, 1, ms) > 0;
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException) { canPoll = false; return true; }
        }

        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: mono LaserDriver.exe <line> [--key-on]   (e.g. a socat pty end)");
                return 2;
            }
            var board = new Board(args[0], args.Contains("--key-on")) { Log = Console.Out };
            board.Start();
            Console.WriteLine("LaserDriver on " + args[0] + ", key switch " + (board.PowerSwitchOn ? "on" : "off") + "; Ctrl+C ends.");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
