/*
 * Sends commands to the stepper motors and to the crystal and beam position tables of a controller
 * over a hex command link, and keeps the device's replies in shared data models. A single lazily
 * created instance owns one data model per motor, the prebuilt command objects and four one-second
 * timers. Public methods fill a command's Data with hex fields and pass it to
 * Com_Utility.SendRequest, or build raw memory read and write requests from address constants.
 * Replies come back separately through Update, which picks a handler from the first four hex
 * characters and writes the decoded values into the models. The timers read those models to split
 * long moves into segments, rewriting the device index at travel limits so that a move can
 * continue past them.
 */
#region Using Directives

using System.Diagnostics.CodeAnalysis;

using LaserGUI817.DataModels;
using System;
using System.Windows.Threading;


#endregion

namespace LaserGUI817.ControlClasses
{
    #region MotorControl Class

    /// <summary>
    /// Reached only through MOTR_CTRL. Speed, direction and mapping commands each carry a pair of
    /// motors. Setters that change one motor therefore first store the new value on that motor's
    /// model and then rebuild the whole pair's payload from both models. The partner's last known
    /// values are sent again along with the change.
    /// </summary>
    public class MotorControl
    {
        #region Enumerated Types
        /// <summary>
        /// These values are added to a speed divisor to build a speed-and-direction byte: CW adds 0
        /// and CCW adds 128. Replies are split back apart by testing the first hex digit of the
        /// byte and by taking the byte modulo 128. None marks a direction that is not yet known,
        /// and a pair is not sent while either of its directions is None.
        /// </summary>
        public enum Dir
        {
            None = -1,
            CW = 0,
            CCW = 128
        }

        /// <summary>
        /// The numeric value is the single digit sent ahead of the three current digits in a
        /// microstep-and-current command, from 0 for full up to 3 for eighth. None (-1) means not
        /// yet read, and Set_Current will not send while a motor's microstep is None.
        /// </summary>
        public enum MicroStep
        {
            None = -1,
            Eighth = 3,
            Quarter = 2,
            Half = 1,
            Full = 0
        }

        /// <summary>
        /// Each value, written as three hex digits, is the current field of a microstep-and-current
        /// command. For example, _1_2Amp is 2047: Set_Current sends it as 7ff and string_to_current
        /// reads it back from 7FF. None (0) means not yet read. Set_Microstep refuses to send while
        /// Current is None for every motor except the beam motor, which it tests through
        /// Current_Index instead.
        /// </summary>
        public enum _Current
        {
            None = 0,
            _25mA = 102,
            _50mA = 204,
            _250mA = 1023,
            _3_10Amp = 1228,
            _1_2Amp = 2047,
            _3_4Amp = 3071,
            _4_5Amp = 3276,
            _1Amp = 4095,
        }

        /// <summary>
        /// Table slot numbers. The numeric value is sent as the slot byte and is also used in
        /// address arithmetic. The crystal hour methods accept only P0 to P5 on each axis, which
        /// forms a six by six grid. The beam tables use all ten slots.
        /// </summary>
        public enum MPos
        {
            P0, P1, P2, P3, P4, P5, P6, P7, P8, P9
        }

        /// <summary>
        /// The order matters in three places. The numeric value is the motor byte in commands, the
        /// element index in the movement status flags, and the slot number in the home range and
        /// home position tables, where each slot is two bytes. Neighbouring motors share the speed,
        /// direction and mapping commands in pairs.
        /// </summary>
        public enum Motor
        {
            PM, Beam_Sep, X_Motor, Y_Motor, Power_Attenuator, Gen_Mtr1, Gen_Mtr2, Gen_Mtr3
        }

        /// <summary>
        /// Set_Stepper_Motor_Channel rejects None. The two other values are reduced to one boolean
        /// on the model, which is true for Ch1_J6.
        /// </summary>
        public enum _Channel
        {
            None = -1,
            Ch1_J6 = 1,
            Ch0_J7 = 0,
        }

        /// <summary>
        /// Stored on the motor model as its int value. Set_Stepper_Motor_BoardID does not filter
        /// out None, so -1 can be stored and sent with the mapping.
        /// </summary>
        public enum _Board_ID
        {
            None = -1,
            Board_0 = 0,
            Board_1 = 1,
            Board_2 = 2,
            Board_3 = 3,
            Board_4 = 4,
            Board_5 = 5,
            Board_6 = 6,
            Board_7 = 7,
        }
        #endregion

        #region Ivars
        /// <summary>
        /// Module identifier for this class. The command objects below pass Com_Utility.ID.MOTOR
        /// directly rather than this constant.
        /// </summary>
        private const Com_Utility.ID ID = Com_Utility.ID.MOTOR;
        /// <summary>
        /// Prefix put before every raw memory address in MemoryRead and MemoryWrite requests.
        /// </summary>
        private const string _ID = "10";

        /// <summary>
        /// Base of the home range table, which has eight two-byte slots, one for each Motor value,
        /// at base + motor * 2. The base is a multiple of 16, so Update can recover the motor from
        /// a reply address as (address % 16) / 2. This table ends where _home_pos begins.
        /// </summary>
        private const string _home_range = "0740"; //offset 16 (2 bytes each) by Motor
        /// <summary>
        /// Base of the home position table, laid out like _home_range and also a multiple of 16.
        /// Update accepts the 16 bytes that start here.
        /// </summary>
        private const string _home_pos = "0750";

        /// <summary>
        /// Base of the crystal hours table: 36 two-byte entries for the six by six grid. Entry x +
        /// 6y sits at base + 2x + 12y. The table is 72 bytes long and ends exactly where
        /// _crystal_hr_hist starts.
        /// </summary>
        private const string _crystal_hr_rec = "0640";  //offset 12 (2 bytes each)
        /// <summary>
        /// Base of the crystal hours history table, with the same 36-entry layout. Update accepts
        /// the 72 bytes that start here.
        /// </summary>
        private const string _crystal_hr_hist = "0688"; //offset 72

        /// <summary>
        /// Beam hours table used when the firmware version text compares below 1.4A: ten two-byte
        /// entries, one for each MPos. This base minus 4 is a multiple of 20. That is why Update
        /// subtracts 4 before taking the address modulo 20: the table base then maps to entry 0.
        /// </summary>
        private const string _beam_hr_rec = "06E4"; //offset 20 (2 bytes each)
        /// <summary>
        /// Beam hours table used from firmware 1.4A onward, with the same ten-entry layout. This
        /// base minus 8 is a multiple of 20, which explains the 8 that Update subtracts. The
        /// table's 20 bytes end exactly where _beam_hr_hist starts.
        /// </summary>
        private const string _beam_hr_rec_FirmA = "0710"; //offset 20 (2 bytes each)
        /// <summary>
        /// Beam hours history table, ten entries, read and written without any firmware check. Its
        /// base minus 8 is also a multiple of 20, so it shares the index rule of the 1.4A table.
        /// </summary>
        private const string _beam_hr_hist = "0724";//offset 20

        /// <summary>
        /// Address of the shutter interlock word. Update also matches replies whose first four
        /// characters equal this value.
        /// </summary>
        private const string _shutter_interlock = "078E";

        /// <summary>
        /// Backing field for MOTR_CTRL. It stays null until the first access creates the instance.
        /// </summary>
        private static MotorControl motorcontrol;

        /// <summary>
        /// One timer for each motor that supports segmented moves. Each timer ticks every second
        /// once MoveMotorInfiniteSteps starts it, and its handler stops it when no steps remain.
        /// </summary>
        private DispatcherTimer pmmovetimer;
        private DispatcherTimer beammovetimer;
        private DispatcherTimer xmovetimer;
        private DispatcherTimer ymovetimer;

        /// <summary>
        /// Count of idle ticks for each timer. A segment is decided only on every fourth tick that
        /// finds its motor stopped, after which the count goes back to 0. Ticks that find the motor
        /// moving return before the increment, so the idle ticks need not be consecutive.
        /// </summary>
        private int beamwait = 0;
        private int pmwait = 0;
        private int xwait = 0;
        private int ywait = 0;

        #endregion
        #region properties

        //imported hardware micro model
        public PhaseData Phase_Match;
        /// <summary>
        /// These models are shared with the rest of the program. Update writes device replies into
        /// them, the setters store requested values in them before sending, and the timers read
        /// index and movement state from them.
        /// </summary>
        public BeamData Beam_Sep;
        public MotorData X_Motor;
        public MotorData Y_Motor;
        public MotorData Power_Atten;
        public MotorData GenMtr1;
        public MotorData GenMtr2;
        public MotorData GenMtr3;
        public CrystalData Crystal_data;
        public GeneralMotor_Data General_Data;

        //micro controllers
        private Stepper_Command_Controls stepper_control;
        /// <summary>
        /// Prebuilt command objects. Every send reuses the same object after overwriting its Data,
        /// and Update compares reply codes against their Cmd values.
        /// </summary>
        private Crystal_Command_Controls crystal_control;

        #endregion

        #region Methods

        #region MotorControl constructor and init

        /// <summary>
        /// Private, so the only instance comes from MOTR_CTRL. It builds every model, both command
        /// sets and the four timers; the timers are created here but not started.
        /// </summary>
        private MotorControl()
        {
            Phase_Match = new PhaseData();
            // PhaseData and BeamData wrap a motor model, so the display name goes on the inner
            // Phase_Match_Motor and Beam_Sep_Motor rather than on the wrapper.
            Phase_Match.Phase_Match_Motor.Name = "Phase Match";
            X_Motor = new MotorData();
            X_Motor.Name = "X Motor";
            Y_Motor = new MotorData();
            Y_Motor.Name = "Y Motor";
            Beam_Sep = new BeamData();
            Beam_Sep.Beam_Sep_Motor.Name = "Beam Separation";
            Power_Atten = new MotorData();
            Power_Atten.Name = "Power Attenuator";
            Crystal_data = new CrystalData();
            GenMtr1 = new MotorData();
            GenMtr1.Name = "General Motor 1";
            GenMtr2 = new MotorData();
            GenMtr2.Name = "General Motor 2";
            GenMtr3 = new MotorData();
            GenMtr3.Name = "General Motor 3";
            General_Data = new GeneralMotor_Data();

            stepper_control = new Stepper_Command_Controls();
            crystal_control = new Crystal_Command_Controls();

            pmmovetimer = new DispatcherTimer();
            // With a one-second interval and the four-idle-tick rule, a segment is decided at most
            // once every four seconds. DispatcherTimer raises Tick on the dispatcher of the thread
            // that constructed it, so the handlers run on that thread.
            pmmovetimer.Interval = new TimeSpan(0, 0,1);
            pmmovetimer.Tick += new EventHandler(pmtimer_Tick);
            beammovetimer = new DispatcherTimer();
            beammovetimer.Interval = new TimeSpan(0, 0, 1);
            beammovetimer.Tick += new EventHandler(beammovetimer_Tick);
            xmovetimer = new DispatcherTimer();
            xmovetimer.Interval = new TimeSpan(0, 0, 1);
            xmovetimer.Tick += new EventHandler(xmovetimer_Tick);
            ymovetimer = new DispatcherTimer();
            ymovetimer.Interval = new TimeSpan(0, 0, 1);
            ymovetimer.Tick += new EventHandler(ymovetimer_Tick);
        }

        #endregion

        #region Public Methods and Global Accessors

        /// <summary>
        /// Runs one step of a segmented Y move. Each tick sends a movement status query and an
        /// index query, but their replies arrive later through Update, so this tick acts on values
        /// from earlier replies. Nothing is decided while the model says the motor is moving. When
        /// a decision is made, it does one of three things: applies a pending index reset, stops
        /// the timer if no steps remain, or sends the next segment. A segment is the whole
        /// remainder if it stays inside MinMoveIndex to MaxMoveIndex; otherwise it is the distance
        /// to the limit, with a reset to the opposite limit queued.
        /// </summary>
        void ymovetimer_Tick(object sender, EventArgs e)
        {
            // Both queries go out before the early returns, so the model keeps refreshing while
            // the handler waits for the motor to stop.
            Get_Motor_Mv_Status();
            Get_Stepper_Index(Motor.Y_Motor);

            if (Y_Motor.Movement)
                return;

            // Pre-increment: idle ticks 1 to 3 return, and the fourth idle tick goes on and
            // restarts the count.
            if (++ywait < 4)
                return;

            ywait = 0;

            // This is the index from the last index reply for this motor. A pending reset
            // (ResetIndexValue of 0 or more) takes priority over everything else. The device index
            // is rewritten to the reset value. MotorOffset drops by MovementRange when that value
            // was the maximum and rises by it when it was the minimum. The reset is then cleared
            // to -1, and the handler returns so that the new index is read before the next segment
            // is planned.
            int ycurPosition = Convert.ToInt32(Y_Motor.MotorIndex);

            //if our index is limited and we traveled the max before reaching 0
            if (Y_Motor.ResetIndexValue >= 0)
            {
                //send the switched ending index to the machine
                Set_Motor_Pos_to_Index(Motor.Y_Motor, Y_Motor.ResetIndexValue + "");
                //adjust our offset based on what our ending index is
                if (Y_Motor.ResetIndexValue == Y_Motor.MaxMoveIndex)
                    Y_Motor.MotorOffset -= Y_Motor.MovementRange;
                else
                    Y_Motor.MotorOffset += Y_Motor.MovementRange;

                //turn reset off for lopping next round thru 
                Y_Motor.ResetIndexValue = -1;
                //return to let the move command finish.
                return;

            }

            //check if we should continue to travel
            if (Y_Motor.StepLeftToMove == 0)
            {
                //otherwise we're at the end of our travel for this loop.
                ymovetimer.Stop();
                // Clearing MovementTimerOn and Movement tells other code that reads the model that
                // the segmented move has ended.
                Y_Motor.MovementTimerOn = false;
                Y_Motor.Movement = false;

                //return so we dont try to reposition again.
                return;
            }
            //CCW
            if (Y_Motor.StepLeftToMove < 0)
            {
                //if we're going to hit our limit before moving the amount we want, then we have to reset afterward
                if (Y_Motor.StepLeftToMove + ycurPosition < Y_Motor.MinMoveIndex)
                {
                    //check if we still have room to go to this limit.
                    if (Y_Motor.MotorOffset - Y_Motor.MovementRange >= 0)
                    {
                        //we are at our current position, move to limit first. the rest of the final move we will move with reset option enabled and disabled in the timer.
                        Y_Motor.StepToMove = ycurPosition - Y_Motor.MinMoveIndex;
                        // Worked CCW example with Min 0, Max 1000, index 200 and StepLeftToMove
                        // -500. Since -500 + 200 is below 0, this segment moves 200 to the minimum
                        // and queues a reset to 1000, leaving -300. A later decision writes index
                        // 1000 and lowers MotorOffset by MovementRange. The next decision moves
                        // the last 300 CCW and ends at index 700. The wrap is allowed only while
                        // MotorOffset minus MovementRange stays at 0 or above.
                        Y_Motor.ResetIndexValue = Y_Motor.MaxMoveIndex;
                    }
                    else
                    {
                        //we're at the end of our tether.
                        Y_Motor.StepLeftToMove = 0;
                        // With no room left on MotorOffset, both counts are zeroed, so the next
                        // decision finds nothing left and stops the timer wherever the motor is.
                        Y_Motor.StepToMove = 0;
                    }
                }
                else
                {
                    //if we end of amidst our limits, we can reset after moving the final amount harmlessly.
                    Y_Motor.StepToMove = Math.Abs(Y_Motor.StepLeftToMove);
                }

                // StepLeftToMove is negative for CCW, so adding the positive segment length moves
                // it toward 0.
                Y_Motor.StepLeftToMove += Y_Motor.StepToMove;
                // The step count is passed as decimal text, and Move_Stepper formats it into a
                // word.
                Move_Stepper(Motor.Y_Motor, Dir.CCW, Y_Motor.StepToMove + "");

                
            }
            else //cw
            {
                // Worked CW example with Min 0, Max 1000, index 800 and 500 steps left. Since 800
                // + 500 passes 1000, this segment moves 200, queues a reset to 0 and leaves 300.
                // Applying the reset raises MotorOffset by MovementRange, and the following
                // decision moves the remaining 300 from index 0. The CW branch wraps without
                // looking at MotorOffset.
                if (Y_Motor.StepLeftToMove + ycurPosition > Y_Motor.MaxMoveIndex)
                {
                    //this will move the motor to its limit followed by a reset
                    Y_Motor.StepToMove = Y_Motor.MaxMoveIndex - ycurPosition;
                    // This is queued for the next idle cycle. It is applied only while the value
                    // is not negative, as checked at the top of the handler.
                    Y_Motor.ResetIndexValue = Y_Motor.MinMoveIndex;
                }
                else
                {
                    //this will move the amount and leave it.
                    Y_Motor.StepToMove = Math.Abs(Y_Motor.StepLeftToMove);
                }

                //we need to subtract since cw is negative to get closer to the max
                Y_Motor.StepLeftToMove -= Y_Motor.StepToMove;
                //this move cmd will call a status check soon after.
                Move_Stepper(Motor.Y_Motor, Dir.CW, Y_Motor.StepToMove + "");
            }
        }

