/*
 * Drives the power attenuator table and the motor functions of the shared controller against the
 * board of the "board" collection fixture. Most tests issue a set, then a get, and wait until the
 * controller's data object shows the value, or they look at board memory directly through Word or
 * Memory. Sent and the list handlers hook the board's Answered event to catch the request frames a
 * call produces, and unhook in finally so later tests see no leftover handler.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LaserGUI817.ControlClasses;
using LaserGUI817.DataModels;
using Xunit;

namespace ComTalk.Tests
{
    /// <summary>PowerAttenuatorCalibrationPage: the PA table in board memory 0x0800-0x08C9 and its .pa.csv file.</summary>
    [Collection("board")]
    public class PowerAttenuatorTests
    {
        readonly BoardFixture line;
        static _Controller.Power_Functions Pwr { get { return BoardFixture.CTRL.POWER_Functions; } }

        public PowerAttenuatorTests(BoardFixture line) { this.line = line; }

        [Fact]
        public void SetAndGetTheWholeTableRoundTripThroughBoardMemory()
        {
            Pwr.Power_Generate_PA_Table(100, 1100);   // 0% = 100, device cell (i,j) = 100 + 10 * (10i + j + 1)
            Pwr.Power_Set_PA_Table_Full();
            // 0x08C8 is the 101st word, 0x0800 + 2 × 100: the 0% value at 0x0800, then 100 cells,
            // the last, (9,9), being 100 + 10 × 100 = 1100. 0x0802 holds cell (0,0) = 100 + 10 × 1
            // = 110.
            Assert.True(BoardFixture.Until(() => line.Word(0x08C8) == 1100));
            Assert.Equal(100, line.Word(0x0800));
            Assert.Equal(110, line.Word(0x0802));

            // Zeroing the local table first means the values asserted below can only come from the
            // read.
            Pwr.Power_Generate_PA_Table(0, 0);
            Pwr.Power_Get_PA_Table_Full();
            Assert.True(BoardFixture.Until(() => Pwr.POW_DATA[9, 9] == "1100"));
            Assert.Equal("100", Pwr.POW_DATA.Rowoffset);
            Assert.Equal("110", Pwr.POW_DATA.Pow_Atten_Table[0][1]);
            Assert.Equal("200", Pwr.POW_DATA.Pow_Atten_Table[1][0]);   // a row's 0% cell is the row before's last
        }

        [Fact]
        public void AnEditedCellIsReadBack()
        {
            // A cell edit (page grid, CPowerAtten) writes one device cell and reads it back; in row 0,
            // column 1%, the page reads it back through Get_0percent.
            Pwr.Power_Set_PA_Table("777", 4, 7);
            Pwr.Power_Get_PA_Table(4, 7);
            // Two edits are pending at once; (4,7) is checked only after waiting on the later 0%
            // read.
            Pwr.Power_Set_PA_Table("4321", 0, 0);
            Pwr.Power_Get_0_percent();
            Assert.True(BoardFixture.Until(() => Pwr.POW_DATA[0, 0] == "4321"));
            Assert.Equal("777", Pwr.POW_DATA[4, 7]);
        }

        // The page's save layout: a header row, then for each grid row its 0%..10% cells and its name.
        string PaFile(Func<int, int, string> cell)
        {
            string file = Path.Combine(line.Dir, Guid.NewGuid() + ".pa.csv");
            var rows = new string[11];
            for (int r = 0; r < 11; r++)
            {
                var cells = new string[12];
                // Row 0 is the header 0%..11%. Row r takes cell(r - 1, c) for all 12 columns, so
                // the function sees grid rows 0-9 and columns 0-11.
                for (int c = 0; c < 12; c++) cells[c] = r == 0 ? c + "%" : cell(r - 1, c);
                rows[r] = string.Join(",", cells);
            }
            File.WriteAllLines(file, rows);
            return file;
        }

        [Fact]
        public void LoadingAPaFileFillsTheTable()
        {
            // With cell = 5 + 10·row + c, row 0 column 0 becomes the offset 5, and device cell
            // (0,0) is file column 1 (6). Cell (9,9) is row 9 column 10: 5 + 90 + 10 = 105. Each
            // row's 0% equals the previous row's 10%, as in the device layout.
            Pwr.Power_Load_PA_Table(PaFile((row, c) => (5 + row * 10 + c).ToString()));

            Assert.Equal("5", Pwr.POW_DATA.Rowoffset);
            Assert.Equal("6", Pwr.POW_DATA[0, 0]);
            Assert.Equal("105", Pwr.POW_DATA[9, 9]);
        }

        [Fact]
        public void APaFileOfAnotherShapeOrWithValuesPastAWordIsRefused()
        {
            string shape = Path.Combine(line.Dir, "shape.pa.csv");
            // Two rows of two columns instead of eleven of twelve is refused with FormatException.
            File.WriteAllText(shape, "0%,1%\n1,2\n");
            Assert.Throws<FormatException>(() => Pwr.Power_Load_PA_Table(shape));
            // 70000 is past the 65535 a 16-bit word holds, so the load fails with
            // OverflowException.
            Assert.Throws<OverflowException>(() => Pwr.Power_Load_PA_Table(PaFile((row, c) => "70000")));
        }
    }

    /// <summary>MotorSettingsPage, MotorCalibrationPage and CMotorIndex: the motors through _Controller's motor functions.</summary>
    [Collection("board")]
    public class MotorTests
    {
        readonly BoardFixture line;
        static _Controller C { get { return BoardFixture.CTRL; } }

        public MotorTests(BoardFixture line) { this.line = line; }

        /// <summary>The data words of the first request with this code that the board gets while send runs.</summary>
        string Sent(string code, Action send)
        {
            string got = null;
            // Characters 2-3 of a request are its code; only the first match is kept, so later
            // requests with the same code don't overwrite it.
            Action<string, string> seen = (request, reply) => { if (got == null && request.Substring(2, 2) == code) got = request; };
            line.Board.Answered += seen;
            try
            {
                send();
                Assert.True(BoardFixture.Until(() => got != null));
                // Drops the first four and the last four characters, leaving the data words.
                return got.Substring(4, got.Length - 8);
            }
            finally { line.Board.Answered -= seen; }
        }

        /// <summary>
        /// Bundles a motor's set-index call, get-index call and data object so the eight motors run
        /// through one loop.
        /// </summary>
        static Tuple<Action<string>, Action, MotorData> M(Action<string> set, Action get, MotorData data) { return Tuple.Create(set, get, data); }

        [Fact]
        public void EachMotorsIndexIsSetAndReadBack()
        {
            var motors = new[] {
                M(C.PhaseMotorFunctions.Mtr_Set_Stepper_PM_Pos_to_Index, C.PhaseMotorFunctions.Mtr_Get_Stepper_Index_PM, C.PhaseMotorFunctions.PHASE_DATA.Phase_Match_Motor),
                M(C.BeamMotorFunctions.Mtr_Set_Stepper_Beam_Pos_to_Index, C.BeamMotorFunctions.Mtr_Get_Stepper_Index_Beam, C.BeamMotorFunctions.Beam_Sep_Data.Beam_Sep_Motor),
                M(C.X_MotorFunctions.Mtr_Set_Stepper_X_Pos_to_Index, C.X_MotorFunctions.Mtr_Get_Stepper_Index_X_Motor, C.X_MotorFunctions.X_DATA),
                M(C.Y_MotorFunctions.Mtr_Set_Stepper_Y_Pos_to_Index, C.Y_MotorFunctions.Mtr_Get_Stepper_Index_Y_Motor, C.Y_MotorFunctions.Y_DATA),
                M(C.PaMotorFunctions.Mtr_Set_Stepper_PA_Pos_to_Index, C.PaMotorFunctions.Mtr_Get_Stepper_Index_PA, C.PaMotorFunctions.PA_DATA),
                M(C.Gen1_MotorFunctions.Mtr_Set_Stepper_Gen1_Pos_to_Index, C.Gen1_MotorFunctions.Mtr_Get_Stepper_Index_Gen1_Motor, C.Gen1_MotorFunctions.Gen1_DATA),
                M(C.Gen2_MotorFunctions.Mtr_Set_Stepper_Gen2_Pos_to_Index, C.Gen2_MotorFunctions.Mtr_Get_Stepper_Index_Gen2_Motor, C.Gen2_MotorFunctions.Gen2_DATA),
                M(C.Gen3_MotorFunctions.Mtr_Set_Stepper_Gen3_Pos_to_Index, C.Gen3_MotorFunctions.Mtr_Get_Stepper_Index_Gen3_Motor, C.Gen3_MotorFunctions.Gen3_DATA) };
            // Each motor gets its own value, 30000 to 30007, so a reply landing in another motor's
            // data would fail the check.
            for (int i = 0; i < motors.Length; i++) { motors[i].Item1((30000 + i).ToString()); motors[i].Item2(); }
            for (int i = 0; i < motors.Length; i++)
                Assert.True(BoardFixture.Until(() => motors[i].Item3.MotorIndex == (30000 + i).ToString()), motors[i].Item3.Name);
        }

        [Fact]
        public void HomeGoesOutForItsMotor()
        {
            Assert.Equal("03400000", Sent("63", () => C.Y_MotorFunctions.Mtr_Set_Y_To_Home()));
        }

        [Fact]
        public void StepsCwAndCcwGoOutForTheMotorAndItsIndexFollows()
        {
            // The CW/CCW buttons (AutoTrackSettingsPage's phase match motor; the beam's and the other motors' alike): Move_Stepper.
            var pm = C.PhaseMotorFunctions;
            // After 300 CW (0x12C, code 61) and 100 CCW (0x64, code 60) from 2000, the read-back
            // must be 2000 + 300 − 100 = 2200.
            pm.Mtr_Set_Stepper_PM_Pos_to_Index("2000");
            Assert.Equal("0000012C", Sent("61", () => pm.Mtr_Move_PM_Motor_CW("300")));
            Assert.Equal("00000064", Sent("60", () => pm.Mtr_Move_PM_Motor_CCW("100")));
            pm.Mtr_Get_Stepper_Index_PM();
            Assert.True(BoardFixture.Until(() => pm.PHASE_DATA.Phase_Match_Motor.MotorIndex == "2200"));
        }

        [Fact]
        public void TuningToGreenMovesTheBeamToPosition0AndThePaTo1Percent()
        {
            // MotorSettingsPage.TuneToPosition(Green), then the PA position read-back of MotorCalibrationPage.
            Assert.Equal("0000", Sent("6C", () => C.BeamMotorFunctions.Mtr_Move_Beam_To_Position(0)));
            // PA at 1.0 % reads back as "1" in the power data's POWER_ATTEN, not in the PA motor's
            // data.
            C.PaMotorFunctions.Mtr_Set_PA_To_Table_Index_Value("1.0");
            C.PaMotorFunctions.Mtr_Get_PA_Table_Index();
            Assert.True(BoardFixture.Until(() => C.POWER_Functions.POW_DATA.POWER_ATTEN == "1"));
        }

        [Fact]
        public void MappingFlagsAreWrittenForTheMotorPairAndReadBack()
        {
            var x = C.X_MotorFunctions;
            x.Mtr_X_Motor_Enable();
            x.Mtr_X_Encoder_Enable();
            x.Mtr_X_Home_Enable();
            x.Mtr_Set_X_Channel_J6();
            x.Mtr_X_Set_Board_ID("5");
            // board id 5 in bits 0-2, channel bit 3, home bit 4, encoder bit 5, enable (active low) bits 6-7 clear
            Assert.True(BoardFixture.Until(() => line.Board.Memory[0x0772] == 0x3D));

            // Clearing the mapping flags locally means the flags asserted next have to come from
            // Mtr_Get_Mapping_14.
            x.X_DATA.Mapping = new bool[8];
            C.MtrFunctions.Mtr_Get_Mapping_14();
            Assert.True(BoardFixture.Until(() => x.X_DATA.BoardID == 5));
            Assert.True(x.X_DATA.Enabled && x.X_DATA.Encoder_Enabled && x.X_DATA.Home_Enabled && x.X_DATA.Channel);

            x.Mtr_X_Motor_Disable();
            C.MtrFunctions.Mtr_Get_Mapping_14();
            // Disabling sets bits 6-7 and leaves the rest: 0x3D | 0xC0 = 0xFD.
            Assert.True(BoardFixture.Until(() => line.Board.Memory[0x0772] == 0xFD));
            Assert.True(BoardFixture.Until(() => !x.X_DATA.Enabled));
        }

        [Fact]
        public void SpeedDividerAndReverseAreWrittenAndReadBack()
        {
            C.MtrFunctions.Mtr_Get14_SpeedDiv_nDir();   // the pair's other speed must be known first
            Assert.True(BoardFixture.Until(() => C.Y_MotorFunctions.Y_DATA.SpeedDiv != ""));
            C.X_MotorFunctions.Mtr_Set_X_mtr_Speed_Div("10");
            C.X_MotorFunctions.Mtr_Set_X_Dir_CCW();
            // Speed 10 is the low part (0x0A) and CCW adds bit 7: 0x80 + 0x0A = 0x8A.
            Assert.True(BoardFixture.Until(() => line.Board.Memory[0x0782] == 0x8A));

            // SpeedDiv and Direction are reset locally so the read-back below has to restore them;
            // CCW comes back as Reverse.
            C.X_MotorFunctions.X_DATA.SpeedDiv = "";
            C.X_MotorFunctions.X_DATA.Direction = MotorControl.Dir.CW;
            C.MtrFunctions.Mtr_Get14_SpeedDiv_nDir();
            Assert.True(BoardFixture.Until(() => C.X_MotorFunctions.X_DATA.SpeedDiv == "10"));
            Assert.True(C.X_MotorFunctions.X_DATA.Reverse);
        }

        [Fact]
        public void CurrentAndMicrostepAreWrittenTogetherAndReadBack()
        {
            var pa = C.PaMotorFunctions;
            pa.Mtr_Set_PA_Current(3);   // 1/2 A, with the microstep held (full step at first)
            pa.Mtr_Get_PA_Microstep_Current();
            Assert.True(BoardFixture.Until(() => pa.PA_DATA.Current == MotorControl._Current._1_2Amp));
            pa.Mtr_Set_PA_Microstep(2);   // quarter step, with the current just read
            pa.Mtr_Get_PA_Microstep_Current();
            Assert.True(BoardFixture.Until(() => pa.PA_DATA.MICRO_Step == MotorControl.MicroStep.Quarter));
            // Both settings end up in the one word at 0x0768, compared here as a whole.
            Assert.Equal(0x27FF, line.Word(0x0768));
        }

        [Fact]
        public void LimitsHomeSettingsAndHoursReadBackFromMemory()
        {
            var pm = C.PhaseMotorFunctions;
            var beam = C.BeamMotorFunctions;
            var crystal = C.CrysMotorFunctions;
            // Each set is followed by its get, and only the last get, crystal history [5][5], is
            // waited on before the rest are checked.
            pm.Mtr_Set_Phase_Match_High_Limit("5000"); pm.Mtr_Get_Phase_Match_High_Limit();
            pm.Mtr_Set_Phase_Match_Low_Limit("1200"); pm.Mtr_Get_Phase_Match_Low_Limit();
            C.Y_MotorFunctions.Mtr_Set_Y_HomeRange("321"); C.Y_MotorFunctions.Mtr_Get_Y_HomeRange();
            C.Gen2_MotorFunctions.Mtr_Set_Gen2_HomePosition("654"); C.Gen2_MotorFunctions.Mtr_Get_Gen2_HomePosition();
            beam.Mtr_Set_Beam_Hrs(3, "12.5"); beam.Mtr_Get_Beam_Hrs(3);
            beam.Mtr_Set_Beam_Hrs_History(9, "99.9"); beam.Mtr_Get_Beam_Hrs_History(9);
            crystal.Mtr_Crys_Set_Hrs(2, 3, "7.5"); crystal.Mtr_Crys_Get_Hrs(2, 3);
            crystal.Mtr_Crys_Set_Hrs_Hist(5, 5, "8.5"); crystal.Mtr_Crys_Get_Hrs_Hist(5, 5);

            Assert.True(BoardFixture.Until(() => crystal.CRYS_DATA.Hrs_Hist_Table[5][5] == "8.5"));
            Assert.Equal("5000", pm.PHASE_DATA.High_Limit);
            Assert.Equal("1200", pm.PHASE_DATA.Low_Limit);
            Assert.Equal("321", C.Y_MotorFunctions.Y_DATA.HomeRange);
            Assert.Equal("654", C.Gen2_MotorFunctions.Gen2_DATA.HomePos);
            Assert.Equal("12.5", beam.Beam_Sep_Data.Hrs_table[3].ROW);
            Assert.Equal("99.9", beam.Beam_Sep_Data.Hrs_Hist_Table[9].ROW);
            // Mtr_Crys_Set_Hrs(2, 3, …) reads back into Hrs_Table[3][2]; the table is indexed in
            // the other order from the call's arguments.
            Assert.Equal("7.5", crystal.CRYS_DATA.Hrs_Table[3][2]);
        }

        [Fact]
        public void BeamAndCrystalPositionIndexesAreSetAndReadBack()
        {
            var beam = C.BeamMotorFunctions;
            var crystal = C.CrysMotorFunctions;
            beam.Mtr_Set_BeamP7_Index("2700"); beam.Mtr_Get_BeamP7_Index();
            crystal.Mtr_Set_Crys_X4_Index("1400"); crystal.Mtr_Get_Crys_X4_Index();
            crystal.Mtr_Set_Crys_Y5_Index("1500"); crystal.Mtr_Get_Crys_Y5_Index();
            Assert.True(BoardFixture.Until(() => crystal.CRYS_DATA.Y5 == "1500"));
            Assert.Equal("2700", beam.Beam_Sep_Data.X7);
            Assert.Equal("1400", crystal.CRYS_DATA.X4);
            // Crystal position x 5, y 0 goes out as the data word 0500.
            Assert.Equal("0500", Sent("6B", () => crystal.Mtr_Move_Crys_To_XY("5", "0")));
        }

        [Fact]
        public void ShutterLocksAreWrittenAsOneWordAndReadBack()
        {
            var general = C.MtrFunctions.General_Data;
            C.Y_MotorFunctions.Mtr_Y_ShutterLock_Enable();
            C.MtrFunctions.Mtr_Disable_ShutterInterlock();
            Assert.True(BoardFixture.Until(() => (line.Word(0x078E) & 0xE8) == 0xE8));   // Y lock bit 3, interlock off: bits 5-7

            // Clearing the local shutter bits makes the flags below depend on the status read.
            general.ShutterData = new bool[16];
            C.MtrFunctions.Mtr_Get_ShutterInterlockStatus();
            Assert.True(BoardFixture.Until(() => general.YShutterLock));
            Assert.False(general.ShutterLock_Enabled);
            // Turns the interlock back on and the Y lock off, so the following tests start from
            // that state.
            C.MtrFunctions.Mtr_Enable_ShutterInterlock();
            C.Y_MotorFunctions.Mtr_Y_ShutterLock_Disable();
        }

        [Fact]
        public void RelativeMovesStayWithinTheIndexRange()
        {
            // The wavelength tuning's Move stage and Mtr_Move_Motor_To_Index, judged against the last index read.
            var beam = C.BeamMotorFunctions;
            beam.Mtr_Set_Stepper_Beam_Pos_to_Index("100");
            beam.Mtr_Get_Stepper_Index_Beam();
            Assert.True(BoardFixture.Until(() => beam.Beam_Sep_Data.Beam_Sep_Motor.MotorIndex == "100"));
            // With the last read index at 100, −101 would go below 0 and +65436 would reach 65536,
            // one past a 16-bit index; both throw.
            Assert.Throws<IndexOutOfRangeException>(() => beam.Mtr_Move_Motor(-101));
            Assert.Throws<IndexOutOfRangeException>(() => beam.Mtr_Move_Motor(65436));
            // The beam's frames carry 0100 where the phase match motor's carried 0000; −100 goes
            // out as 100 CCW (0x64, code 60).
            Assert.Equal("01000064", Sent("60", () => beam.Mtr_Move_Motor(-100)));
            // The local index is still the 100 last read, not the 0 the move above leads to, so
            // index 300 is a move of 200 CW (0xC8).
            Assert.Equal("010000C8", Sent("61", () => beam.Mtr_Move_Motor_To_Index("300")));
        }

        [Fact]
        public void RequestsOutsideTheirRangeSendNothing()
        {
            var sent = new List<string>();
            // The lock guards the list shared by the handler and the polling test; only codes 7E,
            // 70, 6C and 61 are collected.
            Action<string, string> seen = (request, reply) => { lock (sent) if ("7E 70 6C 61".Contains(request.Substring(2, 2))) sent.Add(request.Substring(2, 2)); };
            line.Board.Answered += seen;
            try
            {
                C.X_MotorFunctions.Mtr_X_Set_Board_ID("8");                     // board ids 0-7
                C.PaMotorFunctions.Mtr_Set_PA_To_Table_Index_Value("100.5");    // attenuation 0-100 %
                C.POWER_Functions.Power_Set_PA_Table("1", 10, 0);               // PA table rows 0-9
                C.BeamMotorFunctions.Mtr_Move_Beam_To_Position(10);             // beam positions 0-9
                C.CrysMotorFunctions.Mtr_Crys_Set_Hrs(6, 0, "1");               // crystal cells 6 x 6
                // A valid CW move, code 61, is sent last as a marker. Once it is seen, the refused
                // calls above have had their turn, and it must be the only code recorded.
                C.X_MotorFunctions.Mtr_Move_X_Motor_CW("1");
                Assert.True(BoardFixture.Until(() => { lock (sent) return sent.Contains("61"); }));
                Assert.Equal(new[] { "61" }, sent);
            }
            finally { line.Board.Answered -= seen; }
        }

        [Fact]
        public void ALongMoveGoesInChunksAndRelabelsTheIndexAtTheLimit()
        {
            // MoveMotorInfiniteSteps, as the wavelength tuning's Tune stage drives the beam motor.
            var beam = C.BeamMotorFunctions;
            var motor = beam.Beam_Sep_Data.Beam_Sep_Motor;
            beam.Mtr_Set_Stepper_Beam_Pos_to_Index("64000");
            beam.Mtr_Get_Stepper_Index_Beam();
            Assert.True(BoardFixture.Until(() => motor.MotorIndex == "64000"));
            int offset = motor.MotorOffset;
            var sent = new List<string>();
            // Keeps characters 2-11, the code and the first data words, of code 61 and 63
            // requests.
            Action<string, string> seen = (request, reply) => { if ("61 63".Contains(request.Substring(2, 2))) lock (sent) sent.Add(request.Substring(2, 10)); };
            line.Board.Answered += seen;
            try
            {
                // From 64000 the move goes 1000 steps to the limit 65000 (0x3E8). A code 63 frame
                // then relabels the index as 1000, and the remaining 500 (0x1F4) follow. The steps
                // add up to the last argument, 1500.
                beam.Mtr_Move_Motor(65000, 1000, 1500);
                Assert.True(BoardFixture.Pump(() => !motor.MovementTimerOn, 40000));
            }
            finally { line.Board.Answered -= seen; }
            // 1000 steps to the limit, the index relabelled 1000, then the 500 left
            Assert.Equal(new[] { "61010003E8", "63010003E8", "61010001F4" }, sent);
            // Relabelling 65000 as 1000 moves the offset by 65000 − 1000 = 64000.
            Assert.Equal(offset + 64000, motor.MotorOffset);

            // a lowest index of 0 is relabelled too: from 1500, 500 to the limit 2000, index 0, the 500 left
            sent.Clear();
            line.Board.Answered += seen;
            try
            {
                // The index is now 1500 from the move above, so 500 steps reach the limit 2000 and
                // 500 more make up the 1000.
                beam.Mtr_Move_Motor(2000, 0, 1000);
                Assert.True(BoardFixture.Pump(() => !motor.MovementTimerOn, 40000));
            }
            finally { line.Board.Answered -= seen; }
            Assert.Equal(new[] { "61010001F4", "6301000000", "61010001F4" }, sent);
        }
    }
}
