using System;
using System.Linq;
using Common;
using DataCollector;
using ComTalk.ViewModels;
using LaserGUI817.ControlClasses;
using LaserGUI817.DataModels;
using Xunit;
using static ComTalk.Tests.BoardFixture;

namespace ComTalk.Tests
{
    [Collection("board")]
    public class SystemTests
    {
        readonly BoardFixture line;

        public SystemTests(BoardFixture line) { this.line = line; }

        static SystemControl_Data Sys { get { return CTRL.SYS_Functions.SYS_DATA; } }

        // Reads status 08 as MainWindow's poll does and waits until the data model shows it.
        bool Status(Func<SystemControl_Data, bool> holds)
        {
            CTRL.SYS_Functions.Sys_Get_Status();
            return Until(() => holds(Sys));
        }

        // ComTalkHome LaserButton_Click: on when off; off (with the shutter) when on.
        [Fact]
        public void TheLaserButtonTurnsTheDriverOnAndOffWithTheShutter()
        {
            CTRL.SYS_Functions.Sys_LDD_ON();
            CTRL.SYS_Functions.Sys_Shutter_ON();
            Assert.True(Status(s => s.LDD_ON && s.SHUTTER_ON));

            CTRL.SYS_Functions.Sys_LDD_OFF();
            CTRL.SYS_Functions.Sys_Shutter_OFF();
            Assert.True(Status(s => !s.LDD_ON && !s.SHUTTER_ON));
        }

        // ShutterButton_Click marks an open request: a status that still shows the shutter closed means no
        // interlock (firmware up to 1.48), one that shows it open means the interlock is there.
        [Fact]
        public void AShutterOpenLeftClosedMarksTheInterlockMissing()
        {
            try
            {
                Sys.SHUTTER_OPEN_Sent = true;
                Assert.True(Status(s => !s.SHUTTER_OPEN_Sent));
                Assert.False(Sys.SHUTTER_INTERLOCK_CONNECTED);

                CTRL.SYS_Functions.Sys_Shutter_ON();
                Sys.SHUTTER_OPEN_Sent = true;
                Assert.True(Status(s => s.SHUTTER_ON && s.SHUTTER_INTERLOCK_CONNECTED));
            }
            finally
            {
                CTRL.SYS_Functions.Sys_Shutter_OFF();
                Sys.HasInterLock = true;
            }
            Assert.True(Status(s => !s.SHUTTER_ON));
        }

        // ComTalkHome keypad button through its view model: the label follows KEY_PAD_ON, the guard the key switch.
        [Fact]
        public void TheKeypadButtonTogglesEditingAndItsLabel()
        {
            var home = new ComTalkHomeViewModel();
            try
            {
                line.Board.PowerSwitchOn = true;
                Assert.True(Status(s => s.PWR_SW_ON && !s.KEY_PAD_ON));
                Assert.True(home.CanEnableKeypad);
                Assert.Equal("Disable Keypad", home.EnableKeypadText);

                home.EnableKeypad();
                Assert.True(Status(s => s.KEY_PAD_ON));
                Assert.Equal("Enable Keypad", home.EnableKeypadText);

                home.EnableKeypad();
                Assert.True(Status(s => !s.KEY_PAD_ON));
            }
            finally
            {
                line.Board.PowerSwitchOn = false;
                Assert.True(Status(s => !s.PWR_SW_ON));
            }
            Assert.False(home.CanEnableKeypad);
        }

        // ComTalkHome reset button; the confirmation lands in the developer reply box.
        [Fact]
        public void TheControllerResetIsConfirmedInTheReplyBox()
        {
            CTRL.SYS_Functions.Sys_Reset_LPS();
            Assert.True(Until(() => CTRL.cmd_feedback.Reply_Information == "Command confirm: 010700000008"));
        }