        /// <summary>
        /// Same segmented-move procedure as the Y handler, applied to X_Motor with xmovetimer and
        /// xwait. A change to the limit or reset logic has to be made in all four handlers to keep
        /// them behaving alike.
        /// </summary>
        void xmovetimer_Tick(object sender, EventArgs e)
        {
            Get_Motor_Mv_Status();
            Get_Stepper_Index(Motor.X_Motor);

            if (X_Motor.Movement)
                return;

            if (++xwait < 4)
                return;

            // The counter is reset only here. Ticks that find X moving return above without
            // counting, so the fourth counted tick may come after several moving ticks in between.
            xwait = 0;

            // The same index value drives both the reset and the limit arithmetic below.
            // StepLeftToMove plus this index is the index the move would end at if it went in one
            // segment.
            int xcurPosition = Convert.ToInt32(X_Motor.MotorIndex);

            //if our index is limited and we traveled the max before reaching 0
            if (X_Motor.ResetIndexValue >= 0)
            {
                //send the switched ending index to the machine
                Set_Motor_Pos_to_Index(Motor.X_Motor, X_Motor.ResetIndexValue + "");
                //adjust our offset based on what our ending index is
                if (X_Motor.ResetIndexValue == X_Motor.MaxMoveIndex)
                    X_Motor.MotorOffset -= X_Motor.MovementRange;
                else
                    X_Motor.MotorOffset += X_Motor.MovementRange;

                //turn reset off for lopping next round thru 
                X_Motor.ResetIndexValue = -1;
                //return to let the move command finish.
                return;

            }

            //check if we should continue to travel
            if (X_Motor.StepLeftToMove == 0)
            {
                //otherwise we're at the end of our travel for this loop.
                xmovetimer.Stop();
                // Stopping the timer ends the loop; only MoveMotorInfiniteSteps starts it again
                // for a new move.
                X_Motor.MovementTimerOn = false;
                X_Motor.Movement = false;

                //return so we dont try to reposition again.
                return;
            }
            //CCW
            if (X_Motor.StepLeftToMove < 0)
            {
                //if we're going to hit our limit before moving the amount we want, then we have to reset afterward
                if (X_Motor.StepLeftToMove + xcurPosition < X_Motor.MinMoveIndex)
                {
                    //check if we still have room to go to this limit.
                    if (X_Motor.MotorOffset - X_Motor.MovementRange >= 0)
                    {
                        //we are at our current position, move to limit first. the rest of the final move we will move with reset option enabled and disabled in the timer.
                        X_Motor.StepToMove = xcurPosition - X_Motor.MinMoveIndex;
                        // The queued value is the opposite limit: after reaching MinMoveIndex, the
                        // device index is rewritten to MaxMoveIndex so the move can carry on CCW
                        // from there.
                        X_Motor.ResetIndexValue = X_Motor.MaxMoveIndex;
                    }
                    else
                    {
                        //we're at the end of our tether.
                        X_Motor.StepLeftToMove = 0;
                        X_Motor.StepToMove = 0;
                    }
                }
                else
                {
                    //if we end of amidst our limits, we can reset after moving the final amount harmlessly.
                    X_Motor.StepToMove = Math.Abs(X_Motor.StepLeftToMove);
                }

                X_Motor.StepLeftToMove += X_Motor.StepToMove;
                Move_Stepper(Motor.X_Motor, Dir.CCW, X_Motor.StepToMove + "");

                
            }
            else //cw
            {
                if (X_Motor.StepLeftToMove + xcurPosition > X_Motor.MaxMoveIndex)
                {
                    //this will move the motor to its limit followed by a reset
                    X_Motor.StepToMove = X_Motor.MaxMoveIndex - xcurPosition;
                    // After reaching MaxMoveIndex, the index is rewritten to MinMoveIndex, and
                    // MotorOffset rises by MovementRange when that reset is applied on a later
                    // tick.
                    X_Motor.ResetIndexValue = X_Motor.MinMoveIndex;
                }
                else
                {
                    //this will move the amount and leave it.
                    X_Motor.StepToMove = Math.Abs(X_Motor.StepLeftToMove);
                }

                //we need to subtract since cw is negative to get closer to the max
                X_Motor.StepLeftToMove -= X_Motor.StepToMove;
                //this move cmd will call a status check soon after.
                Move_Stepper(Motor.X_Motor, Dir.CW, X_Motor.StepToMove + "");
            }
        }
        

        /// <summary>
        /// Segmented-move handler for the beam separation motor. It reads and writes the inner
        /// Beam_Sep_Motor model and uses beammovetimer and beamwait; otherwise it follows the same
        /// decision order as the X and Y handlers.
        /// </summary>
        void beammovetimer_Tick(object sender, EventArgs e)
        {
            Get_Motor_Mv_Status();
            Get_Stepper_Index(Motor.Beam_Sep);

            if (Beam_Sep.Beam_Sep_Motor.Movement)
                return;

            if (++beamwait < 4)
                return;

            beamwait = 0;

            // Edge case: with index 200, Min 0 and -200 left, the sum is exactly 0, which is not
            // below Min, so the whole 200 is moved as one segment with no reset.
            int beamcurPosition = Convert.ToInt32(Beam_Sep.Beam_Sep_Motor.MotorIndex);

            //if our index is limited and we traveled the max before reaching 0
            if (Beam_Sep.Beam_Sep_Motor.ResetIndexValue >= 0)
            {
                //send the switched ending index to the machine
                Set_Motor_Pos_to_Index(Motor.Beam_Sep, Beam_Sep.Beam_Sep_Motor.ResetIndexValue + "");
                //adjust our offset based on what our ending index is
                if (Beam_Sep.Beam_Sep_Motor.ResetIndexValue == Beam_Sep.Beam_Sep_Motor.MaxMoveIndex)
                    Beam_Sep.Beam_Sep_Motor.MotorOffset -= Beam_Sep.Beam_Sep_Motor.MovementRange;
                else
                    Beam_Sep.Beam_Sep_Motor.MotorOffset += Beam_Sep.Beam_Sep_Motor.MovementRange;

                //turn reset off for lopping next round thru 
                Beam_Sep.Beam_Sep_Motor.ResetIndexValue = -1;
                //return to let the move command finish.
                return;
              
            }

            //check if we should continue to travel
            if (Beam_Sep.Beam_Sep_Motor.StepLeftToMove == 0)
            {
                //otherwise we're at the end of our travel for this loop.
                beammovetimer.Stop();
                // The flags are cleared only when StepLeftToMove reaches 0, either by normal
                // completion or because the CCW branch ran out of offset.
                Beam_Sep.Beam_Sep_Motor.MovementTimerOn = false;
                Beam_Sep.Beam_Sep_Motor.Movement = false;

                //return so we dont try to reposition again.
                return;
            }
            //CCW
            if (Beam_Sep.Beam_Sep_Motor.StepLeftToMove < 0)
            {
                //if we're going to hit our limit before moving the amount we want, then we have to reset afterward
                if (Beam_Sep.Beam_Sep_Motor.StepLeftToMove + beamcurPosition < Beam_Sep.Beam_Sep_Motor.MinMoveIndex)
                {
                    //check if we still have room to go to this limit.
                    if (Beam_Sep.Beam_Sep_Motor.MotorOffset - Beam_Sep.Beam_Sep_Motor.MovementRange >= 0)
                    {
                        //we are at our current position, move to limit first. the rest of the final move we will move with reset option enabled and disabled in the timer.
                        Beam_Sep.Beam_Sep_Motor.StepToMove = beamcurPosition - Beam_Sep.Beam_Sep_Motor.MinMoveIndex;
                        // The reset is queued together with the segment but applied only after the
                        // motor reports idle and four idle ticks have passed, so the index is
                        // rewritten at the limit.
                        Beam_Sep.Beam_Sep_Motor.ResetIndexValue = Beam_Sep.Beam_Sep_Motor.MaxMoveIndex;
                    }
                    else
                    {
                        //we're at the end of our tether.
                        Beam_Sep.Beam_Sep_Motor.StepLeftToMove = 0;
                        // Zeroing StepLeftToMove here makes the next decision stop the timer. The
                        // motor stays wherever the earlier segments left it.
                        Beam_Sep.Beam_Sep_Motor.StepToMove = 0;
                    }
                }
                else
                {
                    //if we end of amidst our limits, we can reset after moving the final amount harmlessly.
                    Beam_Sep.Beam_Sep_Motor.StepToMove = Math.Abs(Beam_Sep.Beam_Sep_Motor.StepLeftToMove);
                }

                Beam_Sep.Beam_Sep_Motor.StepLeftToMove += Beam_Sep.Beam_Sep_Motor.StepToMove;
                Move_Stepper(Motor.Beam_Sep, Dir.CCW, Beam_Sep.Beam_Sep_Motor.StepToMove + "");

                
            }
            else //cw
            {
                // The CW test is strictly greater than Max. With index 800, Max 1000 and 200 left,
                // the sum is 1000, so all 200 move in one segment with no reset.
                if (Beam_Sep.Beam_Sep_Motor.StepLeftToMove + beamcurPosition > Beam_Sep.Beam_Sep_Motor.MaxMoveIndex)
                {
                    //this will move the motor to its limit followed by a reset
                    Beam_Sep.Beam_Sep_Motor.StepToMove = Beam_Sep.Beam_Sep_Motor.MaxMoveIndex - beamcurPosition;
                    // Only a value of 0 or more counts as pending, so a MinMoveIndex below 0 would
                    // never be applied by the check at the top of the handler.
                    Beam_Sep.Beam_Sep_Motor.ResetIndexValue = Beam_Sep.Beam_Sep_Motor.MinMoveIndex;
                }
                else
                {
                    //this will move the amount and leave it.
                    Beam_Sep.Beam_Sep_Motor.StepToMove = Math.Abs(Beam_Sep.Beam_Sep_Motor.StepLeftToMove);
                }

                //we need to subtract since cw is negative to get closer to the max
                Beam_Sep.Beam_Sep_Motor.StepLeftToMove -= Beam_Sep.Beam_Sep_Motor.StepToMove;
                //this move cmd will call a status check soon after.
                Move_Stepper(Motor.Beam_Sep, Dir.CW, Beam_Sep.Beam_Sep_Motor.StepToMove + "");
            }

        }

        /// <summary>
        /// Segmented-move handler for the phase match motor, driven by pmmovetimer and pmwait on
        /// the inner Phase_Match_Motor model. It checks in the same order as the other three:
        /// pending reset, finished, CCW segment, CW segment.
        /// </summary>
        void pmtimer_Tick(object sender, EventArgs e)
        {
            Get_Motor_Mv_Status();
            Get_Stepper_Index(Motor.PM);

            if (Phase_Match.Phase_Match_Motor.Movement)
                return;

            if (++pmwait < 4)
                return;

            pmwait = 0;

            // The PM limits come from MoveMotorInfiniteSteps, not from the High_Limit and
            // Low_Limit values read by Update.
            int pmcurPosition = Convert.ToInt32(Phase_Match.Phase_Match_Motor.MotorIndex);

            //if our index is limited and we traveled the max before reaching 0
            if (Phase_Match.Phase_Match_Motor.ResetIndexValue >= 0)
            {
                //send the switched ending index to the machine
                Set_Motor_Pos_to_Index(Motor.PM, Phase_Match.Phase_Match_Motor.ResetIndexValue + "");
                //adjust our offset based on what our ending index is
                if (Phase_Match.Phase_Match_Motor.ResetIndexValue == Phase_Match.Phase_Match_Motor.MaxMoveIndex)
                    Phase_Match.Phase_Match_Motor.MotorOffset -= Phase_Match.Phase_Match_Motor.MovementRange;
                else
                    Phase_Match.Phase_Match_Motor.MotorOffset += Phase_Match.Phase_Match_Motor.MovementRange;

                //turn reset off for lopping next round thru 
                Phase_Match.Phase_Match_Motor.ResetIndexValue = -1;
                //return to let the move command finish.
                return;
            }

            //check if we should continue to travel
            if (Phase_Match.Phase_Match_Motor.StepLeftToMove == 0)
            {
                //otherwise we're at the end of our travel for this loop.
                pmmovetimer.Stop();
                Phase_Match.Phase_Match_Motor.MovementTimerOn = false;
                Phase_Match.Phase_Match_Motor.Movement = false;

                //return so we dont try to reposition again.
                return;
            }
            //CCW
            if (Phase_Match.Phase_Match_Motor.StepLeftToMove < 0)
            {
                //if we're going to hit our limit before moving the amount we want, then we have to reset afterward
                if (Phase_Match.Phase_Match_Motor.StepLeftToMove + pmcurPosition < Phase_Match.Phase_Match_Motor.MinMoveIndex)
                {                    
                    //check if we still have room to go to this limit.
                    if (Phase_Match.Phase_Match_Motor.MotorOffset - Phase_Match.Phase_Match_Motor.MovementRange >= 0)
                    {
                        //we are at our current position, move to limit first. the rest of the final move we will move with reset option enabled and disabled in the timer.
                        Phase_Match.Phase_Match_Motor.StepToMove = pmcurPosition - Phase_Match.Phase_Match_Motor.MinMoveIndex;
                        // MotorOffset is checked before the reset subtracts MovementRange, so a
                        // wrap happens only when the offset can absorb one more range without
                        // going negative. For example, an offset of twice the range allows two CCW
                        // wraps; on the third, this branch ends the move.
                        Phase_Match.Phase_Match_Motor.ResetIndexValue = Phase_Match.Phase_Match_Motor.MaxMoveIndex;
                    }
                    else
                    {
                        //we're at the end of our tether.
                        Phase_Match.Phase_Match_Motor.StepLeftToMove = 0;
                        Phase_Match.Phase_Match_Motor.StepToMove = 0;
                    }
                }
                else
                {
                    //if we end of amidst our limits, we can reset after moving the final amount harmlessly.
                    Phase_Match.Phase_Match_Motor.StepToMove = Math.Abs(Phase_Match.Phase_Match_Motor.StepLeftToMove);
                }

                Phase_Match.Phase_Match_Motor.StepLeftToMove += Phase_Match.Phase_Match_Motor.StepToMove;
                // Each segment goes out as one CCW move command. Completion is detected only
                // through later status replies read on following ticks.
                Move_Stepper(Motor.PM, Dir.CCW, Phase_Match.Phase_Match_Motor.StepToMove + "");

                
            }
            else //cw
            {
                // The sum is the index the remainder would reach. Anything past MaxMoveIndex is
                // split into a move to the limit plus a later wrap to MinMoveIndex.
                if (Phase_Match.Phase_Match_Motor.StepLeftToMove + pmcurPosition > Phase_Match.Phase_Match_Motor.MaxMoveIndex)
                {
                    //this will move the motor to its limit followed by a reset
                    Phase_Match.Phase_Match_Motor.StepToMove = Phase_Match.Phase_Match_Motor.MaxMoveIndex - pmcurPosition;
                    Phase_Match.Phase_Match_Motor.ResetIndexValue = Phase_Match.Phase_Match_Motor.MinMoveIndex;
                }
                else
                {
                    //this will move the amount and leave it.
                    Phase_Match.Phase_Match_Motor.StepToMove = Math.Abs(Phase_Match.Phase_Match_Motor.StepLeftToMove);
                }

                //we need to subtract since cw is negative to get closer to the max
                Phase_Match.Phase_Match_Motor.StepLeftToMove -= Phase_Match.Phase_Match_Motor.StepToMove;
                //this move cmd will call a status check soon after.
                Move_Stepper(Motor.PM, Dir.CW, Phase_Match.Phase_Match_Motor.StepToMove + "");
            }

        }

