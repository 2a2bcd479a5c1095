/*
 * Runs the data logger against the simulated board and checks the CSV it writes and the statistics
 * it keeps: a full timed run, a run stopped early, and the rules that decide whether logging may
 * start. The logger is fetched, started, stopped and reset on a dispatcher thread started by this
 * class. Its settings are written from the test thread, and the tests wait for results by polling.
 * Every test resets the logger at the end, because the same instance serves the whole collection.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Threading;
using LaserGUI817.ControlClasses;
using Xunit;
using static ComTalk.Tests.BoardFixture;

namespace ComTalk.Tests
{
    [Collection("board")]
    public class LoggingTests
    {
        readonly BoardFixture line;
        /// <summary>
        /// The dispatcher of the background thread, created on first use and kept for all later
        /// tests.
        /// </summary>
        static Dispatcher ui;

        public LoggingTests(BoardFixture line) { this.line = line; }

        /// <summary>
        /// The logger's period timer is a DispatcherTimer: the logger is built and started on a
        /// thread that runs a dispatcher, as the program's UI thread does.
        /// </summary>
        static void OnUi(Action action)
        {
            if (ui == null)
            {
                var ready = new ManualResetEvent(false);
                // The thread records its dispatcher and signals before Dispatcher.Run blocks it to
                // process the queue. IsBackground keeps that thread from holding the test process
                // open.
                new Thread(() => { ui = Dispatcher.CurrentDispatcher; ready.Set(); Dispatcher.Run(); }) { IsBackground = true }.Start();
                // Waits here so that ui is set before anything is queued on it.
                ready.WaitOne();
            }
            var done = new ManualResetEvent(false);   // Mono's Dispatcher.Invoke from another thread never returns
            // The finally block sets done even when the action throws, so the calling test does
            // not hang.
            ui.BeginInvoke(DispatcherPriority.Normal, (Action)(() => { try { action(); } finally { done.Set(); } }));
            done.WaitOne();
        }

        /// <summary>
        /// The logger is read on the dispatcher thread, so it is built there, as the summary
        /// requires.
        /// </summary>
        static DataLogControl Logger { get { DataLogControl logger = null; OnUi(() => logger = CTRL.DataLogger); return logger; } }

        /// <summary>Logs temperatures (diode, LC, QSW), with or without the laser and SHG powers, for a second every 250 ms.</summary>
        string[] LogOneSecond(string name, bool powers)
        {
            var logger = Logger;
            logger.LogPowers = powers;
            string file = Path.Combine(line.Dir, name);
            logger.FileName = file;
            logger.LogTemp_Extras = logger.LogPower_LS = logger.LogPower_SHG = true;
            // A 1 s duration with a 250 ms period gives 1000/250 = 4 rows, which matches
            // DataPoints "4".
            logger.LogTimeDuration = TimeSpan.FromSeconds(1);
            logger.LogTimePeriod = TimeSpan.FromMilliseconds(250);
            logger.DataPoints = "4";
            Assert.True(logger.ReadyToLog);
            OnUi(logger.StartLogging);
            // The run ends by itself after its duration. The wait allows up to 5 s for
            // LoggingStarted to drop before the file is read.
            Assert.True(Until(() => !logger.LoggingStarted, 5000));
            return File.ReadAllLines(file);
        }

        [Fact]
        public void LoggingWritesStartedHeaderARowPerPeriodAndEnded()
        {
            var temp = CTRL.TEMP_Functions.Temp_Data;
            try
            {
                line.Board.SetReading(0x7D, "00FA00C801C201CC01D601E0012C015E");
                line.Board.SetReading(0x13, "000000000000000004010258");
                CTRL.TEMP_Functions.Temp_Get_Actual();
                CTRL.POWER_Functions.Power_Get_DLS();
                // Waits until the readings are in the data models (QSW 35, SHG 6), so every logged
                // row sees them.
                Assert.True(Until(() => temp.QSW_Actual == "35" && CTRL.POWER_Functions.POW_DATA.SHG_POWER == "6"));

                LogOneSecond("first.log.csv", false);   // each run starts its file with its own header
                var lines = LogOneSecond("run.log.csv", true);

                Assert.StartsWith("Logging Started: ", lines[0]);
                Assert.Equal("Time, Diode, LC, QSW, PM: Laser, PM: SHG,", lines[1]);
                Assert.StartsWith("Logging Ended: ", lines.Last());
                // Skips the "Started" line and the column header, and drops the "Ended" line,
                // leaving only the data rows.
                var rows = lines.Skip(2).Take(lines.Length - 3).ToList();
                Assert.Equal(4, rows.Count);
                // The values follow the header's column order and end with a trailing separator.
                Assert.All(rows, r => Assert.EndsWith(", 25, 30, 35, 10.25, 6, ", r));
                Assert.Equal(new[] { 10.25, 10.25, 10.25, 10.25 }, Logger.PM_LS_Stat.LogInformation.Select(p => p.Value));
                Assert.True(Logger.PM_LS_Stat.IsLoggingInfo);   // the flag is on the run's own stats
                // All four samples are 35, so the mean and max are 35 and the standard deviation
                // is 0.
                Assert.Equal(new[] { 35.0, 35, 0 }, new[] { Logger.Temp_QSW_Stat.Mean, Logger.Temp_QSW_Stat.Max, Logger.Temp_QSW_Stat.Std_D });
            }
            finally
            {
                // Zeroes the readings and resets the logger so the other tests in the collection
                // start from their usual state.
                line.Board.SetReading(0x7D, new string('0', 32));
                line.Board.SetReading(0x13, new string('0', 24));
                OnUi(Logger.Reset);
            }
        }

        [Fact]
        public void StopLoggingEndsTheFileBeforeTheDuration()
        {
            var logger = Logger;
            try
            {
                logger.FileName = Path.Combine(line.Dir, "stopped.log.csv");
                logger.LogTemp_Extras = true;
                logger.LogTimeDuration = TimeSpan.FromMinutes(1);
                logger.LogTimePeriod = TimeSpan.FromMilliseconds(100);
                OnUi(logger.StartLogging);
                // With a 1-minute duration the run would go on. Waiting for at least two rows
                // proves that it is running before it is stopped.
                Assert.True(Until(() => logger.Temp_QSW_Stat.Data_List.Count >= 2, 5000));
                OnUi(logger.StopLogging);
                int rows = logger.Temp_QSW_Stat.Data_List.Count;
                // Waits three 100 ms periods, so any row still being logged after the stop would
                // show up in the count.
                Thread.Sleep(300);

                Assert.False(logger.LoggingStarted);
                Assert.Equal(rows, logger.Temp_QSW_Stat.Data_List.Count);
                var lines = File.ReadAllLines(logger.FileName);
                // The data rows plus three lines: Started, header and Ended.
                Assert.Equal(rows + 3, lines.Length);
                Assert.StartsWith("Logging Ended: ", lines.Last());
            }
            finally { OnUi(logger.Reset); }
        }

        [Fact]
        public void LoggingIsReadyOnlyWithFileTimesAChoiceAndMoreThanTwoPoints()
        {
            var logger = Logger;
            try
            {
                OnUi(logger.Reset);
                logger.LogTimeDuration = TimeSpan.FromMinutes(1);
                logger.LogTimePeriod = TimeSpan.FromSeconds(1);
                logger.LogPulse = true;
                // 60 points suits a 1-minute duration at 1 s periods. Without a file name, logging
                // is still not ready.
                logger.DataPoints = "60";
                Assert.False(logger.ReadyToLog);
                logger.FileName = Path.Combine(line.Dir, "ready.log.csv");
                Assert.True(logger.ReadyToLog);
                logger.DataPoints = "2";
                // Two points is not enough. Readiness needs more than two.
                Assert.False(logger.ReadyToLog);
                logger.DataPoints = "3";
                logger.LogPulse = false;
                // After Reset and with LogPulse off, nothing is chosen to log, so logging is not
                // ready even with three points.
                Assert.False(logger.ReadyToLog);

                logger.LogPower_D1 = logger.LogPower_LS = true;
                Assert.True(logger.CanAddPM);
                logger.LogPower_SHG = true;
                // Two power meters leave room to add another. With a third chosen, no more can be
                // added.
                Assert.False(logger.CanAddPM);
            }
            finally { OnUi(logger.Reset); }
        }
    }
}