        // MainWindow's poll (power switch on) fills the panels ComTalkHome shows: enabled alarms that fire, and system errors.
        [Fact]
        public void TheStatusPollFillsTheAlarmAndSystemErrorPanels()
        {
            var alarms = CTRL.ALARM_Functions;
            try
            {
                alarms.Alarm_Diode_Temp_ON();
                alarms.Alarm_Get_Alarms();
                Assert.True(Until(() => alarms.ALARM_DATA.ALARMS_DIODE_TEMP));
                line.Board.SetReading(0x79, "0005" + "8001");

                alarms.Alarm_Poll_Errors();
                Assert.True(Until(() => alarms.ALARM_DATA.ALARM_ERRORS.SequenceEqual(new[] { "1: Diode Temp." })));
                Assert.Equal(new[] { "Ext. HF sync. error", "EEPROM Error" }, alarms.ALARM_DATA.SYS_ERRORS);

                line.Board.SetReading(0x79, "00000000");
                alarms.Alarm_Poll_Errors();
                Assert.True(Until(() => !alarms.ALARM_DATA.ALARM_ERRORS.Any() && !alarms.ALARM_DATA.SYS_ERRORS.Any()));
            }
            finally
            {
                line.Board.SetReading(0x79, "00000000");
                alarms.Alarm_Diode_Temp_OFF();
            }
            Assert.True(Until(() => line.Board.Memory[0xFD] == 0));
        }

        // InfoPage: each info-screen and welcome line is written and read back into the line the page binds.
        [Theory]
        [InlineData("S1_L3", "LINE THREE")]
        [InlineData("S2_L1", "SECOND SCREEN")]
        [InlineData("Wel_1st", "WELCOME")]
        [InlineData("Wel_4th", "2024-01-31 and more")]
        public void AnInfoLineIsWrittenAndReadBack(string property, string text)
        {
            var info = CTRL.SYS_INFO_Funtions;
            switch (property)
            {
                case "S1_L3": info.Sys_Info_Set_Screen1_Line3(text); info.Sys_Info_Get_Info1(); break;
                case "S2_L1": info.Sys_Info_Set_Screen2_Line1(text); info.Sys_Info_Get_Info2(); break;
                case "Wel_1st": info.Sys_Info_Set_Wel1(text); info.Sys_Info_Get_Wel1(); break;
                case "Wel_4th": info.Sys_Info_Set_Wel4(text); info.Sys_Info_Get_Wel4(); break;
            }
            string expected = property == "Wel_4th" ? text.Substring(0, 10) : text.PadRight(20);
            var data = info.SYS_Info_Data;
            Assert.True(Until(() => (string)typeof(SystemInfo_Data).GetProperty(property).GetValue(data) == expected));
        }

        // InfoPage firmware box: the version is stored at 0x05FC and read back into Firmware_Version.
        [Fact]
        public void TheFirmwareVersionIsWrittenAndReadBack()
        {
            string before = SystemInfo_Data.Firmware_Version;
            try
            {
                CTRL.SYS_INFO_Funtions.Sys_Info_Set_Firmware_ver("1.4D");
                CTRL.SYS_INFO_Funtions.Sys_Info_Get_Firmware_ver();
                Assert.True(Until(() => SystemInfo_Data.Firmware_Version == "1.4D"));
            }
            finally { SystemInfo_Data.Firmware_Version = before; }
        }

        // RS232CommPage Send: the typed frame goes out with its checksum and the reply lands in RESPONSE.
        [Fact]
        public void ARawCommandGetsItsReplyInTheResponseBox()
        {
            line.Board.SetReading(0x0D, "1234");
            CTRL.RS232.SendCommand("000D");
            Assert.True(Until(() => CTRL.RS232.Response.RESPONSE == "018D123400D4"));

            CTRL.RS232.SendCommand("000");
            Assert.Equal("Invalid Data Length", CTRL.RS232.Response.RESPONSE);
        }