        /// <summary>
        /// Lazily creates the single instance on first access and returns the same instance
        /// afterwards. The timers it builds belong to the dispatcher of whichever thread makes that
        /// first access.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public static MotorControl MOTR_CTRL
        {
            get
            {
                if (motorcontrol == null)
                    motorcontrol = new MotorControl();

                return motorcontrol;
            }
        }


        /// <summary>
        /// Update is called only by the Communicator who will send response messages.
        /// </summary>
        /// <param name="cmd_data">The received command to update internal representation.</param>
        public void Update(string cmd_data)
        {
            // Decodes one reply. The first four hex characters give a number that is compared
            // first against the Cmd code of each query command and then against the memory address
            // ranges. The first match wins, and a reply that matches nothing is ignored. Payload
            // fields are read from character 8 on: a byte is two characters and a word is four.
            int cmdID_Red = Com_Utility.HexToInt(cmd_data.Substring(0, 4));
            //set the instance hardware state info: the command string and bits that contain our desired information.
            if (cmdID_Red == Com_Utility.HexToInt(stepper_control.Inquire_Stepper_Index.Cmd))
            {
                // Index replies carry the motor byte, so one command code serves all eight motors.
                update_helper_inquire_stepper_index(cmd_data);
            }
            else if (cmdID_Red == Com_Utility.HexToInt(stepper_control.Inquire_Movement_Status.Cmd))
            {
                // One status byte reports movement for all eight motors at once.
                update_helper_inquire_movement(cmd_data);
            }
            else if (cmdID_Red == Com_Utility.HexToInt(crystal_control.Get_Table_Crystal_X_With_index.Cmd))
            {
                update_helper_get_crystal_tbl_x(cmd_data);
            }
            else if (cmdID_Red == Com_Utility.HexToInt(crystal_control.Get_Table_Crystal_Y_With_index.Cmd))
            {
                update_helper_get_crystal_tbl_y(cmd_data);
            }
            else if (cmdID_Red == Com_Utility.HexToInt(stepper_control.beam_control.Get_Table_Beam_With_index.Cmd))
            {
                update_helper_get_table_beam_with_index(cmd_data);
            }
            else if (cmdID_Red == Com_Utility.HexToInt(crystal_control.Inquire_Crystal_Position.Cmd))
            {
                // Position replies are stored as decimal text of the byte at characters 8-9, so 0C
                // becomes "12".
                this.Crystal_data.Crystal_M_Position = "" + Com_Utility.HexToInt(cmd_data.Substring(8, 2));
            }
            else if (cmdID_Red == Com_Utility.HexToInt(stepper_control.beam_control.Inquire_Beam_Position.Cmd))
            {
                this.Beam_Sep.Beam_Position = "" + Com_Utility.HexToInt(cmd_data.Substring(8, 2));
            }
            else if (cmdID_Red == Com_Utility.HexToInt(stepper_control.Get_Speed_Direction1_4.Cmd))
            {
                // The four speed-and-direction queries and the four mapping queries each describe
                // a group of motors. The helpers below give the byte order for each group.
                update_helper_get_speed_direction_14(cmd_data);
            }
            else if (cmdID_Red == Com_Utility.HexToInt(stepper_control.Get_Speed_Direction4_5.Cmd))
            {
                update_helper_get_speed_direction_45(cmd_data);
            }
            else if (cmdID_Red == Com_Utility.HexToInt(stepper_control.Get_Speed_Direction6_7.Cmd))
            {
                update_helper_get_speed_direction_67(cmd_data);
            }
            else if (cmdID_Red == Com_Utility.HexToInt(stepper_control.Get_Speed_Direction7_8.Cmd))
            {
                update_helper_get_speed_direction_78(cmd_data);
            }
            else if (cmdID_Red == Com_Utility.HexToInt(stepper_control.Get_Mapping1_4.Cmd))
            {
                // The mapping replies overwrite each motor's Mapping flags. The setters later send
                // MappingData from the same models.
                update_helper_get_mapping_14(cmd_data);
            }
            else if (cmdID_Red == Com_Utility.HexToInt(stepper_control.Get_Mapping4_5.Cmd))
            {
                update_helper_get_mapping_45(cmd_data);
            }
            else if (cmdID_Red == Com_Utility.HexToInt(stepper_control.Get_Mapping6_7.Cmd))
            {
                update_helper_get_mapping_67(cmd_data);
            }
            else if (cmdID_Red == Com_Utility.HexToInt(stepper_control.Get_Mapping7_8.Cmd))
            {
                update_helper_get_mapping_78(cmd_data);
            }
            else if (cmdID_Red == Com_Utility.HexToInt(stepper_control.Get_PM_High_Limit.Cmd))
            {
                // Limits are decoded from the word at characters 8-11 with unit _1, the reverse of
                // the formatting used by Set_Phase_Match_Limit.
                this.Phase_Match.High_Limit =
                    Com_Utility.FormatData(cmd_data.Substring(8, 4), Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
            }
            else if (cmdID_Red == Com_Utility.HexToInt(stepper_control.Get_PM_Low_Limit.Cmd))
            {
                this.Phase_Match.Low_Limit =
                    Com_Utility.FormatData(cmd_data.Substring(8, 4), Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
            }
            else if (cmdID_Red == Com_Utility.HexToInt(stepper_control.Get_Micro_Step_Current_Beam.Cmd))
            {
                // The microstep digit is taken modulo 4, which keeps 0 to 3; a digit of 6, for
                // example, reads as 2, Quarter. The next three characters are the current field,
                // matched by string_to_current.
                this.Beam_Sep.Beam_Sep_Motor.MICRO_Step =
                    (MicroStep)(Com_Utility.HexToInt(cmd_data.Substring(8, 1)) % 4);
                this.Beam_Sep.Beam_Sep_Motor.Current = string_to_current(cmd_data.Substring(9, 3));
            }
            else if (cmdID_Red == Com_Utility.HexToInt(stepper_control.Get_Micro_Step_Current_PA.Cmd))
            {
                this.Power_Atten.MICRO_Step =
                    (MicroStep)(Com_Utility.HexToInt(cmd_data.Substring(8, 1)) % 4);
                this.Power_Atten.Current = string_to_current(cmd_data.Substring(9, 3));
            }
            else if (cmdID_Red == Com_Utility.HexToInt(stepper_control.Get_Micro_Step_Current_PM.Cmd))
            {
                this.Phase_Match.Phase_Match_Motor.MICRO_Step =
                    (MicroStep)(Com_Utility.HexToInt(cmd_data.Substring(8, 1)) % 4);
                this.Phase_Match.Phase_Match_Motor.Current = string_to_current(cmd_data.Substring(9, 3));
            }
            else if (cmdID_Red == Com_Utility.HexToInt(stepper_control.Get_Micro_Step_Current_X_Motor.Cmd))
            {
                this.X_Motor.MICRO_Step =
                    (MicroStep)(Com_Utility.HexToInt(cmd_data.Substring(8, 1)) % 4);
                this.X_Motor.Current = string_to_current(cmd_data.Substring(9, 3));
            }
            else if (cmdID_Red == Com_Utility.HexToInt(stepper_control.Get_Micro_Step_Current_Y_Motor.Cmd))
            {
                this.Y_Motor.MICRO_Step =
                    (MicroStep)(Com_Utility.HexToInt(cmd_data.Substring(8, 1)) % 4);
                this.Y_Motor.Current = string_to_current(cmd_data.Substring(9, 3));
            }
            else if (cmdID_Red == Com_Utility.HexToInt(stepper_control.Get_Micro_Step_Current_Gen1.Cmd))
            {
                this.GenMtr1.MICRO_Step =
                    (MicroStep)(Com_Utility.HexToInt(cmd_data.Substring(8, 1)) % 4);
                this.GenMtr1.Current = string_to_current(cmd_data.Substring(9, 3));
            }
            else if (cmdID_Red == Com_Utility.HexToInt(stepper_control.Get_Micro_Step_Current_Gen2.Cmd))
            {
                this.GenMtr2.MICRO_Step =
                    (MicroStep)(Com_Utility.HexToInt(cmd_data.Substring(8, 1)) % 4);
                this.GenMtr2.Current = string_to_current(cmd_data.Substring(9, 3));
            }
            else if (cmdID_Red == Com_Utility.HexToInt(stepper_control.Get_Micro_Step_Current_Gen3.Cmd))
            {
                this.GenMtr3.MICRO_Step =
                    (MicroStep)(Com_Utility.HexToInt(cmd_data.Substring(8, 1)) % 4);
                this.GenMtr3.Current = string_to_current(cmd_data.Substring(9, 3));
            }
            else if (cmdID_Red == Com_Utility.HexToInt(_shutter_interlock))
            {
                // Stores the interlock word as a word-sized flag array in
                // General_Data.ShutterData, the same field that both Shutter_Interlock overloads
                // encode and write back.
                this.General_Data.ShutterData = Com_Utility.HexToBoolArray(cmd_data.Substring(8, 4), Com_Utility.DATA_SIZE.Word);
            }
            else if (cmdID_Red >= Com_Utility.HexToInt(_home_range) && cmdID_Red < Com_Utility.HexToInt(_home_pos))
            {
                // Example: a reply for address 0x0746 gives 0x0746 % 16 = 6, and 6 / 2 = 3, which
                // is Y_Motor. A Motor value with no case changes nothing.
                int homeindex = (cmdID_Red % 16) / 2;
                Motor homeMotor = (Motor)homeindex;
                string val = Com_Utility.FormatData(cmd_data.Substring(8, 4), Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
                switch (homeMotor)
                {
                    case Motor.PM:
                        this.Phase_Match.Phase_Match_Motor.HomeRange = val;
                        break;

                    case Motor.Beam_Sep:
                        this.Beam_Sep.Beam_Sep_Motor.HomeRange = val;
                        break;
                    case Motor.X_Motor:
                        this.X_Motor.HomeRange = val;
                        break;
                    case Motor.Y_Motor:
                        this.Y_Motor.HomeRange = val;
                        break;
                    case Motor.Power_Attenuator:
                        this.Power_Atten.HomeRange = val;
                        break;                        
                    case Motor.Gen_Mtr1:
                        this.GenMtr1.HomeRange = val;
                        break;
                    case Motor.Gen_Mtr2:
                        this.GenMtr2.HomeRange = val;
                        break;
                    case Motor.Gen_Mtr3:
                        this.GenMtr3.HomeRange = val;
                        break;
                }
            }
            else if (cmdID_Red >= Com_Utility.HexToInt(_home_pos) && cmdID_Red < (Com_Utility.HexToInt(_home_pos) + 16))
            {
                // The home position table uses the same index rule because its base is also a
                // multiple of 16, so address 0x0750 + 2 gives motor 1, Beam_Sep.
                int homeindex = (cmdID_Red % 16) / 2;
                Motor homeMotor = (Motor)homeindex;
                string val = Com_Utility.FormatData(cmd_data.Substring(8, 4), Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
                switch (homeMotor)
                {
                    case Motor.PM:
                        this.Phase_Match.Phase_Match_Motor.HomePos = val;
                        break;

                    case Motor.Beam_Sep:
                        this.Beam_Sep.Beam_Sep_Motor.HomePos = val;
                        break;
                    case Motor.X_Motor:
                        this.X_Motor.HomePos = val;
                        break;
                    case Motor.Y_Motor:
                        this.Y_Motor.HomePos = val;
                        break;
                    case Motor.Power_Attenuator:
                        this.Power_Atten.HomePos = val;
                        break;
                    case Motor.Gen_Mtr1:
                        this.GenMtr1.HomePos = val;
                        break;
                    case Motor.Gen_Mtr2:
                        this.GenMtr2.HomePos = val;
                        break;
                    case Motor.Gen_Mtr3:
                        this.GenMtr3.HomePos = val;
                        break;
                }
            }
            else if (cmdID_Red >= Com_Utility.HexToInt(_beam_hr_rec) && cmdID_Red < (Com_Utility.HexToInt(_beam_hr_rec) + 20))
            {
                // Example: 0x06E8 minus 4 is 0x06E4, whose remainder modulo 20 is 4, giving entry
                // 2. Subtracting 4 makes the table base fall on entry 0.
                int beamHourIndex = ((cmdID_Red - 4) % 20) / 2;
                string val = Com_Utility.FormatData(cmd_data.Substring(8, 4), Com_Utility.STD_UNITS._10, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
                Beam_Sep.Set_Beam_Table_Hrs(beamHourIndex, val);
                
            }
            else if (cmdID_Red >= Com_Utility.HexToInt(_beam_hr_rec_FirmA) && cmdID_Red < (Com_Utility.HexToInt(_beam_hr_rec_FirmA) + 20))
            {
                // Both beam hour tables feed the same Set_Beam_Table_Hrs, so a reply from either
                // table fills the same entries. The offset here is 8 because this base minus 8 is
                // a multiple of 20.
                int beamHourIndex = ((cmdID_Red - 8) % 20) / 2;
                string val = Com_Utility.FormatData(cmd_data.Substring(8, 4), Com_Utility.STD_UNITS._10, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
                Beam_Sep.Set_Beam_Table_Hrs(beamHourIndex, val);
                
            }
            else if (cmdID_Red >= Com_Utility.HexToInt(_beam_hr_hist) && cmdID_Red < (Com_Utility.HexToInt(_beam_hr_hist) + 20))
            {
                // History entries go to Set_Beam_Table_Hrs_History and use the same index rule as
                // the 1.4A table.
                int beamHourIndex = ((cmdID_Red - 8) % 20) / 2;
                string val = Com_Utility.FormatData(cmd_data.Substring(8, 4), Com_Utility.STD_UNITS._10, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
                Beam_Sep.Set_Beam_Table_Hrs_History(beamHourIndex, val);
                
            }
            else if (cmdID_Red >= Com_Utility.HexToInt(_crystal_hr_rec) && cmdID_Red < Com_Utility.HexToInt(_crystal_hr_hist))
            {
                // Here the index is simply the distance from the base in words, 0 to 35, which
                // equals x + 6y as laid out by Set_Crys_Pos_X_Y_Hrs. For example, 0x0668 - 0x0640
                // is 40 bytes, giving entry 20, which is x 2, y 3.
                int crystHourIndex = (cmdID_Red - Com_Utility.HexToInt(_crystal_hr_rec))/2;
                string val = Com_Utility.FormatData(cmd_data.Substring(8, 4), Com_Utility.STD_UNITS._10, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
                Crystal_data.Set_Hrs(crystHourIndex, val);
            }
            else if (cmdID_Red >= Com_Utility.HexToInt(_crystal_hr_hist) && cmdID_Red < Com_Utility.HexToInt(_crystal_hr_hist)+72)
            {
                // History entries use the same 0-35 index, measured from their own base.
                int crystHourIndex = (cmdID_Red - Com_Utility.HexToInt(_crystal_hr_hist)) / 2;
                string val = Com_Utility.FormatData(cmd_data.Substring(8, 4), Com_Utility.STD_UNITS._10, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
                Crystal_data.Set_Hrs_Hist(crystHourIndex, val);
            }


        }

        /// <summary>
        /// Builds the move payload as the motor byte followed by the step count as a word, then
        /// sends it with either the CW or the CCW command object. Dir.None matches neither case, so
        /// nothing is sent.
        /// </summary>
        public void Move_Stepper(Motor motor, Dir direction, string step)
        {
            string mtr = Com_Utility.FormatData("" + (int)motor, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Byte);
            string _dir = Com_Utility.FormatData(step, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);

            switch (direction)
            {
                case Dir.CCW:
                    stepper_control.Move_Stepper_CCW.Data = mtr + _dir;
                    Com_Utility.SendRequest(stepper_control.Move_Stepper_CCW);
                    break;
                case Dir.CW:
                    stepper_control.Move_Stepper_CW.Data = mtr + _dir;
                    Com_Utility.SendRequest(stepper_control.Move_Stepper_CW);
                    break;
            }

        }

        /// <summary>
        /// Asks for one motor's index. update_helper_inquire_stepper_index stores the reply in that
        /// motor's MotorIndex, which the segmented-move timers read.
        /// </summary>
        public void Get_Stepper_Index(Motor motor)
        {
            string mtr = Com_Utility.FormatData("" + (int)motor, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Byte);
            stepper_control.Inquire_Stepper_Index.Data = mtr;
            Com_Utility.SendRequest(stepper_control.Inquire_Stepper_Index);
        }

        /// <summary>
        /// Sends the motor byte plus the index word with Set_Motor_To_Index. The segmented-move
        /// timers use this to jump the index to the opposite limit.
        /// </summary>
        public void Set_Motor_Pos_to_Index(Motor motor, string position)
        {
            stepper_control.Set_Motor_To_Index.Data = Com_Utility.FormatData("" + (int)motor, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Byte)
                                             + Com_Utility.FormatData(position, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
            Com_Utility.SendRequest(stepper_control.Set_Motor_To_Index);
        }

        /// <summary>
        /// Reuses the Set_Motor_To_Index command, sending the first two characters of the formatted
        /// motor byte followed by the fixed tail 400000 in place of an index word.
        /// </summary>
        public void Set_Motor_To_Home(Motor motor)
        {
            string mtr = Com_Utility.FormatData("" + (int)motor, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Byte);
            mtr = mtr.Substring(0, 2) + "400000";
            stepper_control.Set_Motor_To_Index.Data = mtr;
            Com_Utility.SendRequest(stepper_control.Set_Motor_To_Index);
        }

        /// <summary>
        /// Queries the movement byte for all motors at once; update_helper_inquire_movement spreads
        /// the reply across the eight models.
        /// </summary>
        public void Get_Motor_Mv_Status()
        {
            Com_Utility.SendRequest(stepper_control.Inquire_Movement_Status);
        }

        /// <summary>
        /// Writes one X table entry: the slot byte from the MPos value, then the index as a word.
        /// The slot is not range-checked here.
        /// </summary>
        public void Set_Crys_X(MPos position, string index)
        {
            crystal_control.Set_Table_Crystal_X_With_index.Data = Com_Utility.FormatData("" + (int)position, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Byte)
                + Com_Utility.FormatData(index, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
            Com_Utility.SendRequest(crystal_control.Set_Table_Crystal_X_With_index);

        }

        /// <summary>
        /// The reply goes to update_helper_get_crystal_tbl_x, which stores it under the slot number
        /// echoed in the reply.
        /// </summary>
        public void Get_Crys_X(MPos position)
        {
            crystal_control.Get_Table_Crystal_X_With_index.Data = Com_Utility.FormatData("" + (int)position, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Byte);
            Com_Utility.SendRequest(crystal_control.Get_Table_Crystal_X_With_index);

        }

        /// <summary>
        /// Y counterpart of Set_Crys_X, with the same payload layout of slot byte then index word.
        /// </summary>
        public void Set_Crys_Y(MPos position, string index)
        {
            crystal_control.Set_Table_Crystal_Y_With_index.Data = Com_Utility.FormatData("" + (int)position, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Byte)
                + Com_Utility.FormatData(index, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
            Com_Utility.SendRequest(crystal_control.Set_Table_Crystal_Y_With_index);

        }

        /// <summary>
        /// The reply goes to update_helper_get_crystal_tbl_y under the slot number carried in the
        /// reply.
        /// </summary>
        public void Get_Crys_Y(MPos position)
        {
            crystal_control.Get_Table_Crystal_Y_With_index.Data = Com_Utility.FormatData("" + (int)position, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Byte);
            Com_Utility.SendRequest(crystal_control.Get_Table_Crystal_Y_With_index);

        }

        /// <summary>
        /// Combines the two table slots into one position number, x + 6y, and sends it as a byte;
        /// P2 and P3, for example, give 20. Numbers above 36 are dropped without sending.
        /// </summary>
        public void Move_Crys(MPos x, MPos y)
        {
            int index = (int)x + (int)y * 6;
            if (index > 36)
                return;

            crystal_control.Move_Crystal_To_Position.Data = Com_Utility.FormatData("" + index, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Byte);
            Com_Utility.SendRequest(crystal_control.Move_Crystal_To_Position);

        }

        /// <summary>
        /// The reply is stored as decimal text in Crystal_data.Crystal_M_Position.
        /// </summary>
        public void Get_Crys_Pos()
        {
            Com_Utility.SendRequest(crystal_control.Inquire_Crystal_Position);

        }

        /// <summary>
        /// Writes one crystal hours entry by raw memory write: _ID, then the hex address, then the
        /// hours formatted as a word with unit _10, the same unit Update uses to decode them. Slots
        /// above P5 on either axis are ignored.
        /// </summary>
        public void Set_Crys_Pos_X_Y_Hrs(MPos x, MPos y, string hrs)
        {
            
            string formattedData = Com_Utility.FormatData(hrs, Com_Utility.STD_UNITS._10, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
            if (((int)x > 5) || ((int)y > 5))
                return;


            // Example: x P2 and y P3 give base + 4 + 36, that is 0x0640 + 40 = 0x0668.
            int location = Com_Utility.HexToInt(_crystal_hr_rec) + ((int)x * 2) + ((int)y * 6 * 2);
            Com_Utility.SendRequest(_ID + Com_Utility.IntToHex(location) + formattedData, Com_Utility.MODE.MemoryWrite, 1);
            
        }

        /// <summary>
        /// Reads that entry. The reply address falls inside the crystal hours range in Update, and
        /// Crystal_data.Set_Hrs stores it at index x + 6y.
        /// </summary>
        public void Get_Crys_Pos_X_Y_Hrs(MPos x, MPos y)
        {
            if (((int)x > 5) || ((int)y > 5))
                return;


            int location = Com_Utility.HexToInt(_crystal_hr_rec) + ((int)x * 2) + ((int)y * 6 * 2);
            Com_Utility.SendRequest(_ID + Com_Utility.IntToHex(location), Com_Utility.MODE.MemoryRead, 1);

        }

        /// <summary>
        /// Same layout and bounds as Set_Crys_Pos_X_Y_Hrs, but written into the history table base.
        /// </summary>
        public void Set_Crys_Pos_X_Y_HrsHist(MPos x, MPos y, string hrs)
        {
            string formattedData = Com_Utility.FormatData(hrs, Com_Utility.STD_UNITS._10, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
            if (((int)x > 5) || ((int)y > 5))
                return;


            int location = Com_Utility.HexToInt(_crystal_hr_hist) + ((int)x * 2) + ((int)y * 6 * 2);
            Com_Utility.SendRequest(_ID + Com_Utility.IntToHex(location) + formattedData, Com_Utility.MODE.MemoryWrite, 1);

        }

        /// <summary>
        /// Reads one history entry; Update passes it to Crystal_data.Set_Hrs_Hist at index x + 6y.
        /// </summary>
        public void Get_Crys_Pos_X_Y_HrsHist(MPos x, MPos y)
        {
            if (((int)x > 5) || ((int)y > 5))
                return;


            int location = Com_Utility.HexToInt(_crystal_hr_hist) + ((int)x * 2) + ((int)y * 6 * 2);
            Com_Utility.SendRequest(_ID + Com_Utility.IntToHex(location), Com_Utility.MODE.MemoryRead, 1);
 
        }

        /// <summary>
        /// Writes the beam table entry for a slot: the slot byte, then the index word.
        /// </summary>
        public void Set_Beam_Pos(MPos position, string index)
        {

            stepper_control.beam_control.Set_Table_Beam_With_index.Data = Com_Utility.FormatData("" + (int)position, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Byte) +
                Com_Utility.FormatData(index, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);

            Com_Utility.SendRequest(stepper_control.beam_control.Set_Table_Beam_With_index);
        }
        /// <summary>
        /// The reply is stored by update_helper_get_table_beam_with_index under the slot carried in
        /// the reply.
        /// </summary>
        public void Get_Beam_Pos_Index(MPos position)
        {

            stepper_control.beam_control.Get_Table_Beam_With_index.Data = Com_Utility.FormatData("" + (int)position, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Byte);
            Com_Utility.SendRequest(stepper_control.beam_control.Get_Table_Beam_With_index);
        }
        /// <summary>
        /// Sends only the slot byte; Get_Beam_Pos reads back where the beam motor ended up.
        /// </summary>
        public void Move_Beam_To_Pos(MPos position)
        {
            stepper_control.beam_control.Move_Beam_To_Position.Data = Com_Utility.FormatData("" + (int)position, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Byte);
            Com_Utility.SendRequest(stepper_control.beam_control.Move_Beam_To_Position);
        }
        /// <summary>
        /// The reply is stored as decimal text in Beam_Sep.Beam_Position.
        /// </summary>
        public void Get_Beam_Pos()
        {
            Com_Utility.SendRequest(stepper_control.beam_control.Inquire_Beam_Position);
        }

        /// <summary>
        /// Writes one beam hours entry by raw memory write, with the hours formatted as a word in
        /// unit _10. The target table depends on the firmware version text.
        /// </summary>
        public void Set_Beam_Hrs(MPos position, string hrs)
        {
            string formattedData = Com_Utility.FormatData(hrs, Com_Utility.STD_UNITS._10, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
            // String.Compare is a culture-sensitive text comparison, not a numeric one. So "1.5"
            // or "2.0" selects the 1.4A table, while "1.3" selects the older one.
            bool FirmWareAorBetter = (String.Compare(DataModels.SystemInfo_Data.Firmware_Version, "1.4A") >= 0);

            // The address is the table base plus slot * 2; P3 gives base + 6, for example. The
            // slot is not range-checked, and P9 gives base + 18, the last of the ten entries.
            int location = Com_Utility.HexToInt(FirmWareAorBetter ? _beam_hr_rec_FirmA : _beam_hr_rec) + ((int)position * 2);
            Com_Utility.SendRequest(_ID + Com_Utility.IntToHex(location) + formattedData, Com_Utility.MODE.MemoryWrite, 1);

            
        }

        /// <summary>
        /// Applies the same firmware rule as Set_Beam_Hrs, so reads and writes reach the same
        /// table. Update accepts replies from either table.
        /// </summary>
        public void Get_Beam_Hrs(MPos position)
        {
            bool FirmWareAorBetter = (String.Compare(DataModels.SystemInfo_Data.Firmware_Version, "1.4A") >= 0);
            
            int location = Com_Utility.HexToInt(FirmWareAorBetter ? _beam_hr_rec_FirmA: _beam_hr_rec) + ((int)position * 2);
            Com_Utility.SendRequest(_ID + Com_Utility.IntToHex(location), Com_Utility.MODE.MemoryRead, 1);

            
        }

        /// <summary>
        /// Reads one history entry at base + slot * 2, with no firmware check.
        /// </summary>
        public void Get_Beam_Hrs_Hist(MPos position)
        {
            
            int location = Com_Utility.HexToInt(_beam_hr_hist) + ((int)position * 2);
            Com_Utility.SendRequest(_ID + Com_Utility.IntToHex(location), Com_Utility.MODE.MemoryRead, 1);

        }

        /// <summary>
        /// Writes one history entry with the hours formatted in unit _10, at the same address rule
        /// as Get_Beam_Hrs_Hist.
        /// </summary>
        public void Set_Beam_Hrs_Hist(MPos position, string hrs)
        {
            string formattedData = Com_Utility.FormatData(hrs, Com_Utility.STD_UNITS._10, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
           
            int location = Com_Utility.HexToInt(_beam_hr_hist) + ((int)position * 2);
            Com_Utility.SendRequest(_ID + Com_Utility.IntToHex(location) + formattedData, Com_Utility.MODE.MemoryWrite, 1);

        }

        /// <summary>
        /// Queries speed and direction for the first four motors;
        /// update_helper_get_speed_direction_14 decodes the reply.
        /// </summary>
        public void Get_Steppers_Speedn_Dir1_4()
        {
            Com_Utility.SendRequest(stepper_control.Get_Speed_Direction1_4);
        }

        /// <summary>
        /// Queries the Y and power attenuator pair; the reply updates Y again after any reply for
        /// the first four motors.
        /// </summary>
        public void Get_Steppers_Speedn_Dir4_5()
        {
            Com_Utility.SendRequest(stepper_control.Get_Speed_Direction4_5);
        }

        /// <summary>
        /// Queries the general motor 1 and 2 pair. This Get command is built from the same command
        /// list entry as the Gen1/Gen2 set command.
        /// </summary>
        public void Get_Steppers_Speedn_Dir6_7()
        {
            Com_Utility.SendRequest(stepper_control.Get_Speed_Direction6_7);
        }

        /// <summary>
        /// Queries the general motor 2 and 3 pair; GenMtr2 is decoded from both this reply and the
        /// previous group's reply.
        /// </summary>
        public void Get_Stepppers_Speedn_Dir7_8()
        {
            Com_Utility.SendRequest(stepper_control.Get_Speed_Direction7_8);
        }

        /// <summary>
        /// Records the direction on the motor's model, then resends the speed-and-direction command
        /// for the pair that contains the motor, using the partner's stored values. Dir.None is
        /// ignored before anything changes.
        /// </summary>
        public void Set_Stepper_Direction(Motor motor, Dir dir)
        {
            if (dir == Dir.None)
                return;
            switch (motor)
            {
                case Motor.PM:
                    this.Phase_Match.Phase_Match_Motor.Direction = dir;
                    break;
                case Motor.Beam_Sep:
                    this.Beam_Sep.Beam_Sep_Motor.Direction = dir;
                    break;
                case Motor.X_Motor:
                    this.X_Motor.Direction = dir;
                    break;
                case Motor.Y_Motor:
                    this.Y_Motor.Direction = dir;
                    break;
                case Motor.Power_Attenuator:
                    this.Power_Atten.Direction = dir;
                    break;
                case Motor.Gen_Mtr1:
                    this.GenMtr1.Direction = dir;
                    break;
                case Motor.Gen_Mtr2:
                    this.GenMtr2.Direction = dir;
                    break;
                case Motor.Gen_Mtr3:
                    this.GenMtr3.Direction = dir;
                    break;
            } //end switch

            Dispatch_Set_Speed_Dir_Cmd(motor);
        } //end Set_Stepper_Direction

        /// <summary>
        /// Stores the divisor text without checking it. If the text does not parse as an int,
        /// Dispatch_Set_Speed_Dir_Cmd skips sending, but the text stays on the model.
        /// </summary>
        public void Set_Stepper_Speed_Divisor(Motor motor, string speed)
        {
            switch (motor)
            {
                case Motor.PM:
                    this.Phase_Match.Phase_Match_Motor.SpeedDiv = speed;
                    break;
                case Motor.Beam_Sep:
                    this.Beam_Sep.Beam_Sep_Motor.SpeedDiv = speed;
                    break;
                case Motor.X_Motor:
                    this.X_Motor.SpeedDiv = speed;
                    break;
                case Motor.Y_Motor:
                    this.Y_Motor.SpeedDiv = speed;
                    break;
                case Motor.Power_Attenuator:
                    this.Power_Atten.SpeedDiv = speed;
                    break;
                case Motor.Gen_Mtr1:
                    this.GenMtr1.SpeedDiv = speed;
                    break;
                case Motor.Gen_Mtr2:
                    this.GenMtr2.SpeedDiv = speed;
                    break;
                case Motor.Gen_Mtr3:
                    this.GenMtr3.SpeedDiv = speed;
                    break;
            } //end switch

            Dispatch_Set_Speed_Dir_Cmd(motor);
        } //end Set_Stepper_Speed_Divisor

        /// <summary>
        /// Builds the two-byte speed-and-direction payload for a motor's pair. Each byte is the int
        /// divisor plus the Dir value, so divisor 10 with CCW gives 138 and with CW stays 10. The
        /// pairs are PM with Beam_Sep, X with Y, Y with the power attenuator, Gen1 with Gen2, and
        /// Gen2 with Gen3, chosen by the motor passed in. Nothing is sent if either divisor fails
        /// to parse or either direction is None.
        /// </summary>
        private void Dispatch_Set_Speed_Dir_Cmd(Motor motor)
        {
            int speed = 0;
            int speed_2 = 0;
            string format_speed = "";
            string format_speed_2 = "";

            switch (motor)
            {
                case Motor.PM:
                case Motor.Beam_Sep:
                    try
                    {
                        // Both divisors must parse. int.Parse throws on text such as "" or "abc",
                        // and the catch then leaves the switch without sending.
                        speed = int.Parse(this.Phase_Match.Phase_Match_Motor.SpeedDiv);
                        speed_2 = int.Parse(this.Beam_Sep.Beam_Sep_Motor.SpeedDiv);
                    }
                    catch (Exception) { break; }

                    if ((this.Phase_Match.Phase_Match_Motor.Direction != Dir.None) && (this.Beam_Sep.Beam_Sep_Motor.Direction != Dir.None))
                    {
                        speed += (int)this.Phase_Match.Phase_Match_Motor.Direction;
                        speed_2 += (int)this.Beam_Sep.Beam_Sep_Motor.Direction;

                        format_speed = Com_Utility.FormatData("" + speed, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Byte);
                        format_speed_2 = Com_Utility.FormatData("" + speed_2, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Byte);

                        // Only the first two characters of each formatted byte are kept, giving a
                        // four-character payload with the first motor of the pair first.
                        stepper_control.Set_Speed_Direction_PM_Beam.Data = format_speed = format_speed.Substring(0, 2) + format_speed_2.Substring(0, 2);
                        Com_Utility.SendRequest(stepper_control.Set_Speed_Direction_PM_Beam);
                    } 
                    break;

                case Motor.X_Motor:
                case Motor.Y_Motor:
                    try
                    {
                        speed = int.Parse(this.X_Motor.SpeedDiv);
                        speed_2 = int.Parse(this.Y_Motor.SpeedDiv);
                    }
                    catch (Exception) { break; }

                    if ((this.X_Motor.Direction == Dir.None) || (this.Y_Motor.Direction == Dir.None))
                        return;

                    speed += (int)this.X_Motor.Direction;
                    speed_2 += (int)this.Y_Motor.Direction;

                    format_speed = Com_Utility.FormatData("" + speed, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Byte);
                    format_speed_2 = Com_Utility.FormatData("" + speed_2, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Byte);

                    stepper_control.Set_Speed_Direction_X_Y.Data = format_speed = format_speed.Substring(0, 2) + format_speed_2.Substring(0, 2);
                    Com_Utility.SendRequest(stepper_control.Set_Speed_Direction_X_Y);
                    break;

                // Changing the power attenuator resends the Y and PA pair, so Y's stored divisor
                // and direction go out again with it.
                case Motor.Power_Attenuator:
                    try
                    {
                        speed = int.Parse(this.Y_Motor.SpeedDiv);
                        speed_2 = int.Parse(this.Power_Atten.SpeedDiv);
                    }
                    catch (Exception) { break; }

                    if ((this.Y_Motor.Direction == Dir.None) || (this.Power_Atten.Direction == Dir.None))
                        return;

                    speed += (int)this.Y_Motor.Direction;
                    speed_2 += (int)this.Power_Atten.Direction;

                    format_speed = Com_Utility.FormatData("" + speed, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Byte);
                    format_speed_2 = Com_Utility.FormatData("" + speed_2, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Byte);

                    stepper_control.Set_Speed_Direction_Y_PA.Data = format_speed.Substring(0, 2) + format_speed_2.Substring(0, 2);
                    Com_Utility.SendRequest(stepper_control.Set_Speed_Direction_Y_PA);
                    break;

                // Gen1 and Gen2 share one command, so changing either one resends both.
                case Motor.Gen_Mtr1:
                case Motor.Gen_Mtr2:
                    try
                    {
                        speed = int.Parse(this.GenMtr1.SpeedDiv);
                        speed_2 = int.Parse(this.GenMtr2.SpeedDiv);
                    }
                    catch (Exception) { break; }

                    if ((this.GenMtr1.Direction == Dir.None) || (this.GenMtr2.Direction == Dir.None))
                        return;

                    speed += (int)this.GenMtr1.Direction;
                    speed_2 += (int)this.GenMtr2.Direction;

                    format_speed = Com_Utility.FormatData("" + speed, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Byte);
                    format_speed_2 = Com_Utility.FormatData("" + speed_2, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Byte);

                    stepper_control.Set_Speed_Direction_Gen1_Gen2.Data = format_speed = format_speed.Substring(0, 2) + format_speed_2.Substring(0, 2);
                    Com_Utility.SendRequest(stepper_control.Set_Speed_Direction_Gen1_Gen2);
                    break;

                // Gen3 is resent together with Gen2, which also belongs to the Gen1 pair.
                case Motor.Gen_Mtr3:
                    try
                    {
                        speed = int.Parse(this.GenMtr2.SpeedDiv);
                        speed_2 = int.Parse(this.GenMtr3.SpeedDiv);
                    }
                    catch (Exception) { break; }

                    if ((this.GenMtr2.Direction == Dir.None) || (this.GenMtr3.Direction == Dir.None))
                        return;

                    speed += (int)this.GenMtr2.Direction;
                    speed_2 += (int)this.GenMtr3.Direction;

                    format_speed = Com_Utility.FormatData("" + speed, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Byte);
                    format_speed_2 = Com_Utility.FormatData("" + speed_2, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Byte);

                    stepper_control.Set_Speed_Direction_Gen2_Gen3.Data = format_speed = format_speed.Substring(0, 2) + format_speed_2.Substring(0, 2);
                    Com_Utility.SendRequest(stepper_control.Set_Speed_Direction_Gen2_Gen3);
                    break;
            } //end switch
        }

        /// <summary>
        /// Parses the limit as a decimal int, which throws on non-numeric text, then sends it as a
        /// word with the high or low limit command.
        /// </summary>
        public void Set_Phase_Match_Limit(string limit, bool high)
        {
            int val = int.Parse(limit);
            // Values outside 0 to 65535 are ignored without sending, so the word never overflows;
            // 70000, for example, returns here.
            if (val > ushort.MaxValue || val < ushort.MinValue)
                return;

            string format_limit = Com_Utility.FormatData(limit, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);

            if (high)
            {
                stepper_control.Set_PM_High_Limit.Data = format_limit;
                Com_Utility.SendRequest(stepper_control.Set_PM_High_Limit);
            }
            else
            {
                stepper_control.Set_PM_Low_Limit.Data = format_limit;
                Com_Utility.SendRequest(stepper_control.Set_PM_Low_Limit);
            }
        } //end Set_Phase_Match_Limit

        /// <summary>
        /// Update stores the reply as text in Phase_Match.High_Limit or Low_Limit.
        /// </summary>
        public void Get_Phase_Match_Limit(bool high)
        {
            if (high)
                Com_Utility.SendRequest(stepper_control.Get_PM_High_Limit);
            else
                Com_Utility.SendRequest(stepper_control.Get_PM_Low_Limit);
        } //end Get_Phase_Match_Limit

        /// <summary>
        /// Stores the enable flag on the motor's model, then resends the mapping command for the
        /// motor's pair, which carries each motor's MappingData.
        /// </summary>
        public void Stepper_Motor_Enable_Disable(Motor motor, Com_Utility.STATE state)
        {
            bool isEnabled = false;
            switch (state)
            {
                case Com_Utility.STATE.ON:
                    isEnabled = false;
                    break;
                case Com_Utility.STATE.OFF:
                    isEnabled = true;
                    break;
            }

            switch (motor)
            {
                case Motor.PM:
                    this.Phase_Match.Phase_Match_Motor.Enabled = isEnabled;
                    break;
                case Motor.Beam_Sep:
                    this.Beam_Sep.Beam_Sep_Motor.Enabled = isEnabled;
                    break;
                case Motor.X_Motor:
                    this.X_Motor.Enabled= isEnabled;
                    break;
                case Motor.Y_Motor:
                    this.Y_Motor.Enabled = isEnabled;
                    break;
                case Motor.Power_Attenuator:
                    this.Power_Atten.Enabled = isEnabled;
                    break;
                case Motor.Gen_Mtr1:
                    this.GenMtr1.Enabled = isEnabled;
                    break;
                case Motor.Gen_Mtr2:
                    this.GenMtr2.Enabled = isEnabled;
                    break;
                case Motor.Gen_Mtr3:
                    this.GenMtr3.Enabled = isEnabled;
                    break;
            } //end switch

            Dispatch_Mapping_Cmd(motor);
        } //end  Stepper_Motor_Enable_Disable

        /// <summary>
        /// ON sets Encoder_Enabled and OFF clears it; the pair's mapping command then goes out with
        /// the updated MappingData.
        /// </summary>
        public void Stepper_Motor_Encoder_Enable_Disable(Motor motor, Com_Utility.STATE state)
        {
            bool isEnabled = false;
            switch (state)
            {
                case Com_Utility.STATE.ON:
                    isEnabled = true;
                    break;
                case Com_Utility.STATE.OFF:
                    isEnabled = false;
                    break;
            }

            switch (motor)
            {
                case Motor.PM:
                    this.Phase_Match.Phase_Match_Motor.Encoder_Enabled = isEnabled;
                    break;
                case Motor.Beam_Sep:
                    this.Beam_Sep.Beam_Sep_Motor.Encoder_Enabled = isEnabled;
                    break;
                case Motor.X_Motor:
                    this.X_Motor.Encoder_Enabled = isEnabled;
                    break;
                case Motor.Y_Motor:
                    this.Y_Motor.Encoder_Enabled = isEnabled;
                    break;
                case Motor.Power_Attenuator:
                    this.Power_Atten.Encoder_Enabled = isEnabled;
                    break;
                case Motor.Gen_Mtr1:
                    this.GenMtr1.Encoder_Enabled = isEnabled;
                    break;
                case Motor.Gen_Mtr2:
                    this.GenMtr2.Encoder_Enabled = isEnabled;
                    break;
                case Motor.Gen_Mtr3:
                    this.GenMtr3.Encoder_Enabled = isEnabled;
                    break;
            } //end switch

            Dispatch_Mapping_Cmd(motor);
        } //end Stepper_Motor_Encoder_Enable_Disable

        /// <summary>
        /// ON sets Home_Enabled and OFF clears it. As with the other mapping setters, the partner
        /// motor's stored mapping is sent again too.
        /// </summary>
        public void Stepper_Motor_Home_Enable_Disable(Motor motor, Com_Utility.STATE state)
        {
            bool isEnabled = false;
            switch (state)
            {
                case Com_Utility.STATE.ON:
                    isEnabled = true;
                    break;
                case Com_Utility.STATE.OFF:
                    isEnabled = false;
                    break;
            }

            switch (motor)
            {
                case Motor.PM:
                    this.Phase_Match.Phase_Match_Motor.Home_Enabled = isEnabled;
                    break;
                case Motor.Beam_Sep:
                    this.Beam_Sep.Beam_Sep_Motor.Home_Enabled = isEnabled;
                    break;
                case Motor.X_Motor:
                    this.X_Motor.Home_Enabled = isEnabled;
                    break;
                case Motor.Y_Motor:
                    this.Y_Motor.Home_Enabled = isEnabled;
                    break;
                case Motor.Power_Attenuator:
                    this.Power_Atten.Home_Enabled = isEnabled;
                    break;
                case Motor.Gen_Mtr1:
                    this.GenMtr1.Home_Enabled = isEnabled;
                    break;
                case Motor.Gen_Mtr2:
                    this.GenMtr2.Home_Enabled = isEnabled;
                    break;
                case Motor.Gen_Mtr3:
                    this.GenMtr3.Home_Enabled = isEnabled;
                    break;
            } //end switch

            Dispatch_Mapping_Cmd(motor);
        } //end Stepper_Motor_Home_Enable_Disable

        /// <summary>
        /// None is ignored. Otherwise the channel becomes a boolean, true for Ch1_J6, which is
        /// stored on the model and sent with the pair's mapping.
        /// </summary>
        public void Set_Stepper_Motor_Channel(Motor motor, _Channel channel)
        {
            if (channel == _Channel.None)
                return;


            bool Ch1_J6 = false;

            switch (channel)
            {
                case _Channel.Ch1_J6:
                    Ch1_J6 = true;
                    break;
                case _Channel.Ch0_J7:
                    Ch1_J6 = false;
                    break;
            }

            switch (motor)
            {
                case Motor.PM:
                    this.Phase_Match.Phase_Match_Motor.Channel = Ch1_J6;
                    break;
                case Motor.Beam_Sep:
                    this.Beam_Sep.Beam_Sep_Motor.Channel = Ch1_J6;
                    break;
                case Motor.X_Motor:
                    this.X_Motor.Channel = Ch1_J6;
                    break;
                case Motor.Y_Motor:
                    this.Y_Motor.Channel = Ch1_J6;
                    break;
                case Motor.Power_Attenuator:
                    this.Power_Atten.Channel = Ch1_J6;
                    break;
                case Motor.Gen_Mtr1:
                    this.GenMtr1.Channel = Ch1_J6;
                    break;
                case Motor.Gen_Mtr2:
                    this.GenMtr2.Channel = Ch1_J6;
                    break;
                case Motor.Gen_Mtr3:
                    this.GenMtr3.Channel = Ch1_J6;
                    break;
            } //end switch

            Dispatch_Mapping_Cmd(motor);
        } //end Set_Stepper_Motor_Channel

        /// <summary>
        /// Stores the board number as an int and resends the pair's mapping; None is stored as -1.
        /// </summary>
        public void Set_Stepper_Motor_BoardID(Motor motor, _Board_ID id)
        {
            switch (motor)
            {
                case Motor.PM:
                    this.Phase_Match.Phase_Match_Motor.BoardID = (int)id;
                    break;
                case Motor.Beam_Sep:
                    this.Beam_Sep.Beam_Sep_Motor.BoardID = (int)id;
                    break;
                case Motor.X_Motor:
                    this.X_Motor.BoardID = (int)id;
                    break;
                case Motor.Y_Motor:
                    this.Y_Motor.BoardID = (int)id;
                    break;
                case Motor.Power_Attenuator:
                    this.Power_Atten.BoardID = (int)id;
                    break;
                case Motor.Gen_Mtr1:
                    this.GenMtr1.BoardID = (int)id;
                    break;
                case Motor.Gen_Mtr2:
                    this.GenMtr2.BoardID = (int)id;
                    break;
                case Motor.Gen_Mtr3:
                    this.GenMtr3.BoardID = (int)id;
                    break;
            } //end switch

            Dispatch_Mapping_Cmd(motor);
        } //end Set_Stepper_Motor_BoardID

        /// <summary>
        /// update_helper_get_mapping_14 decodes the reply into the Mapping flags of four motors.
        /// </summary>
        public void Get_Mapping_1_4()
        {
            Com_Utility.SendRequest(stepper_control.Get_Mapping1_4);
        }

        /// <summary>
        /// The reply fills Mapping for Y and the power attenuator.
        /// </summary>
        public void Get_Mapping_4_5()
        {
            Com_Utility.SendRequest(stepper_control.Get_Mapping4_5);
        }

        /// <summary>
        /// The reply fills Mapping for general motors 1 and 2.
        /// </summary>
        public void Get_Mapping_6_7()
        {
            Com_Utility.SendRequest(stepper_control.Get_Mapping6_7);
        }

        /// <summary>
        /// The reply fills Mapping for general motors 2 and 3.
        /// </summary>
        public void Get_Mapping_7_8()
        {
            Com_Utility.SendRequest(stepper_control.Get_Mapping7_8);
        }

        /// <summary>
        /// Sends the microstep-and-current command for one motor: the stored microstep as one
        /// decimal digit, followed by the last three hex digits of the current value. Enum
        /// ToString("x") gives eight digits, so Substring(5) keeps three; _1_2Amp, 2047, becomes
        /// 000007ff and then 7ff, and with Quarter the payload is 27ff. Nothing is sent while the
        /// motor's microstep is still None, because both fields travel together.
        /// </summary>
        public void Set_Current(Motor motor, _Current current)
        {
            switch (motor)
            {
                case Motor.PM:
                    if (this.Phase_Match.Phase_Match_Motor.MICRO_Step == MicroStep.None)
                        return;
                    stepper_control.Set_Micro_Step_Current_PM.Data = "" + (int)(this.Phase_Match.Phase_Match_Motor.MICRO_Step)
                        + current.ToString("x").Substring(5);
                    Com_Utility.SendRequest(stepper_control.Set_Micro_Step_Current_PM);
                    break;
                case Motor.Beam_Sep:
                    if (this.Beam_Sep.Beam_Sep_Motor.MICRO_Step == MicroStep.None)
                        return;
                    stepper_control.Set_Micro_Step_Current_Beam.Data = "" + (int)(this.Beam_Sep.Beam_Sep_Motor.MICRO_Step)
                        + current.ToString("x").Substring(5);
                    Com_Utility.SendRequest(stepper_control.Set_Micro_Step_Current_Beam);
                    break;
                case Motor.X_Motor:
                    if (this.X_Motor.MICRO_Step == MicroStep.None)
                        return;
                    stepper_control.Set_Micro_Step_Current_X_Motor.Data = "" + (int)(this.X_Motor.MICRO_Step)
                        + current.ToString("x").Substring(5);
                    Com_Utility.SendRequest(stepper_control.Set_Micro_Step_Current_X_Motor);
                    break;
                case Motor.Y_Motor:
                    if (this.Y_Motor.MICRO_Step == MicroStep.None)
                        return;
                    stepper_control.Set_Micro_Step_Current_Y_Motor.Data = "" + (int)(this.Y_Motor.MICRO_Step)
                        + current.ToString("x").Substring(5);
                    Com_Utility.SendRequest(stepper_control.Set_Micro_Step_Current_Y_Motor);
                    break;
                case Motor.Power_Attenuator:
                    if (this.Power_Atten.MICRO_Step == MicroStep.None)
                        return;
                    stepper_control.Set_Micro_Step_Current_PA.Data = "" + (int)(this.Power_Atten.MICRO_Step)
                        + current.ToString("x").Substring(5);
                    Com_Utility.SendRequest(stepper_control.Set_Micro_Step_Current_PA);
                    break;
                case Motor.Gen_Mtr1:
                    if (this.GenMtr1.MICRO_Step == MicroStep.None)
                        return;
                    stepper_control.Set_Micro_Step_Current_Gen1.Data = "" + (int)(this.GenMtr1.MICRO_Step)
                        + current.ToString("x").Substring(5);
                    Com_Utility.SendRequest(stepper_control.Set_Micro_Step_Current_Gen1);
                    break;
                case Motor.Gen_Mtr2:
                    if (this.GenMtr2.MICRO_Step == MicroStep.None)
                        return;
                    stepper_control.Set_Micro_Step_Current_Gen2.Data = "" + (int)(this.GenMtr2.MICRO_Step)
                        + current.ToString("x").Substring(5);
                    Com_Utility.SendRequest(stepper_control.Set_Micro_Step_Current_Gen2);
                    break;
                case Motor.Gen_Mtr3:
                    if (this.GenMtr3.MICRO_Step == MicroStep.None)
                        return;
                    stepper_control.Set_Micro_Step_Current_Gen3.Data = "" + (int)(this.GenMtr3.MICRO_Step)
                        + current.ToString("x").Substring(5);
                    Com_Utility.SendRequest(stepper_control.Set_Micro_Step_Current_Gen3);
                    break;
            }
        } //end Set_Current

        /// <summary>
        /// Counterpart of Set_Current: it sends the new microstep digit with the motor's stored
        /// current, so Eighth with _1Amp gives 3fff. A current must have been read first. The beam
        /// motor is tested through Current_Index equal to -1, the others through Current equal to
        /// None.
        /// </summary>
        public void Set_Microstep(Motor motor, MicroStep step)
        {
            switch (motor)
            {
                case Motor.PM:
                    if(this.Phase_Match.Phase_Match_Motor.Current == _Current.None)
                        return;
                    stepper_control.Set_Micro_Step_Current_PM.Data = "" + (int)step 
                        + this.Phase_Match.Phase_Match_Motor.Current.ToString("x").Substring(5);
                    Com_Utility.SendRequest(stepper_control.Set_Micro_Step_Current_PM);
                    break;
                case Motor.Beam_Sep:
                    if (this.Beam_Sep.Beam_Sep_Motor.Current_Index == -1)
                        return;
                    stepper_control.Set_Micro_Step_Current_Beam.Data = "" + (int)step 
                        + this.Beam_Sep.Beam_Sep_Motor.Current.ToString("x").Substring(5);
                    Com_Utility.SendRequest(stepper_control.Set_Micro_Step_Current_Beam);
                    break;
                case Motor.X_Motor:
                    if (this.X_Motor.Current == _Current.None)
                        return;
                    stepper_control.Set_Micro_Step_Current_X_Motor.Data = "" + (int)step 
                        + this.X_Motor.Current.ToString("x").Substring(5);
                    Com_Utility.SendRequest(stepper_control.Set_Micro_Step_Current_X_Motor);
                    break;
                case Motor.Y_Motor:
                    if (this.Y_Motor.Current == _Current.None)
                        return;
                    stepper_control.Set_Micro_Step_Current_Y_Motor.Data = "" + (int)step 
                        + this.Y_Motor.Current.ToString("x").Substring(5);
                    Com_Utility.SendRequest(stepper_control.Set_Micro_Step_Current_Y_Motor);
                    break;
                case Motor.Power_Attenuator:
                    if (this.Power_Atten.Current == _Current.None)
                        return;
                    stepper_control.Set_Micro_Step_Current_PA.Data = "" + (int)step 
                        + this.Power_Atten.Current.ToString("x").Substring(5);
                    Com_Utility.SendRequest(stepper_control.Set_Micro_Step_Current_PA);
                    break;
                case Motor.Gen_Mtr1:
                    if (this.GenMtr1.Current == _Current.None)
                        return;
                    stepper_control.Set_Micro_Step_Current_Gen1.Data = "" + (int)step 
                        + this.GenMtr1.Current.ToString("x").Substring(5);
                    Com_Utility.SendRequest(stepper_control.Set_Micro_Step_Current_Gen1);
                    break;
                case Motor.Gen_Mtr2:
                    if (this.GenMtr2.Current == _Current.None)
                        return;
                    stepper_control.Set_Micro_Step_Current_Gen2.Data = "" + (int)step 
                        + this.GenMtr2.Current.ToString("x").Substring(5);
                    Com_Utility.SendRequest(stepper_control.Set_Micro_Step_Current_Gen2);
                    break;
                case Motor.Gen_Mtr3:
                    if (this.GenMtr3.Current == _Current.None)
                        return;
                    stepper_control.Set_Micro_Step_Current_Gen3.Data = "" + (int)step 
                        + this.GenMtr3.Current.ToString("x").Substring(5);
                    Com_Utility.SendRequest(stepper_control.Set_Micro_Step_Current_Gen3);
                    break;
            }
        } //end Set_Microstep

        /// <summary>
        /// Each motor has its own query; Update stores MICRO_Step and Current from the reply.
        /// </summary>
        public void Get_Microstep_Cur(Motor motor)
        {
            switch (motor)
            {
                case Motor.PM:
                    Com_Utility.SendRequest(stepper_control.Get_Micro_Step_Current_PM);
                    break;
                case Motor.Beam_Sep:
                    Com_Utility.SendRequest(stepper_control.Get_Micro_Step_Current_Beam);
                    break;
                case Motor.X_Motor:
                    Com_Utility.SendRequest(stepper_control.Get_Micro_Step_Current_X_Motor);
                    break;
                case Motor.Y_Motor:
                    Com_Utility.SendRequest(stepper_control.Get_Micro_Step_Current_Y_Motor);
                    break;
                case Motor.Power_Attenuator:
                    Com_Utility.SendRequest(stepper_control.Get_Micro_Step_Current_PA);
                    break;
                case Motor.Gen_Mtr1:
                    Com_Utility.SendRequest(stepper_control.Get_Micro_Step_Current_Gen1);
                    break;
                case Motor.Gen_Mtr2:
                    Com_Utility.SendRequest(stepper_control.Get_Micro_Step_Current_Gen2);
                    break;
                case Motor.Gen_Mtr3:
                    Com_Utility.SendRequest(stepper_control.Get_Micro_Step_Current_Gen3);
                    break;
            }
        } //end Get_Microstep_Cur

        /// <summary>
        /// Writes one home range slot by raw memory write at base + motor * 2, with the value
        /// formatted as a word; X_Motor, for example, gives 0x0744.
        /// </summary>
        public void Set_Home_Range(string data, Motor motor)
        {
            int addy = Com_Utility.HexToInt(_home_range) + (int)motor * 2;
            string formattedData = Com_Utility.FormatData(data, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
            Com_Utility.SendRequest(_ID + Com_Utility.IntToHex(addy) + formattedData, Com_Utility.MODE.MemoryWrite, 1);
        }

        /// <summary>
        /// Update decodes the reply address back to the motor and stores HomeRange on that motor's
        /// model.
        /// </summary>
        public void Get_Home_Range(Motor motor)
        {

            int addy = Com_Utility.HexToInt(_home_range) + (int)motor * 2;
            Com_Utility.SendRequest(_ID + Com_Utility.IntToHex(addy), Com_Utility.MODE.MemoryRead, 1);
        }


        /// <summary>
        /// Same slot rule as Set_Home_Range, applied to the home position table.
        /// </summary>
        public void Set_Home_Pos(string data, Motor motor)
        {

            int addy = Com_Utility.HexToInt(_home_pos) + (int)motor * 2;
            string formattedData = Com_Utility.FormatData(data, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
            Com_Utility.SendRequest(_ID + Com_Utility.IntToHex(addy) + formattedData, Com_Utility.MODE.MemoryWrite, 1);

        }

        /// <summary>
        /// The reply is stored as HomePos on the motor found from the address.
        /// </summary>
        public void Get_Home_Pos(Motor motor)
        {
            int addy = Com_Utility.HexToInt(_home_pos) + (int)motor * 2;
            Com_Utility.SendRequest(_ID + Com_Utility.IntToHex(addy), Com_Utility.MODE.MemoryRead, 1);
        }

        /// <summary>
        /// Updates ShutterLock_Enabled from the state, then writes the whole interlock word,
        /// encoded from General_Data.ShutterData, to the interlock address.
        /// </summary>
        public void Shutter_Interlock(Com_Utility.STATE state)
        {
            //all status commands need the following.
            switch (state)
            {
                case Com_Utility.STATE.OFF:
                    this.General_Data.ShutterLock_Enabled = true;
                    break;
                case Com_Utility.STATE.ON:
                    this.General_Data.ShutterLock_Enabled = false;
                    break;
            }
            string data = Com_Utility.BoolToHex(this.General_Data.ShutterData, Com_Utility.DATA_SIZE.Word);
            Com_Utility.SendRequest(_ID + _shutter_interlock + data, Com_Utility.MODE.MemoryWrite, 1);

        }

        /// <summary>
        /// Update stores the reply as flags in General_Data.ShutterData.
        /// </summary>
        public void Get_ShutterInterlock()
        {
            Com_Utility.SendRequest(_ID + _shutter_interlock, Com_Utility.MODE.MemoryRead, 1);

        }

        /// <summary>
        /// Sets the lock flag for one of the first five motors, then writes the whole interlock
        /// word. The general motors change no flag, but the word is still written.
        /// </summary>
        public void Shutter_Interlock(Com_Utility.STATE state, Motor mtr)
        {
            //all status commands need the following.
            bool set = false;
            switch (state)
            {
                case Com_Utility.STATE.OFF:
                    set = false;
                    break;
                case Com_Utility.STATE.ON:
                    set = true;
                    break;
            }

            switch (mtr)
            {
                case Motor.PM:
                    this.General_Data.PMShutterLock = set;
                    break;
                case Motor.Beam_Sep:
                    this.General_Data.BeamShutterLock = set;
                    break;
                case Motor.X_Motor:
                    this.General_Data.XShutterLock = set;
                    break;
                case Motor.Y_Motor:
                    this.General_Data.YShutterLock = set;
                    break;
                case Motor.Power_Attenuator:
                    this.General_Data.PAShutterLock = set;
                    break;
                case Motor.Gen_Mtr1:
                    break;
                case Motor.Gen_Mtr2:
                    break;
                case Motor.Gen_Mtr3:
                    break;
            } //end switch
            string data = Com_Utility.BoolToHex(this.General_Data.ShutterData, Com_Utility.DATA_SIZE.Word);
            Com_Utility.SendRequest(_ID + _shutter_interlock + data, Com_Utility.MODE.MemoryWrite, 1);

        }
        #endregion

        #region Private Helper Methods

        /// <summary>
        /// Sends the mapping command for the pair a motor belongs to, concatenating each motor's
        /// MappingData in pair order. The pairs follow the speed-and-direction grouping: Y goes
        /// with X when X or Y changes, and with the power attenuator when the attenuator changes;
        /// Gen2 goes with Gen1, or with Gen3 when Gen3 changes.
        /// </summary>
        private void Dispatch_Mapping_Cmd(Motor motor)
        {
            //already constructed values are the bytes no mapped
            //send the command for motors connected 2 by 2
            switch (motor)
            {
                case Motor.PM:
                case Motor.Beam_Sep:
                    stepper_control.Set_MappingPM_Beam.Data = Phase_Match.Phase_Match_Motor.MappingData + Beam_Sep.Beam_Sep_Motor.MappingData;
                    Com_Utility.SendRequest(stepper_control.Set_MappingPM_Beam);
                    break;

                case Motor.X_Motor:
                case Motor.Y_Motor:
                    stepper_control.Set_MappingX_Y.Data = X_Motor.MappingData + Y_Motor.MappingData;
                    Com_Utility.SendRequest(stepper_control.Set_MappingX_Y);
                    break;

                case Motor.Power_Attenuator:
                    stepper_control.Set_MappingY_PA.Data = Y_Motor.MappingData + Power_Atten.MappingData;
                    Com_Utility.SendRequest(stepper_control.Set_MappingY_PA);
                    break;

                case Motor.Gen_Mtr1:
                case Motor.Gen_Mtr2:
                    stepper_control.Set_MappingGen1_2.Data = GenMtr1.MappingData + GenMtr2.MappingData;
                    Com_Utility.SendRequest(stepper_control.Set_MappingGen1_2);
                    break;

                case Motor.Gen_Mtr3:
                    stepper_control.Set_MappingGen2_3.Data = GenMtr2.MappingData + GenMtr3.MappingData;
                    Com_Utility.SendRequest(stepper_control.Set_MappingGen2_3);
                    break;

            }
        } //Dispatch_Mapping_Cmd

        /// <summary>
        /// Maps a list index from 0 to 7 to a current, largest first: 0 is _1Amp and 7 is _25mA.
        /// Any other index throws ArgumentException. This is the inverse of the index returned by
        /// Current_To_String.
        /// </summary>
        public _Current String_To_Current(int current)
        {
            _Current toRet;
            switch (current)
            {
                case 0:
                    toRet = _Current._1Amp;
                    break;
                case 1:
                    toRet = _Current._4_5Amp;
                    break;
                case 2:
                    toRet = _Current._3_4Amp;
                    break;
                case 3:
                    toRet = _Current._1_2Amp;
                    break;
                case 4:
                    toRet = _Current._3_10Amp;
                    break;
                case 5:
                    toRet = _Current._250mA;
                    break;
                case 6:
                    toRet = _Current._50mA;
                    break;
                case 7:
                    toRet = _Current._25mA;
                    break;
                default:
                    throw new ArgumentException("invalid micro step argument: " + current);
            }
            return toRet;
        } //end String_To_Current

        /// <summary>
        /// Returns display text and the same 0-7 index. None and any unlisted value give index -1,
        /// with the text Not Read or Invalid respectively.
        /// </summary>
        public string Current_To_String(_Current current, out int index)
        {
            string toRet;
            switch (current)
            {
                case _Current.None:
                    toRet = "Not Read";
                    index = -1;
                    break;
                case _Current._25mA:
                    toRet = "25 mA";
                    index = 7;
                    break;
                case _Current._50mA:
                    toRet = "50 mA";
                    index = 6;
                    break;
                case _Current._250mA:
                    toRet = "250 mA";
                    index = 5;
                    break;
                case _Current._3_10Amp:
                    toRet = "3/10 Amp";
                    index = 4;
                    break;
                case _Current._1_2Amp:
                    toRet = "1/2 Amp";
                    index = 3;
                    break;
                case _Current._3_4Amp:
                    toRet = "3/4 Amp";
                    index = 2;
                    break;
                case _Current._4_5Amp:
                    toRet = "4/5 Amp";
                    index = 1;
                    break;
                case _Current._1Amp:
                    toRet = "1 Amp";
                    index = 0;
                    break;
                default:
                    toRet = "Invalid";
                    index = -1;
                    break;
            }
            return toRet;
        } //end Current_To_String

        /// <summary>
        /// Maps 0 to 3 to Full, Half, Quarter and Eighth, which equal the enum values, and throws
        /// for anything else.
        /// </summary>
        public MicroStep String_To_Step(int step_index)
        {
            MicroStep toRet = MicroStep.None;
            switch (step_index)
            {
                case 0:
                    toRet = MicroStep.Full;
                    break;
                case 1:
                    toRet = MicroStep.Half;
                    break;
                case 2:
                    toRet = MicroStep.Quarter;
                    break;
                case 3:
                    toRet = MicroStep.Eighth;
                    break;
                default:
                    throw new ArgumentException("invalid micro step argument: ");
            }
            return toRet;
        } //end String_To_Step

        /// <summary>
        /// Inverse of String_To_Step. None and unlisted values give index -1, so callers can tell
        /// unread from valid steps.
        /// </summary>
        public string Step_To_String(MicroStep step, out int index)
        {
            string toRet;
            switch (step)
            {
                case MicroStep.None:
                    toRet = "Not Read";
                    index = -1;
                    break;
                case MicroStep.Eighth:
                    toRet = "eighth step";
                    index = 3;
                    break;
                case MicroStep.Quarter:
                    toRet = "quarter step";
                    index = 2;
                    break;
                case MicroStep.Half:
                    toRet = "half step";
                    index = 1;
                    break;
                case MicroStep.Full:
                    toRet = "full step";
                    index = 0;
                    break;
                default:
                    toRet = "Invalid value";
                    index = -1;
                    break;
            }
            return toRet;
        } //end Step_To_String

        #endregion

        /// <summary>
        /// Starts a segmented move for PM, Beam_Sep, X or Y; other motors are ignored. The sign of
        /// stepsToMove sets the direction in the tick handler: negative moves CCW, positive moves
        /// CW, and 0 stops at the first decision. MinIndex and MaxIndex bound each segment, and
        /// travel past them is handled by index resets. A call while the timer is running replaces
        /// the remaining steps and limits, while any queued reset and the idle count carry over.
        /// </summary>
        public void MoveMotorInfiniteSteps(Motor motor, int MaxIndex, int MinIndex, int stepsToMove)
        {
            switch (motor)
            {
                case Motor.PM:
                    this.Phase_Match.Phase_Match_Motor.MaxMoveIndex = MaxIndex;
                    this.Phase_Match.Phase_Match_Motor.MinMoveIndex = MinIndex;
                    this.Phase_Match.Phase_Match_Motor.StepLeftToMove = stepsToMove;
                    Phase_Match.Phase_Match_Motor.MovementTimerOn = true;

                    pmmovetimer.Start();

                    break;

                case Motor.Beam_Sep:
                    this.Beam_Sep.Beam_Sep_Motor.MinMoveIndex = MinIndex;
                    this.Beam_Sep.Beam_Sep_Motor.MaxMoveIndex = MaxIndex;
                    this.Beam_Sep.Beam_Sep_Motor.StepLeftToMove = stepsToMove;
                    Beam_Sep.Beam_Sep_Motor.MovementTimerOn = true;
                    beammovetimer.Start();

                    break;
                case Motor.X_Motor:
                    this.X_Motor.MinMoveIndex = MinIndex;
                    this.X_Motor.MaxMoveIndex = MaxIndex;
                    this.X_Motor.StepLeftToMove = stepsToMove;
                    X_Motor.MovementTimerOn = true;
                    xmovetimer.Start();
                    break;
                
                case Motor.Y_Motor:
                    this.Y_Motor.MinMoveIndex = MinIndex;
                    this.Y_Motor.MaxMoveIndex = MaxIndex;
                    this.Y_Motor.StepLeftToMove = stepsToMove;
                    Y_Motor.MovementTimerOn = true;
                    ymovetimer.Start();
                    break;

            }


        }

        /// <summary>
        /// Matches the three uppercase hex digits of a reply's current field. Each key is an enum
        /// value written in three digits; 7FF, for example, is 2047, _1_2Amp. The match is exact,
        /// so lowercase or unknown text yields None.
        /// </summary>
        private _Current string_to_current(string current)
        {
            _Current toRet = _Current.None;
            switch (current)
            {
                case "FFF":
                    toRet = _Current._1Amp;
                    break;
                case "CCC":
                    toRet = _Current._4_5Amp;
                    break;
                case "BFF":
                    toRet = _Current._3_4Amp;
                    break;
                case "7FF":
                    toRet = _Current._1_2Amp;
                    break;
                case "4CC":
                    toRet = _Current._3_10Amp;
                    break;
                case "3FF":
                    toRet = _Current._250mA;
                    break;
                case "0CC":
                    toRet = _Current._50mA;
                    break;
                case "066":
                    toRet = _Current._25mA;
                    break;
            }
            return toRet;
        } //end string_to_current

        #region Update Helpers

        /// <summary>
        /// The motor byte is at characters 8-9 and the index word at 12-15, decoded with unit _1. A
        /// motor byte outside 0-7 matches no case and changes nothing.
        /// </summary>
        private void update_helper_inquire_stepper_index(string cmd_data)
        {
            Motor mtr = (Motor)Com_Utility.HexToInt(cmd_data.Substring(8, 2));
            string pos =
                Com_Utility.FormatData(cmd_data.Substring(12, 4), Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
            switch (mtr)
            {
                case Motor.PM:
                    this.Phase_Match.Phase_Match_Motor.MotorIndex = pos;
                    break;
                case Motor.Beam_Sep:
                    this.Beam_Sep.Beam_Sep_Motor.MotorIndex = pos;
                    break;
                case Motor.X_Motor:
                    this.X_Motor.MotorIndex = pos;
                    break;
                case Motor.Y_Motor:
                    this.Y_Motor.MotorIndex = pos;
                    break;
                case Motor.Power_Attenuator:
                    this.Power_Atten.MotorIndex = pos;
                    break;
                case Motor.Gen_Mtr1:
                    this.GenMtr1.MotorIndex = pos;
                    break;
                case Motor.Gen_Mtr2:
                    this.GenMtr2.MotorIndex = pos;
                    break;
                case Motor.Gen_Mtr3:
                    this.GenMtr3.MotorIndex = pos;
                    break;
            } //end switch
        }

        /// <summary>
        /// Element i of the flag array is stored for the motor whose Motor value is i. The timer
        /// handlers wait on these Movement flags.
        /// </summary>
        private void update_helper_inquire_movement(string cmd_data)
        {
            bool[] mvmnt = Com_Utility.HexToBoolArray(cmd_data.Substring(8, 2), Com_Utility.DATA_SIZE.Byte);
            this.Phase_Match.Phase_Match_Motor.Movement = mvmnt[0];
            this.Beam_Sep.Beam_Sep_Motor.Movement = mvmnt[1];
            this.X_Motor.Movement = mvmnt[2];
            this.Y_Motor.Movement = mvmnt[3];
            this.Power_Atten.Movement = mvmnt[4];
            this.GenMtr1.Movement = mvmnt[5];
            this.GenMtr2.Movement = mvmnt[6];
            this.GenMtr3.Movement = mvmnt[7];
        }

        /// <summary>
        /// The slot byte is at 8-9 and the value word at 12-15; the value is stored as decimal text
        /// from HexToInt rather than through FormatData.
        /// </summary>
        private void update_helper_get_crystal_tbl_x(string cmd_data)
        {
            int pos = Com_Utility.HexToInt(cmd_data.Substring(8, 2));
            string val = "" +
                Com_Utility.HexToInt(cmd_data.Substring(12, 4));
            Crystal_data.Set_X_table(pos, val);
        }

        /// <summary>
        /// Same layout as the X table reply, stored with Crystal_data.Set_Y_table.
        /// </summary>
        private void update_helper_get_crystal_tbl_y(string cmd_data)
        {
            int pos = Com_Utility.HexToInt(cmd_data.Substring(8, 2));
            string val = "" +
                Com_Utility.HexToInt(cmd_data.Substring(12, 4));
            Crystal_data.Set_Y_table(pos, val);
        }

        /// <summary>
        /// Same slot and value layout, stored in the beam table with Beam_Sep.Set_Beam_Table.
        /// </summary>
        private void update_helper_get_table_beam_with_index(string cmd_data)
        {
            int pos = Com_Utility.HexToInt(cmd_data.Substring(8, 2));
            string val = "" +
                Com_Utility.HexToInt(cmd_data.Substring(12, 4));
            Beam_Sep.Set_Beam_Table(pos, val);
        }

        /// <summary>
        /// Four bytes at characters 8-15, in PM, Beam_Sep, X, Y order. For each byte, BitCheck on
        /// its first hex digit with 8 chooses CCW or CW. The byte modulo 128 gives the divisor,
        /// removing the 128 that Dir.CCW added when it was sent; 8A (138), for example, gives 10.
        /// </summary>
        private void update_helper_get_speed_direction_14(string cmd_data)
        {
            if (Com_Utility.BitCheck(cmd_data[8], 8))
            {
                this.Phase_Match.Phase_Match_Motor.Direction = Dir.CCW;
            }
            else
            {
                this.Phase_Match.Phase_Match_Motor.Direction = Dir.CW;
            }

            if (Com_Utility.BitCheck(cmd_data[10], 8))
            {
                this.Beam_Sep.Beam_Sep_Motor.Direction = Dir.CCW;
            }
            else
            {
                this.Beam_Sep.Beam_Sep_Motor.Direction = Dir.CW;
            }

            if (Com_Utility.BitCheck(cmd_data[12], 8))
            {
                this.X_Motor.Direction = Dir.CCW;
            }
            else
            {
                this.X_Motor.Direction = Dir.CW;
            }

            if (Com_Utility.BitCheck(cmd_data[14], 8))
            {
                this.Y_Motor.Direction = Dir.CCW;
            }
            else
            {
                this.Y_Motor.Direction = Dir.CW;
            }

            this.Phase_Match.Phase_Match_Motor.SpeedDiv = "" +
                (Com_Utility.HexToInt(cmd_data.Substring(8, 2)) % 128);
            this.Beam_Sep.Beam_Sep_Motor.SpeedDiv = "" +
                (Com_Utility.HexToInt(cmd_data.Substring(10, 2)) % 128);
            this.X_Motor.SpeedDiv = "" +
                (Com_Utility.HexToInt(cmd_data.Substring(12, 2)) % 128);
            this.Y_Motor.SpeedDiv = "" +
                (Com_Utility.HexToInt(cmd_data.Substring(14, 2)) % 128);
        } //end update_helper_get_speed_direction_14

        /// <summary>
        /// Y and power attenuator bytes. Y is also updated by the four-motor reply, so whichever
        /// reply arrives later wins.
        /// </summary>
        private void update_helper_get_speed_direction_45(string cmd_data)
        {
            if (Com_Utility.BitCheck(cmd_data[8], 8))
            {
                this.Y_Motor.Direction = Dir.CCW;
            }
            else
            {
                this.Y_Motor.Direction = Dir.CW;
            }

            if (Com_Utility.BitCheck(cmd_data[10], 8))
            {
                this.Power_Atten.Direction = Dir.CCW;
            }
            else
            {
                this.Power_Atten.Direction = Dir.CW;
            }

            this.Y_Motor.SpeedDiv = "" +
                (Com_Utility.HexToInt(cmd_data.Substring(8, 2)) % 128);
            this.Power_Atten.SpeedDiv = "" +
                (Com_Utility.HexToInt(cmd_data.Substring(10, 2)) % 128);
        } //end update_helper_get_speed_direction_45

        /// <summary>
        /// General motor 1 and 2 bytes, decoded the same way as the other groups.
        /// </summary>
        private void update_helper_get_speed_direction_67(string cmd_data)
        {
            if (Com_Utility.BitCheck(cmd_data[8], 8))
            {
                this.GenMtr1.Direction = Dir.CCW;
            }
            else
            {
                this.GenMtr1.Direction = Dir.CW;
            }

            if (Com_Utility.BitCheck(cmd_data[10], 8))
            {
                this.GenMtr2.Direction = Dir.CCW;
            }
            else
            {
                this.GenMtr2.Direction = Dir.CW;
            }

            this.GenMtr1.SpeedDiv = "" +
                (Com_Utility.HexToInt(cmd_data.Substring(8, 2)) % 128);
            this.GenMtr2.SpeedDiv = "" +
                (Com_Utility.HexToInt(cmd_data.Substring(10, 2)) % 128);
        } //end update_helper_get_speed_direction_67

        /// <summary>
        /// General motor 2 and 3 bytes; GenMtr2 is shared with the previous group.
        /// </summary>
        private void update_helper_get_speed_direction_78(string cmd_data)
        {
            if (Com_Utility.BitCheck(cmd_data[8], 8))
            {
                this.GenMtr2.Direction = Dir.CCW;
            }
            else
            {
                this.GenMtr2.Direction = Dir.CW;
            }

            if (Com_Utility.BitCheck(cmd_data[10], 8))
            {
                this.GenMtr3.Direction = Dir.CCW;
            }
            else
            {
                this.GenMtr3.Direction = Dir.CW;
            }

            this.GenMtr2.SpeedDiv = "" +
                (Com_Utility.HexToInt(cmd_data.Substring(8, 2)) % 128);
            this.GenMtr3.SpeedDiv = "" +
                (Com_Utility.HexToInt(cmd_data.Substring(10, 2)) % 128);
        } //end update_helper_get_speed_direction_78

        /// <summary>
        /// Each motor's mapping byte becomes a byte-sized flag array, in PM, Beam_Sep, X, Y order.
        /// </summary>
        private void update_helper_get_mapping_14(string cmd_data)
        {
            this.Phase_Match.Phase_Match_Motor.Mapping = Com_Utility.HexToBoolArray(cmd_data.Substring(8, 2), Com_Utility.DATA_SIZE.Byte);
            this.Beam_Sep.Beam_Sep_Motor.Mapping = Com_Utility.HexToBoolArray(cmd_data.Substring(10, 2), Com_Utility.DATA_SIZE.Byte);
            this.X_Motor.Mapping = Com_Utility.HexToBoolArray(cmd_data.Substring(12, 2), Com_Utility.DATA_SIZE.Byte);
            this.Y_Motor.Mapping = Com_Utility.HexToBoolArray(cmd_data.Substring(14, 2), Com_Utility.DATA_SIZE.Byte);
        } //end update_helper_get_mapping_14

        /// <summary>
        /// Y's mapping is also written by the four-motor reply, so the later reply wins.
        /// </summary>
        private void update_helper_get_mapping_45(string cmd_data)
        {
            this.Y_Motor.Mapping = Com_Utility.HexToBoolArray(cmd_data.Substring(8, 2), Com_Utility.DATA_SIZE.Byte);
            this.Power_Atten.Mapping = Com_Utility.HexToBoolArray(cmd_data.Substring(10, 2), Com_Utility.DATA_SIZE.Byte);
        } //end update_helper_get_mapping_45

        /// <summary>
        /// General motors 1 and 2 take one byte each from characters 8-11.
        /// </summary>
        private void update_helper_get_mapping_67(string cmd_data)
        {
            this.GenMtr1.Mapping = Com_Utility.HexToBoolArray(cmd_data.Substring(8, 2), Com_Utility.DATA_SIZE.Byte);
            this.GenMtr2.Mapping = Com_Utility.HexToBoolArray(cmd_data.Substring(10, 2), Com_Utility.DATA_SIZE.Byte);
        } //end update_helper_get_mapping_67

        /// <summary>
        /// General motors 2 and 3, with GenMtr2 shared with the previous group.
        /// </summary>
        private void update_helper_get_mapping_78(string cmd_data)
        {
            this.GenMtr2.Mapping = Com_Utility.HexToBoolArray(cmd_data.Substring(8, 2), Com_Utility.DATA_SIZE.Byte);
            this.GenMtr3.Mapping = Com_Utility.HexToBoolArray(cmd_data.Substring(10, 2), Com_Utility.DATA_SIZE.Byte);
        } //end update_helper_get_mapping_78

        #endregion
        #endregion

        #region Sub-class Structs

        /// <summary>
        /// Holds two separately created MotorData instances, one for each axis.
        /// </summary>
        public class DualMotorData
        {
            public MotorData x_motor;
            public MotorData y_motor;

            public DualMotorData()
            {
                x_motor = new MotorData();
                y_motor = new MotorData();
            }
        }

        #endregion

        #region Command Control Micro-controllers

        #region Stepper motor Struct
        /// <summary>
        /// Holds one reusable Command object for each stepper operation, each tagged with
        /// Com_Utility.ID.MOTOR and built from a Stepper_Motor_Command_List entry. Set_Command
        /// objects carry data out, while Get_Command objects are queries whose reply codes Update
        /// matches.
        /// </summary>
        public class Stepper_Command_Controls
        {
            #region Stepper motor command micro controllers / commands

            public Command
                Move_Stepper_CW,
                Move_Stepper_CCW,
                Set_Motor_To_Index,
                Inquire_Stepper_Index,
                Inquire_Movement_Status,
                Set_Speed_Direction_PM_Beam,
                Set_Speed_Direction_X_Y,
                Set_Speed_Direction_Y_PA,
                Set_Speed_Direction_Gen1_Gen2,
                Set_Speed_Direction_Gen2_Gen3,
                Get_Speed_Direction1_4,
                Get_Speed_Direction4_5,
                Get_Speed_Direction6_7,
                Get_Speed_Direction7_8,
                Set_MappingPM_Beam,
                Set_MappingX_Y,
                Set_MappingY_PA,
                Set_MappingGen1_2,
                Set_MappingGen2_3,
                Get_Mapping1_4,
                Get_Mapping4_5,
                Get_Mapping6_7,
                Get_Mapping7_8,
                Set_PM_High_Limit,
                Set_PM_Low_Limit,
                Get_PM_High_Limit,
                Get_PM_Low_Limit,
                Set_Micro_Step_Current_PM,
                Set_Micro_Step_Current_Beam,
                Set_Micro_Step_Current_X_Motor,
                Set_Micro_Step_Current_Y_Motor,
                Set_Micro_Step_Current_PA,
                Set_Micro_Step_Current_Gen1,
                Set_Micro_Step_Current_Gen2,
                Set_Micro_Step_Current_Gen3,
                Get_Micro_Step_Current_PM,
                Get_Micro_Step_Current_Beam,
                Get_Micro_Step_Current_X_Motor,
                Get_Micro_Step_Current_Y_Motor,
                Get_Micro_Step_Current_PA,
                Get_Micro_Step_Current_Gen1,
                Get_Micro_Step_Current_Gen2,
                Get_Micro_Step_Current_Gen3;

            /// <summary>
            /// Beam table commands, reached through stepper_control.beam_control.
            /// </summary>
            public Beam_Command_Controls beam_control;
            #endregion

            #region Beam Stepper Motor Controller
            /// <summary>
            /// Groups the four beam table commands; each uses the same motor ID as the stepper
            /// commands.
            /// </summary>
            public class Beam_Command_Controls
            {
                #region Beam motor command micro controllers

                public Command
                    Set_Table_Beam_With_index,
                    Get_Table_Beam_With_index,
                    Move_Beam_To_Position,
                    Inquire_Beam_Position;

                #endregion

                #region Constructor
                /// <summary>
                /// Builds the beam commands: two sets for the table entry and the move, two gets
                /// for the table entry and the position.
                /// </summary>
                public Beam_Command_Controls()
                {
                    //set_cmds
                    Set_Table_Beam_With_index = new Set_Command(Com_Utility.ID.MOTOR, new Stepper_Motor_Command_List.Beam_Set_Table_With_Index());
                    Get_Table_Beam_With_index = new Get_Command(Com_Utility.ID.MOTOR, new Stepper_Motor_Command_List.Beam_Get_Table_With_Index());
                    Move_Beam_To_Position = new Set_Command(Com_Utility.ID.MOTOR, new Stepper_Motor_Command_List.Beam_Move_pos());
                    Inquire_Beam_Position = new Get_Command(Com_Utility.ID.MOTOR, new Stepper_Motor_Command_List.Beam_Get_pos());
                } // end beam_control constructor
                #endregion
            }
            #endregion

            #region Stepper_Command_Control Constructor

            /// <summary>
            /// beam_control is created first, then every stepper command, so all fields are set
            /// before MotorControl uses them.
            /// </summary>
            public Stepper_Command_Controls()
            {
                beam_control = new Beam_Command_Controls();

                #region set_cmds
                Move_Stepper_CW = new Set_Command(Com_Utility.ID.MOTOR, new Stepper_Motor_Command_List.Move_Stepper_CW());
                Move_Stepper_CCW = new Set_Command(Com_Utility.ID.MOTOR, new Stepper_Motor_Command_List.Move_Stepper_CCW());
                Inquire_Stepper_Index = new Get_Command(Com_Utility.ID.MOTOR, new Stepper_Motor_Command_List.Get_Stepper_Index());
                Set_Motor_To_Index = new Set_Command(Com_Utility.ID.MOTOR, new Stepper_Motor_Command_List.Set_Stepper_Index());
                Inquire_Movement_Status = new Get_Command(Com_Utility.ID.MOTOR, new Stepper_Motor_Command_List.Get_Movement_Status());
                Set_Speed_Direction_PM_Beam = new Set_Command(Com_Utility.ID.MOTOR, new Stepper_Motor_Command_List.Speed_Dir_PM_Beam());
                Set_Speed_Direction_X_Y = new Set_Command(Com_Utility.ID.MOTOR, new Stepper_Motor_Command_List.Speed_Dir_X_Y());
                Set_Speed_Direction_Y_PA = new Set_Command(Com_Utility.ID.MOTOR, new Stepper_Motor_Command_List.Speed_Dir_Y_Power());
                Set_Speed_Direction_Gen1_Gen2 = new Set_Command(Com_Utility.ID.MOTOR, new Stepper_Motor_Command_List.Speed_Dir_Gen1_Gen2());
                Set_Speed_Direction_Gen2_Gen3 = new Set_Command(Com_Utility.ID.MOTOR, new Stepper_Motor_Command_List.Speed_Dir_Gen2_Gen3());
                Get_Speed_Direction1_4 = new Get_Command(Com_Utility.ID.MOTOR, new Stepper_Motor_Command_List.Speed_Direction_of_1_4());
                // Only the two four-motor queries get Read_Amount 2; the other Get commands keep
                // the Get_Command default.
                Get_Speed_Direction1_4.Read_Amount = 2;
                Get_Speed_Direction4_5 = new Get_Command(Com_Utility.ID.MOTOR, new Stepper_Motor_Command_List.Speed_Direction_of_4_5());
                // The Gen pair queries reuse the same command list entries as the Gen pair set
                // commands. The limit, microstep and Y/PA mapping entries are shared the same way
                // between their set and get commands.
                Get_Speed_Direction6_7 = new Get_Command(Com_Utility.ID.MOTOR, new Stepper_Motor_Command_List.Speed_Dir_Gen1_Gen2());
                Get_Speed_Direction7_8 = new Get_Command(Com_Utility.ID.MOTOR, new Stepper_Motor_Command_List.Speed_Dir_Gen2_Gen3());
                Set_MappingPM_Beam = new Set_Command(Com_Utility.ID.MOTOR, new Stepper_Motor_Command_List.MappingPM_Beam());
                Set_MappingX_Y = new Set_Command(Com_Utility.ID.MOTOR, new Stepper_Motor_Command_List.MappingX_Y());
                Set_MappingY_PA = new Set_Command(Com_Utility.ID.MOTOR, new Stepper_Motor_Command_List.MappingY_Power());
                Set_MappingGen1_2 = new Set_Command(Com_Utility.ID.MOTOR, new Stepper_Motor_Command_List.MappingGen1_Gen2());
                Set_MappingGen2_3 = new Set_Command(Com_Utility.ID.MOTOR, new Stepper_Motor_Command_List.MappingGen2_Gen3());
                Get_Mapping1_4 = new Get_Command(Com_Utility.ID.MOTOR, new Stepper_Motor_Command_List.Mapping());
                Get_Mapping1_4.Read_Amount = 2;
                Get_Mapping4_5 = new Get_Command(Com_Utility.ID.MOTOR, new Stepper_Motor_Command_List.MappingY_Power());
                Get_Mapping6_7 = new Get_Command(Com_Utility.ID.MOTOR, new Stepper_Motor_Command_List.MappingGen1_Gen2());
                Get_Mapping7_8 = new Get_Command(Com_Utility.ID.MOTOR, new Stepper_Motor_Command_List.MappingGen2_Gen3());
                Set_PM_High_Limit = new Set_Command(Com_Utility.ID.MOTOR, new Stepper_Motor_Command_List.Phase_Match_High_Limit());
                Set_PM_Low_Limit = new Set_Command(Com_Utility.ID.MOTOR, new Stepper_Motor_Command_List.Phase_Match_Low_Limit());
                Get_PM_High_Limit = new Get_Command(Com_Utility.ID.MOTOR, new Stepper_Motor_Command_List.Phase_Match_High_Limit());
                Get_PM_Low_Limit = new Get_Command(Com_Utility.ID.MOTOR, new Stepper_Motor_Command_List.Phase_Match_Low_Limit());
                Set_Micro_Step_Current_PM = new Set_Command(Com_Utility.ID.MOTOR, new Stepper_Motor_Command_List.Microstep_Cur_PM());
                Set_Micro_Step_Current_Beam = new Set_Command(Com_Utility.ID.MOTOR, new Stepper_Motor_Command_List.Microstep_Cur_Beam());
                Set_Micro_Step_Current_X_Motor = new Set_Command(Com_Utility.ID.MOTOR, new Stepper_Motor_Command_List.Microstep_Cur_X_motor());
                Set_Micro_Step_Current_Y_Motor = new Set_Command(Com_Utility.ID.MOTOR, new Stepper_Motor_Command_List.Microstep_Cur_Y_motor());
                Set_Micro_Step_Current_PA = new Set_Command(Com_Utility.ID.MOTOR, new Stepper_Motor_Command_List.Microstep_Cur_PA());
                Set_Micro_Step_Current_Gen1 = new Set_Command(Com_Utility.ID.MOTOR, new Stepper_Motor_Command_List.Microstep_Cur_Gen1());
                Set_Micro_Step_Current_Gen2 = new Set_Command(Com_Utility.ID.MOTOR, new Stepper_Motor_Command_List.Microstep_Cur_Gen2());
                Set_Micro_Step_Current_Gen3 = new Set_Command(Com_Utility.ID.MOTOR, new Stepper_Motor_Command_List.Microstep_Cur_Gen3());
                Get_Micro_Step_Current_PM = new Get_Command(Com_Utility.ID.MOTOR, new Stepper_Motor_Command_List.Microstep_Cur_PM());
                Get_Micro_Step_Current_Beam = new Get_Command(Com_Utility.ID.MOTOR, new Stepper_Motor_Command_List.Microstep_Cur_Beam());
                Get_Micro_Step_Current_X_Motor = new Get_Command(Com_Utility.ID.MOTOR, new Stepper_Motor_Command_List.Microstep_Cur_X_motor());
                Get_Micro_Step_Current_Y_Motor = new Get_Command(Com_Utility.ID.MOTOR, new Stepper_Motor_Command_List.Microstep_Cur_Y_motor());
                Get_Micro_Step_Current_PA = new Get_Command(Com_Utility.ID.MOTOR, new Stepper_Motor_Command_List.Microstep_Cur_PA());
                Get_Micro_Step_Current_Gen1 = new Get_Command(Com_Utility.ID.MOTOR, new Stepper_Motor_Command_List.Microstep_Cur_Gen1());
                Get_Micro_Step_Current_Gen2 = new Get_Command(Com_Utility.ID.MOTOR, new Stepper_Motor_Command_List.Microstep_Cur_Gen2());
                Get_Micro_Step_Current_Gen3 = new Get_Command(Com_Utility.ID.MOTOR, new Stepper_Motor_Command_List.Microstep_Cur_Gen3());
                #endregion
            } // end Stepper_Command_Control constructor

            #endregion


        }
        #endregion

        #region Crystal Stepper Motor Controller
        /// <summary>
        /// Holds the six crystal commands, built the same way as the stepper commands from
        /// Motor_Crystal_Command_List entries.
        /// </summary>
        public class Crystal_Command_Controls
        {
            #region Crystal command micro controllers

            public Command
                Set_Table_Crystal_X_With_index,
                Get_Table_Crystal_X_With_index,
                Set_Table_Crystal_Y_With_index,
                Get_Table_Crystal_Y_With_index,
                Move_Crystal_To_Position,
                Inquire_Crystal_Position;

            #endregion

            #region Crystal_Command_Control constructor

            /// <summary>
            /// Creates the two table set and get pairs for X and Y, then the move and position
            /// commands.
            /// </summary>
            public Crystal_Command_Controls()
            {
                #region set_cmds
                Set_Table_Crystal_X_With_index = new Set_Command(Com_Utility.ID.MOTOR, new Motor_Crystal_Command_List.Set_Table_Crystal_X());
                Get_Table_Crystal_X_With_index = new Get_Command(Com_Utility.ID.MOTOR, new Motor_Crystal_Command_List.Get_Table_Crystal_X());
                Set_Table_Crystal_Y_With_index = new Set_Command(Com_Utility.ID.MOTOR, new Motor_Crystal_Command_List.Set_Table_Crystal_Y());
                Get_Table_Crystal_Y_With_index = new Get_Command(Com_Utility.ID.MOTOR, new Motor_Crystal_Command_List.Get_Table_Crystal_Y());
                Move_Crystal_To_Position = new Set_Command(Com_Utility.ID.MOTOR, new Motor_Crystal_Command_List.Move_Crystal_to_pos());
                Inquire_Crystal_Position = new Get_Command(Com_Utility.ID.MOTOR, new Motor_Crystal_Command_List.Get_Crystal_pos());
                #endregion
            } // end Crystal_Command_Control constructor
            #endregion
        }
        #endregion

        #endregion
    }

    #endregion
}
