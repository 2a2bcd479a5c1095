using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.IO;
using System.Threading;
using System.Windows.Threading;
using DataCollector;
using LaserDriver;
using LaserGUI817.ControlClasses;
using Xunit;

namespace ComTalk.Tests
{
    /// <summary>
    /// One serial line for every test: a socat pty pair, the board stand-in on one end and the
    /// program's port (PortTalk through DataLog and Port_Controller) on the other, connected the
    /// way the PortConnection page does it.
    /// </summary>
    public sealed class BoardFixture : IDisposable
    {
        readonly Process socat;
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "comtalk-" + Guid.NewGuid().ToString("N"));
        public readonly Board Board;
        public readonly string LaserLine;

        public BoardFixture()
        {
            WpfTypes.Provide();
            Directory.CreateDirectory(Dir);
            LaserLine = Path.Combine(Dir, "laser");
            socat = Line(Path.Combine(Dir, "board"), LaserLine);
            Board = new Board(Path.Combine(Dir, "board"));
            Board.Start();

            // MainWindow blocks sending at start; the port page's connection check clears it.
            CTRL.SYS_Functions.BLOCK_SENDING = true;
            Port_Controller.PORT_CTRL.DATA_LOG = DataLog.DLog;
            DataLog.DLog.ResetComPort(LaserLine);
            DataLog.DLog.CheckConnection();
        }

        public static _Controller CTRL { get { return _Controller.CMD_CTRL; } }

        /// <summary>The 16-bit word at a byte address of the board's memory.</summary>
        public int Word(int address) { return Board.Memory[address] << 8 | Board.Memory[address + 1]; }

        /// <summary>Runs the job and returns the request frames the board received, until one starts with start.</summary>
        public List<string> Frames(Action job, string start)
        {
            var frames = new List<string>();
            Action<string, string> seen = (request, reply) => { lock (frames) frames.Add(request); };
            Board.Answered += seen;
            try
            {
                job();
                Until(() => { lock (frames) return frames.Any(f => f.StartsWith(start)); }, 10000);
            }
            finally { Board.Answered -= seen; }
            lock (frames) return frames.ToList();
        }

        /// <summary>Runs this thread's dispatcher (the program's move and tuning timers tick on it) until done or the time runs out.</summary>
        public static bool Pump(Func<bool> done, int milliseconds)
        {
            var frame = new DispatcherFrame();
            var clock = Stopwatch.StartNew();
            var poll = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(50) };
            poll.Tick += (s, e) => { if (done() || clock.ElapsedMilliseconds > milliseconds) frame.Continue = false; };
            poll.Start();
            Dispatcher.PushFrame(frame);
            poll.Stop();
            return done();
        }

        /// <summary>A pty pair whose ends are linked at a and b.</summary>
        public static Process Line(string a, string b)
        {
            var process = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + a + " pty,raw,echo=0,link=" + b) { UseShellExecute = false });
            Until(() => File.Exists(a) && File.Exists(b), 5000);
            return process;
        }

        /// <summary>Waits until the condition holds; false after the time runs out.</summary>
        public static bool Until(Func<bool> condition, int milliseconds = 15000)
        {
            var clock = Stopwatch.StartNew();
            while (!condition())
            {
                if (clock.ElapsedMilliseconds > milliseconds)
                    return false;
                Thread.Sleep(20);
            }
            return true;
        }

        public void Dispose()
        {
            Board.Dispose();
            if (!socat.HasExited)
                socat.Kill();
        }
    }

    [CollectionDefinition("board")]
    public class BoardCollection : ICollectionFixture<BoardFixture> { }
}