        // GUISettingsPage: a laser-type preset with a wavelength, one bit edited in the grid, then Save sends the words.
        [Fact]
        public void TheGuiSettingsSaveWritesTheEditedPresetWords()
        {
            DataLister.AddDataList(DataLog.DLog);
            DataLister.SetStatusWords("DC");
            DataLister.ModifyStatusWords("532");
            var grid = DataLister.GuiPulseStatusWord.statuslist().ToList();
            grid.First(b => b.name == "Pulse Settings").value = false;
            DataLister.GuiPulseStatusWord = new StatusWord(grid);

            var sys = CTRL.SYS_Functions;
            sys.Sys_Set_Gui_Pulse(DataLister.GuiPulseStatusWord.statusword());
            sys.Sys_Set_Gui_Motor(DataLister.GuiMotorStatusWord.statusword());
            sys.Sys_Set_Gui_Optional(DataLister.GuiOptionStatusWord.statusword());
            sys.Sys_Set_MainMenu(DataLister.MenuOptionStatusWord.statusword());
            sys.Sys_Set_IO_Polarity(DataLister.PolarityStatusWord.statusword());
            sys.Sys_Get_Gui_Pulse();
            sys.Sys_Get_Gui_Motor();
            sys.Sys_Get_Gui_Optional();
            sys.Sys_Get_Main_Menu_Settings();
            sys.Sys_Get_IO_Polarity();
            Assert.True(Until(() => Sys.GuiPulse_Status_Word == "4B05" && Sys.GuiMotor_Status_Word == "C000"
                && Sys.GuiOption_Status_Word == "0831" && Sys.Menu_Option_Status_Word == "CB48" && Sys.Polarity_Status_Word == "FE7F"));
        }

        // GUISettingsPage external boards button: disable, then enable, each read back into Ext_Boards_Enabled.
        [Fact]
        public void TheExternalBoardsButtonTogglesTheBoards()
        {
            var sys = CTRL.SYS_Functions;
            sys.Sys_Disable_External_Boards();
            sys.Sys_Get_External_Boards_Status();
            Assert.True(Until(() => !Sys.Ext_Boards_Enabled && line.Board.Memory[0xE9] == 0x80));

            sys.Sys_Enable_External_Boards();
            sys.Sys_Get_External_Boards_Status();
            Assert.True(Until(() => Sys.Ext_Boards_Enabled && line.Board.Memory[0xE9] == 0));
        }

        // MenuSettingsPage Set: the three menu words chosen with the radio buttons are written and read back.
        [Fact]
        public void TheMenuSettingsSetWritesTheThreeMenus()
        {
            DataLister.AddDataList(DataLog.DLog);
            DataLister.SetDiodeMenustatusWord("DS-DM");
            DataLister.SetPulseMenustatusWord("RGL");
            DataLister.SetHarmonicMenustatusWord("THG");
            var sys = CTRL.SYS_Functions;
            sys.Sys_Set_Diode_Menu(DataLister.DiodeMenuStatusWord.statusword());
            sys.Sys_Set_Pulse_Menu(DataLister.PulseMenuStatusWord.statusword());
            sys.Sys_Set_Harmonic_Menu(DataLister.HarmonicMenuStatusWord.statusword());
            sys.Sys_Get_Diode_Menu();
            sys.Sys_Get_Pulse_Menu();
            sys.Sys_Get_Harmonic_Menu();
            Assert.True(Until(() => Sys.DIODE_TYPE == SystemControl_Data.DiodeMenu.DS_DM
                && Sys.PULSE_TYPE == SystemControl_Data.PulseMenu.RG_L_H && Sys.HARMONIC_TYPE == SystemControl_Data.HarmonicMenu.THG));
        }

        // MenuSettingsPage temperature-error label box: the label is written and read back.
        [Fact]
        public void ATemperatureErrorLabelIsWrittenAndReadBack()
        {
            CTRL.SYS_INFO_Funtions.Sys_Set_SHG_Lbl("S2");
            CTRL.SYS_INFO_Funtions.Sys_Get_SHG_lbl();
            Assert.True(Until(() => CTRL.SYS_INFO_Funtions.SYS_Info_Data.SHG_Label == "S2  "));
        }

        // TestForm expected response: the reply header a command should get (memory reads answer NN FF).
        [Theory]
        [InlineData("0008", "0188")]
        [InlineData("0209012C0000", "01FF")]
        [InlineData("027F04000400", "04FF")]
        [InlineData("001F", "019F")]
        public void TheExpectedResponseFollowsTheCommandTable(string command, string expected)
        {
            int size = new CommandList.Commands().CommandList.Count;
            Assert.Equal(expected, CommandList.Commands.ExpectedResponse(command));
            Assert.Equal(size, new CommandList.Commands().CommandList.Count);   // one table, however many lookups
        }
    }
}
