/*
 * Builds the motor calibration page's whole control tree in code and keeps each control in a
 * field, so the page's event handlers can read and set them. InitializeComponent creates an outer
 * tab control with two tabs. The first is a direct-control tab. The second is a settings tab that
 * holds a nested tab control with eight per-motor tabs sharing one layout. Every panel is put
 * together through Stacked, so controls appear top to bottom in argument order.
 */
using System.Windows;
using System.Windows.Controls;

using Common;

namespace ComTalk
{
    public partial class MotorCalibrationPage : Page
    {
        /// <summary>
        /// Points at the page itself. InitializeComponent sets it first and uses it to hook Loaded
        /// and Unloaded.
        /// </summary>
        internal MotorCalibrationPage page;
        /// <summary>
        /// The outer tab control. InitializeComponent makes it the page's Content, which replaces
        /// anything set there before.
        /// </summary>
        internal TabControl main_TabControl;
        internal TabItem home_Tab;
        internal GroupBox DirectMotorControlGroup;
        internal ComboBox SelectMotorComboBox;
        internal Label selMt_Lbl;
        internal DataGrid motorIndex_Grid;
        internal TextBox setIndexTxBx;
        internal Button ResetMotorIndexButton;
        internal Button CWButton;
        internal Button CCWButton;
        internal TextBox MotorMoveStepSize;
        internal TextBlock textBlock2;
        internal Label label1;
        internal Label moving_Lbl;
        internal Grid paTable_Grid;
        internal TextBox paPosition;
        internal Label label15;
        internal Button homeBtn;
        internal Button stop_Btn;
        internal GroupBox groupbox;
        internal CheckBox Shutter_Interlock_Enable_checkbox;
        internal Button indexing_Btn;
        internal Grid grid1;
        /// <summary>
        /// A nested tab control inside grid1 that holds the per-motor tabs in the order phase,
        /// beam, X, Y, PA, then the three general motors. Tab indexes 0 to 7 follow that order
        /// because the tabs are added in sequence.
        /// </summary>
        internal TabControl mtrs_TabControl;

        /// <summary>
        /// Each motor tab repeats the same controls in the same stack order, and like controls are
        /// wired to the same handlers. Only this phase tab also carries pmLimit_Grid with its low
        /// and high limit boxes.
        /// </summary>
        internal TabItem phaseTab;
        internal Grid mtrPm_Grid;
        internal CheckBox pmEnable_ChkBx;
        internal CheckBox pmEncoder_ChkBx;
        internal CheckBox pmHome_ChkBx;
        internal Label label16;
        internal TextBox pmSpeed_TxtBx;
        internal Label label17;
        internal ComboBox pmChan_CmbBx;
        internal Label label18;
        internal ComboBox pmBoard_CmbBx;
        internal Label label19;
        internal ComboBox pmMicro_CmbBx;
        internal Label label27;
        internal ComboBox pmCurrent_CmbBx;
        internal Label label28;
        internal Label label29;
        internal TextBox pmHomeRange_TxtBx;
        internal TextBox pmHomePos_TxtBx;
        internal CheckBox pmShutter_ChkBx;
        internal CheckBox pmRev_ChkBx;
        internal Grid pmLimit_Grid;
        internal Label label11;
        internal TextBox pmLowLimit_TxtBx;
        internal Label label12;
        internal TextBox pmHighLimit_TxtBx;

        internal TabItem beamTab;
        internal Grid mtrBs_Grid;
        internal CheckBox bsEnable_ChkBx;
        internal CheckBox bsEncoder_ChkBx;
        internal CheckBox bsHome_ChkBx;
        internal Label label20;
        internal TextBox bsSpeed_TxtBx;
        internal Label label21;
        internal ComboBox bsChan_CmbBx;
        internal Label label22;
        internal ComboBox bsBoard_CmbBx;
        internal Label label23;
        internal ComboBox bsMicro_CmbBx;
        internal Label label24;
        internal ComboBox bsCurrent_CmbBx;
        internal Label label25;
        internal Label label26;
        internal TextBox bsHomeRange_TxtBx;
        internal TextBox bsHomePos_TxtBx;
        internal CheckBox bsShutter_ChkBx;
        internal CheckBox bsRev_ChkBx;

        internal TabItem xTab;
        internal Grid mtrX_Grid;
        internal CheckBox xEnable_ChkBx;
        internal CheckBox xEncoder_ChkBx;
        internal CheckBox xHome_ChkBx;
        internal Label label2;
        internal TextBox xSpeed_TxtBx;
        internal Label label3;
        internal ComboBox xChan_CmbBx;
        internal Label label4;
        internal ComboBox xBoard_CmbBx;
        internal Label label5;
        internal ComboBox xMicro_CmbBx;
        internal Label label6;
        internal ComboBox xCurrent_CmbBx;
        internal Label label7;
        internal Label label8;
        internal TextBox xHomeRange_TxtBx;
        internal TextBox xHomePos_TxtBx;
        internal CheckBox xShutter_ChkBx;
        internal CheckBox xRev_ChkBx;

        internal TabItem yTab;
        internal Grid mtrY_Grid;
        internal CheckBox yEnable_ChkBx;
        internal CheckBox yEncoder_ChkBx;
        internal CheckBox yHome_ChkBx;
        internal Label label9;
        internal TextBox ySpeed_TxtBx;
        internal Label label10;
        internal ComboBox yChan_CmbBx;
        internal Label label13;
        internal ComboBox yBoard_CmbBx;
        internal Label label14;
        internal ComboBox yMicro_CmbBx;
        internal Label label30;
        internal ComboBox yCurrent_CmbBx;
        internal Label label31;
        internal Label label32;
        internal TextBox yHomeRange_TxtBx;
        internal TextBox yHomePos_TxtBx;
        internal CheckBox yShutter_ChkBx;
        internal CheckBox yRev_ChkBx;

        internal TabItem paTab;
        internal Grid mtrPa_Grid;
        internal CheckBox paEnable_ChkBx;
        internal CheckBox paEncoder_ChkBx;
        internal CheckBox paHome_ChkBx;
        internal Label label33;
        internal TextBox paSpeed_TxtBx;
        internal Label label34;
        internal ComboBox paChan_CmbBx;
        internal Label label35;
        internal ComboBox paBoard_CmbBx;
        internal Label label36;
        internal ComboBox paMicro_CmbBx;
        internal Label label37;
        internal ComboBox paCurrent_CmbBx;
        internal Label label38;
        internal Label label39;
        internal TextBox paHomeRange_TxtBx;
        internal TextBox paHomePos_TxtBx;
        internal CheckBox paShutter_ChkBx;
        internal CheckBox paRev_ChkBx;

        /// <summary>
        /// These three tabs use different field name stems from the motors above. They are still
        /// wired to the same shared handlers and stacked in the same order.
        /// </summary>
        internal TabItem genMtr1Tab;
        internal Grid mtrG1_Grid;
        internal CheckBox genMtr1Enable_ChkBx;
        internal CheckBox genMtr1Encoder_ChkBx;
        internal CheckBox genMtr1HomeSw_ChkBx;
        internal Label label40;
        internal TextBox genMtr1SpdDiv_TxtBx;
        internal Label label41;
        internal ComboBox genMtr1Chan_CmbBx;
        internal Label label42;
        internal ComboBox genMtr1BrdId_CmbBx;
        internal Label label43;
        internal ComboBox genMtr1Micro_CmbBx;
        internal Label label44;
        internal ComboBox genMtr1Cur_CmbBx;
        internal Label label45;
        internal Label label46;
        internal TextBox genMtr1HmRng_TxtBx;
        internal TextBox genMtr1HmPos_TxtBx;
        internal CheckBox genMtr1Shutter_ChkBx;
        internal CheckBox genMtr1Rev_ChkBx;

        internal TabItem genMtr2Tab;
        internal Grid mtrG2_Grid;
        internal CheckBox genMtr2En_ChkBx;
        internal CheckBox genMtr2Encode_ChkBx;
        internal CheckBox genMtr2HmSw_ChkBx;
        internal Label label47;
        internal TextBox genMtr2SpDiv_TxtBx;
        internal Label label48;
        internal ComboBox genMtr2Chan_CmbBx;
        internal Label label49;
        internal ComboBox genMtr2BrdId_CmbBx;
        internal Label label50;
        internal ComboBox genMtr2Micro_CmbBx;
        internal Label label51;
        internal ComboBox genMtr2Cur_CmbBx;
        internal Label label52;
        internal Label label53;
        internal TextBox genMtr2HmRng_TxtBx;
        internal TextBox genMtr2HmPos_TxtBx;
        internal CheckBox genMtr2Shutter_ChkBx;
        internal CheckBox genMtr2Rev_ChkBx;

        internal TabItem genMtr3_Tab;
        internal Grid mtrG3_Grid;
        internal CheckBox genMtr3En_ChkBx;
        internal CheckBox genMtr3Encode_ChkBx;
        internal CheckBox genMtr3HmSw_ChkBx;
        internal Label label54;
        internal TextBox genMtr3SpDiv_TxtBx;
        internal Label label55;
        internal ComboBox genMtr3Chan_CmbBx;
        internal Label label56;
        internal ComboBox genMtr3BrdId_CmbBx;
        internal Label label57;
        internal ComboBox genMtr3Micro_CmbBx;
        internal Label label58;
        internal ComboBox genMtr3Cur_CmbBx;
        internal Label label59;
        internal Label label60;
        internal TextBox genMtr3HmRng_TxtBx;
        internal TextBox genMtr3HmPos_TxtBx;
        internal CheckBox genMtr3Shutter_ChkBx;
        internal CheckBox genMtr3Rev_ChkBx;

        /// <summary>
        /// Must run once before any field here is read, because every field stays null until it
        /// does. A second call would build new controls and subscribe Loaded and Unloaded again, so
        /// those handlers would then run twice per event. Each motor's like control shares one
        /// handler, so a handler must use its sender to learn which motor changed. The Checked,
        /// Unchecked and SelectionChanged handlers also fire when code sets IsChecked or a
        /// selection, not only on user input.
        /// </summary>
        public void InitializeComponent()
        {
            page = this;
            page.Loaded += Page_Loaded;
            page.Unloaded += Page_Unloaded;

            main_TabControl = new TabControl();
            main_TabControl.SelectionChanged += main_TabControl_SelectionChanged;
            Content = main_TabControl;

            // Direct motor control tab
            home_Tab = new TabItem();
            Grid homeGrid = new Grid();
            homeGrid.MouseLeftButtonDown += Grid_MouseLeftButtonDown;
            home_Tab.Content = homeGrid;
            main_TabControl.Items.Add(home_Tab);

            DirectMotorControlGroup = new GroupBox();
            SelectMotorComboBox = new ComboBox();
            selMt_Lbl = new Label();
            motorIndex_Grid = new DataGrid();
            setIndexTxBx = new TextBox();
            ResetMotorIndexButton = new Button();
            ResetMotorIndexButton.Click += ResetMotorIndexButton_Click;
            CWButton = new Button();
            CWButton.Click += CWButton_Click;
            CCWButton = new Button();
            CCWButton.Click += CCWButton_Click;
            MotorMoveStepSize = new TextBox();
            textBlock2 = new TextBlock();
            label1 = new Label();
            moving_Lbl = new Label();

            paTable_Grid = new Grid();
            paPosition = new TextBox();
            paPosition.KeyDown += paPosition_KeyDown;
            label15 = new Label();
            paTable_Grid.Children.Add(Stacked(paPosition, label15));

            homeBtn = new Button();
            homeBtn.Click += homeBtn_Click;
            stop_Btn = new Button();
            stop_Btn.Click += stp_Btn_Click;

            DirectMotorControlGroup.Content = Stacked(
                SelectMotorComboBox, selMt_Lbl, motorIndex_Grid, setIndexTxBx, ResetMotorIndexButton,
                CWButton, CCWButton, MotorMoveStepSize, textBlock2, label1, moving_Lbl,
                paTable_Grid, homeBtn, stop_Btn);

            groupbox = new GroupBox();
            Shutter_Interlock_Enable_checkbox = new CheckBox();
            Shutter_Interlock_Enable_checkbox.Checked += Shutter_Interlock_Enable_checkbox_Checked;
            Shutter_Interlock_Enable_checkbox.Unchecked += Shutter_Interlock_Enable_checkbox_Unchecked;
            indexing_Btn = new Button();
            indexing_Btn.Click += indexing_Btn_Click;
            groupbox.Content = Stacked(Shutter_Interlock_Enable_checkbox, indexing_Btn);

            homeGrid.Children.Add(Stacked(DirectMotorControlGroup, groupbox));

            // Motor settings tab
            TabItem settingsTab = new TabItem();
            grid1 = new Grid();
            settingsTab.Content = grid1;
            main_TabControl.Items.Add(settingsTab);

            mtrs_TabControl = new TabControl();
            mtrs_TabControl.SelectionChanged += mtrs_TabControl_SelectionChanged;
            grid1.Children.Add(mtrs_TabControl);

            // Phase motor
            phaseTab = new TabItem();
            mtrPm_Grid = new Grid();
            mtrPm_Grid.MouseLeftButtonDown += Grid_MouseLeftButtonDown;
            pmEnable_ChkBx = new CheckBox();
            pmEnable_ChkBx.Checked += enable_CkBx_Checked;
            pmEnable_ChkBx.Unchecked += enable_CkBx_Unchecked;
            pmEncoder_ChkBx = new CheckBox();
            pmEncoder_ChkBx.Unchecked += encoder_CkBx_Unchecked;
            pmEncoder_ChkBx.Checked += encoder_CkBx_Checked;
            pmHome_ChkBx = new CheckBox();
            pmHome_ChkBx.Checked += homeSwtch_CkBx_Checked;
            pmHome_ChkBx.Unchecked += homeSwtch_CkBx_Unchecked;
            label16 = new Label();
            pmSpeed_TxtBx = new TextBox();
            pmSpeed_TxtBx.KeyDown += speedDiv_TxBx_KeyDown;
            label17 = new Label();
            pmChan_CmbBx = new ComboBox();
            pmChan_CmbBx.SelectionChanged += channel_CbBx_SelectionChanged;
            label18 = new Label();
            pmBoard_CmbBx = new ComboBox();
            pmBoard_CmbBx.SelectionChanged += boardID_CbBx_SelectionChanged;
            label19 = new Label();
            pmMicro_CmbBx = new ComboBox();
            pmMicro_CmbBx.SelectionChanged += microStep_CbBx_SelectionChanged;
            label27 = new Label();
            pmCurrent_CmbBx = new ComboBox();
            pmCurrent_CmbBx.SelectionChanged += current_CbBx_SelectionChanged;
            label28 = new Label();
            label29 = new Label();
            pmHomeRange_TxtBx = new TextBox();
            pmHomeRange_TxtBx.KeyDown += homeRange_TxtBx_KeyDown;
            pmHomePos_TxtBx = new TextBox();
            pmHomePos_TxtBx.KeyDown += homePos_TxtBx_KeyDown;
            pmShutter_ChkBx = new CheckBox();
            pmShutter_ChkBx.Unchecked += Shutter_PM_checkbox_Unchecked;
            pmShutter_ChkBx.Checked += Shutter_PM_checkbox_Checked;
            pmRev_ChkBx = new CheckBox();
            pmRev_ChkBx.Checked += reverse_CkBx_Checked;
            pmRev_ChkBx.Unchecked += reverse_CkBx_Unchecked;

            pmLimit_Grid = new Grid();
            pmLimit_Grid.MouseLeftButtonDown += Grid_MouseLeftButtonDown;
            label11 = new Label();
            pmLowLimit_TxtBx = new TextBox();
            pmLowLimit_TxtBx.KeyDown += pmLowLimit_TxtBx_KeyDown;
            label12 = new Label();
            pmHighLimit_TxtBx = new TextBox();
            pmHighLimit_TxtBx.KeyDown += pmHighLimit_TxtBx_KeyDown;
            pmLimit_Grid.Children.Add(Stacked(label11, pmLowLimit_TxtBx, label12, pmHighLimit_TxtBx));

            mtrPm_Grid.Children.Add(Stacked(
                pmEnable_ChkBx, pmEncoder_ChkBx, pmHome_ChkBx, label16, pmSpeed_TxtBx, label17, pmChan_CmbBx,
                label18, pmBoard_CmbBx, label19, pmMicro_CmbBx, label27, pmCurrent_CmbBx, label28, label29,
                pmHomeRange_TxtBx, pmHomePos_TxtBx, pmShutter_ChkBx, pmRev_ChkBx, pmLimit_Grid));
            phaseTab.Content = mtrPm_Grid;
            mtrs_TabControl.Items.Add(phaseTab);

            // Beam motor
            beamTab = new TabItem();
            mtrBs_Grid = new Grid();
            mtrBs_Grid.MouseLeftButtonDown += Grid_MouseLeftButtonDown;
            bsEnable_ChkBx = new CheckBox();
            bsEnable_ChkBx.Checked += enable_CkBx_Checked;
            bsEnable_ChkBx.Unchecked += enable_CkBx_Unchecked;
            bsEncoder_ChkBx = new CheckBox();
            bsEncoder_ChkBx.Checked += encoder_CkBx_Checked;
            bsEncoder_ChkBx.Unchecked += encoder_CkBx_Unchecked;
            bsHome_ChkBx = new CheckBox();
            bsHome_ChkBx.Checked += homeSwtch_CkBx_Checked;
            bsHome_ChkBx.Unchecked += homeSwtch_CkBx_Unchecked;
            label20 = new Label();
            bsSpeed_TxtBx = new TextBox();
            bsSpeed_TxtBx.KeyDown += speedDiv_TxBx_KeyDown;
            label21 = new Label();
            bsChan_CmbBx = new ComboBox();
            bsChan_CmbBx.SelectionChanged += channel_CbBx_SelectionChanged;
            label22 = new Label();
            bsBoard_CmbBx = new ComboBox();
            bsBoard_CmbBx.SelectionChanged += boardID_CbBx_SelectionChanged;
            label23 = new Label();
            bsMicro_CmbBx = new ComboBox();
            bsMicro_CmbBx.SelectionChanged += microStep_CbBx_SelectionChanged;
            label24 = new Label();
            bsCurrent_CmbBx = new ComboBox();
            bsCurrent_CmbBx.SelectionChanged += current_CbBx_SelectionChanged;
            label25 = new Label();
            label26 = new Label();
            bsHomeRange_TxtBx = new TextBox();
            bsHomeRange_TxtBx.KeyDown += homeRange_TxtBx_KeyDown;
            bsHomePos_TxtBx = new TextBox();
            bsHomePos_TxtBx.KeyDown += homePos_TxtBx_KeyDown;
            bsShutter_ChkBx = new CheckBox();
            bsShutter_ChkBx.Checked += Shutter_PM_checkbox_Checked;
            bsShutter_ChkBx.Unchecked += Shutter_PM_checkbox_Unchecked;
            bsRev_ChkBx = new CheckBox();
            bsRev_ChkBx.Checked += reverse_CkBx_Checked;
            bsRev_ChkBx.Unchecked += reverse_CkBx_Unchecked;
            mtrBs_Grid.Children.Add(Stacked(
                bsEnable_ChkBx, bsEncoder_ChkBx, bsHome_ChkBx, label20, bsSpeed_TxtBx, label21, bsChan_CmbBx,
                label22, bsBoard_CmbBx, label23, bsMicro_CmbBx, label24, bsCurrent_CmbBx, label25, label26,
                bsHomeRange_TxtBx, bsHomePos_TxtBx, bsShutter_ChkBx, bsRev_ChkBx));
            beamTab.Content = mtrBs_Grid;
            mtrs_TabControl.Items.Add(beamTab);

            // X motor
            xTab = new TabItem();
            mtrX_Grid = new Grid();
            mtrX_Grid.MouseLeftButtonDown += Grid_MouseLeftButtonDown;
            xEnable_ChkBx = new CheckBox();
            xEnable_ChkBx.Checked += enable_CkBx_Checked;
            xEnable_ChkBx.Unchecked += enable_CkBx_Unchecked;
            xEncoder_ChkBx = new CheckBox();
            xEncoder_ChkBx.Unchecked += encoder_CkBx_Unchecked;
            xEncoder_ChkBx.Checked += encoder_CkBx_Checked;
            xHome_ChkBx = new CheckBox();
            xHome_ChkBx.Checked += homeSwtch_CkBx_Checked;
            xHome_ChkBx.Unchecked += homeSwtch_CkBx_Unchecked;
            label2 = new Label();
            xSpeed_TxtBx = new TextBox();
            xSpeed_TxtBx.KeyDown += speedDiv_TxBx_KeyDown;
            label3 = new Label();
            xChan_CmbBx = new ComboBox();
            xChan_CmbBx.SelectionChanged += channel_CbBx_SelectionChanged;
            label4 = new Label();
            xBoard_CmbBx = new ComboBox();
            xBoard_CmbBx.SelectionChanged += boardID_CbBx_SelectionChanged;
            label5 = new Label();
            xMicro_CmbBx = new ComboBox();
            xMicro_CmbBx.SelectionChanged += microStep_CbBx_SelectionChanged;
            label6 = new Label();
            xCurrent_CmbBx = new ComboBox();
            xCurrent_CmbBx.SelectionChanged += current_CbBx_SelectionChanged;
            label7 = new Label();
            label8 = new Label();
            xHomeRange_TxtBx = new TextBox();
            xHomeRange_TxtBx.KeyDown += homeRange_TxtBx_KeyDown;
            xHomePos_TxtBx = new TextBox();
            xHomePos_TxtBx.KeyDown += homePos_TxtBx_KeyDown;
            xShutter_ChkBx = new CheckBox();
            xShutter_ChkBx.Unchecked += Shutter_PM_checkbox_Unchecked;
            xShutter_ChkBx.Checked += Shutter_PM_checkbox_Checked;
            xRev_ChkBx = new CheckBox();
            xRev_ChkBx.Checked += reverse_CkBx_Checked;
            xRev_ChkBx.Unchecked += reverse_CkBx_Unchecked;
            mtrX_Grid.Children.Add(Stacked(
                xEnable_ChkBx, xEncoder_ChkBx, xHome_ChkBx, label2, xSpeed_TxtBx, label3, xChan_CmbBx,
                label4, xBoard_CmbBx, label5, xMicro_CmbBx, label6, xCurrent_CmbBx, label7, label8,
                xHomeRange_TxtBx, xHomePos_TxtBx, xShutter_ChkBx, xRev_ChkBx));
            xTab.Content = mtrX_Grid;
            mtrs_TabControl.Items.Add(xTab);

            // Y motor
            yTab = new TabItem();
            mtrY_Grid = new Grid();
            mtrY_Grid.MouseLeftButtonDown += Grid_MouseLeftButtonDown;
            yEnable_ChkBx = new CheckBox();
            yEnable_ChkBx.Checked += enable_CkBx_Checked;
            yEnable_ChkBx.Unchecked += enable_CkBx_Unchecked;
            yEncoder_ChkBx = new CheckBox();
            yEncoder_ChkBx.Unchecked += encoder_CkBx_Unchecked;
            yEncoder_ChkBx.Checked += encoder_CkBx_Checked;
            yHome_ChkBx = new CheckBox();
            yHome_ChkBx.Checked += homeSwtch_CkBx_Checked;
            yHome_ChkBx.Unchecked += homeSwtch_CkBx_Unchecked;
            label9 = new Label();
            ySpeed_TxtBx = new TextBox();
            ySpeed_TxtBx.KeyDown += speedDiv_TxBx_KeyDown;
            label10 = new Label();
            yChan_CmbBx = new ComboBox();
            yChan_CmbBx.SelectionChanged += channel_CbBx_SelectionChanged;
            label13 = new Label();
            yBoard_CmbBx = new ComboBox();
            yBoard_CmbBx.SelectionChanged += boardID_CbBx_SelectionChanged;
            label14 = new Label();
            yMicro_CmbBx = new ComboBox();
            yMicro_CmbBx.SelectionChanged += microStep_CbBx_SelectionChanged;
            label30 = new Label();
            yCurrent_CmbBx = new ComboBox();
            yCurrent_CmbBx.SelectionChanged += current_CbBx_SelectionChanged;
            label31 = new Label();
            label32 = new Label();
            yHomeRange_TxtBx = new TextBox();
            yHomeRange_TxtBx.KeyDown += homeRange_TxtBx_KeyDown;
            yHomePos_TxtBx = new TextBox();
            yHomePos_TxtBx.KeyDown += homePos_TxtBx_KeyDown;
            yShutter_ChkBx = new CheckBox();
            yShutter_ChkBx.Unchecked += Shutter_PM_checkbox_Unchecked;
            yShutter_ChkBx.Checked += Shutter_PM_checkbox_Checked;
            yRev_ChkBx = new CheckBox();
            yRev_ChkBx.Checked += reverse_CkBx_Checked;
            yRev_ChkBx.Unchecked += reverse_CkBx_Unchecked;
            mtrY_Grid.Children.Add(Stacked(
                yEnable_ChkBx, yEncoder_ChkBx, yHome_ChkBx, label9, ySpeed_TxtBx, label10, yChan_CmbBx,
                label13, yBoard_CmbBx, label14, yMicro_CmbBx, label30, yCurrent_CmbBx, label31, label32,
                yHomeRange_TxtBx, yHomePos_TxtBx, yShutter_ChkBx, yRev_ChkBx));
            yTab.Content = mtrY_Grid;
            mtrs_TabControl.Items.Add(yTab);

            // PA motor
            paTab = new TabItem();
            mtrPa_Grid = new Grid();
            mtrPa_Grid.MouseLeftButtonDown += Grid_MouseLeftButtonDown;
            paEnable_ChkBx = new CheckBox();
            paEnable_ChkBx.Checked += enable_CkBx_Checked;
            paEnable_ChkBx.Unchecked += enable_CkBx_Unchecked;
            paEncoder_ChkBx = new CheckBox();
            paEncoder_ChkBx.Unchecked += encoder_CkBx_Unchecked;
            paEncoder_ChkBx.Checked += encoder_CkBx_Checked;
            paHome_ChkBx = new CheckBox();
            paHome_ChkBx.Unchecked += homeSwtch_CkBx_Unchecked;
            paHome_ChkBx.Checked += homeSwtch_CkBx_Checked;
            label33 = new Label();
            paSpeed_TxtBx = new TextBox();
            paSpeed_TxtBx.KeyDown += speedDiv_TxBx_KeyDown;
            label34 = new Label();
            paChan_CmbBx = new ComboBox();
            paChan_CmbBx.SelectionChanged += channel_CbBx_SelectionChanged;
            label35 = new Label();
            paBoard_CmbBx = new ComboBox();
            paBoard_CmbBx.SelectionChanged += boardID_CbBx_SelectionChanged;
            label36 = new Label();
            paMicro_CmbBx = new ComboBox();
            paMicro_CmbBx.SelectionChanged += microStep_CbBx_SelectionChanged;
            label37 = new Label();
            paCurrent_CmbBx = new ComboBox();
            paCurrent_CmbBx.SelectionChanged += current_CbBx_SelectionChanged;
            label38 = new Label();
            label39 = new Label();
            paHomeRange_TxtBx = new TextBox();
            paHomeRange_TxtBx.KeyDown += homeRange_TxtBx_KeyDown;
            paHomePos_TxtBx = new TextBox();
            paHomePos_TxtBx.KeyDown += homePos_TxtBx_KeyDown;
            paShutter_ChkBx = new CheckBox();
            paShutter_ChkBx.Checked += Shutter_PM_checkbox_Checked;
            paShutter_ChkBx.Unchecked += Shutter_PM_checkbox_Unchecked;
            paRev_ChkBx = new CheckBox();
            paRev_ChkBx.Checked += reverse_CkBx_Checked;
            paRev_ChkBx.Unchecked += reverse_CkBx_Unchecked;
            mtrPa_Grid.Children.Add(Stacked(
                paEnable_ChkBx, paEncoder_ChkBx, paHome_ChkBx, label33, paSpeed_TxtBx, label34, paChan_CmbBx,
                label35, paBoard_CmbBx, label36, paMicro_CmbBx, label37, paCurrent_CmbBx, label38, label39,
                paHomeRange_TxtBx, paHomePos_TxtBx, paShutter_ChkBx, paRev_ChkBx));
            paTab.Content = mtrPa_Grid;
            mtrs_TabControl.Items.Add(paTab);

            // General motor 1
            genMtr1Tab = new TabItem();
            mtrG1_Grid = new Grid();
            genMtr1Enable_ChkBx = new CheckBox();
            genMtr1Enable_ChkBx.Checked += enable_CkBx_Checked;
            genMtr1Enable_ChkBx.Unchecked += enable_CkBx_Unchecked;
            genMtr1Encoder_ChkBx = new CheckBox();
            genMtr1Encoder_ChkBx.Checked += encoder_CkBx_Checked;
            genMtr1Encoder_ChkBx.Unchecked += encoder_CkBx_Unchecked;
            genMtr1HomeSw_ChkBx = new CheckBox();
            genMtr1HomeSw_ChkBx.Checked += homeSwtch_CkBx_Checked;
            genMtr1HomeSw_ChkBx.Unchecked += homeSwtch_CkBx_Unchecked;
            label40 = new Label();
            genMtr1SpdDiv_TxtBx = new TextBox();
            genMtr1SpdDiv_TxtBx.KeyDown += speedDiv_TxBx_KeyDown;
            label41 = new Label();
            genMtr1Chan_CmbBx = new ComboBox();
            genMtr1Chan_CmbBx.SelectionChanged += channel_CbBx_SelectionChanged;
            label42 = new Label();
            genMtr1BrdId_CmbBx = new ComboBox();
            genMtr1BrdId_CmbBx.SelectionChanged += boardID_CbBx_SelectionChanged;
            label43 = new Label();
            genMtr1Micro_CmbBx = new ComboBox();
            genMtr1Micro_CmbBx.SelectionChanged += microStep_CbBx_SelectionChanged;
            label44 = new Label();
            genMtr1Cur_CmbBx = new ComboBox();
            genMtr1Cur_CmbBx.SelectionChanged += current_CbBx_SelectionChanged;
            label45 = new Label();
            label46 = new Label();
            genMtr1HmRng_TxtBx = new TextBox();
            genMtr1HmRng_TxtBx.KeyDown += homeRange_TxtBx_KeyDown;
            genMtr1HmPos_TxtBx = new TextBox();
            genMtr1HmPos_TxtBx.KeyDown += homePos_TxtBx_KeyDown;
            genMtr1Shutter_ChkBx = new CheckBox();
            genMtr1Shutter_ChkBx.Checked += Shutter_PM_checkbox_Checked;
            genMtr1Shutter_ChkBx.Unchecked += Shutter_PM_checkbox_Unchecked;
            genMtr1Rev_ChkBx = new CheckBox();
            genMtr1Rev_ChkBx.Checked += reverse_CkBx_Checked;
            genMtr1Rev_ChkBx.Unchecked += reverse_CkBx_Unchecked;
            mtrG1_Grid.Children.Add(Stacked(
                genMtr1Enable_ChkBx, genMtr1Encoder_ChkBx, genMtr1HomeSw_ChkBx, label40, genMtr1SpdDiv_TxtBx,
                label41, genMtr1Chan_CmbBx, label42, genMtr1BrdId_CmbBx, label43, genMtr1Micro_CmbBx,
                label44, genMtr1Cur_CmbBx, label45, label46, genMtr1HmRng_TxtBx, genMtr1HmPos_TxtBx,
                genMtr1Shutter_ChkBx, genMtr1Rev_ChkBx));
            genMtr1Tab.Content = mtrG1_Grid;
            mtrs_TabControl.Items.Add(genMtr1Tab);

            // General motor 2
            genMtr2Tab = new TabItem();
            mtrG2_Grid = new Grid();
            genMtr2En_ChkBx = new CheckBox();
            genMtr2En_ChkBx.Checked += enable_CkBx_Checked;
            genMtr2En_ChkBx.Unchecked += enable_CkBx_Unchecked;
            genMtr2Encode_ChkBx = new CheckBox();
            genMtr2Encode_ChkBx.Checked += encoder_CkBx_Checked;
            genMtr2Encode_ChkBx.Unchecked += encoder_CkBx_Unchecked;
            genMtr2HmSw_ChkBx = new CheckBox();
            genMtr2HmSw_ChkBx.Checked += homeSwtch_CkBx_Checked;
            genMtr2HmSw_ChkBx.Unchecked += homeSwtch_CkBx_Unchecked;
            label47 = new Label();
            genMtr2SpDiv_TxtBx = new TextBox();
            genMtr2SpDiv_TxtBx.KeyDown += speedDiv_TxBx_KeyDown;
            label48 = new Label();
            genMtr2Chan_CmbBx = new ComboBox();
            genMtr2Chan_CmbBx.SelectionChanged += channel_CbBx_SelectionChanged;
            label49 = new Label();
            genMtr2BrdId_CmbBx = new ComboBox();
            genMtr2BrdId_CmbBx.SelectionChanged += boardID_CbBx_SelectionChanged;
            label50 = new Label();
            genMtr2Micro_CmbBx = new ComboBox();
            genMtr2Micro_CmbBx.SelectionChanged += microStep_CbBx_SelectionChanged;
            label51 = new Label();
            genMtr2Cur_CmbBx = new ComboBox();
            genMtr2Cur_CmbBx.SelectionChanged += current_CbBx_SelectionChanged;
            label52 = new Label();
            label53 = new Label();
            genMtr2HmRng_TxtBx = new TextBox();
            genMtr2HmRng_TxtBx.KeyDown += homeRange_TxtBx_KeyDown;
            genMtr2HmPos_TxtBx = new TextBox();
            genMtr2HmPos_TxtBx.KeyDown += homePos_TxtBx_KeyDown;
            genMtr2Shutter_ChkBx = new CheckBox();
            genMtr2Shutter_ChkBx.Checked += Shutter_PM_checkbox_Checked;
            genMtr2Shutter_ChkBx.Unchecked += Shutter_PM_checkbox_Unchecked;
            genMtr2Rev_ChkBx = new CheckBox();
            genMtr2Rev_ChkBx.Checked += reverse_CkBx_Checked;
            genMtr2Rev_ChkBx.Unchecked += reverse_CkBx_Unchecked;
            mtrG2_Grid.Children.Add(Stacked(
                genMtr2En_ChkBx, genMtr2Encode_ChkBx, genMtr2HmSw_ChkBx, label47, genMtr2SpDiv_TxtBx,
                label48, genMtr2Chan_CmbBx, label49, genMtr2BrdId_CmbBx, label50, genMtr2Micro_CmbBx,
                label51, genMtr2Cur_CmbBx, label52, label53, genMtr2HmRng_TxtBx, genMtr2HmPos_TxtBx,
                genMtr2Shutter_ChkBx, genMtr2Rev_ChkBx));
            genMtr2Tab.Content = mtrG2_Grid;
            mtrs_TabControl.Items.Add(genMtr2Tab);

            // General motor 3
            genMtr3_Tab = new TabItem();
            mtrG3_Grid = new Grid();
            genMtr3En_ChkBx = new CheckBox();
            genMtr3En_ChkBx.Checked += enable_CkBx_Checked;
            genMtr3En_ChkBx.Unchecked += enable_CkBx_Unchecked;
            genMtr3Encode_ChkBx = new CheckBox();
            genMtr3Encode_ChkBx.Checked += encoder_CkBx_Checked;
            genMtr3Encode_ChkBx.Unchecked += encoder_CkBx_Unchecked;
            genMtr3HmSw_ChkBx = new CheckBox();
            genMtr3HmSw_ChkBx.Checked += homeSwtch_CkBx_Checked;
            genMtr3HmSw_ChkBx.Unchecked += homeSwtch_CkBx_Unchecked;
            label54 = new Label();
            genMtr3SpDiv_TxtBx = new TextBox();
            genMtr3SpDiv_TxtBx.KeyDown += speedDiv_TxBx_KeyDown;
            label55 = new Label();
            genMtr3Chan_CmbBx = new ComboBox();
            genMtr3Chan_CmbBx.SelectionChanged += channel_CbBx_SelectionChanged;
            label56 = new Label();
            genMtr3BrdId_CmbBx = new ComboBox();
            genMtr3BrdId_CmbBx.SelectionChanged += boardID_CbBx_SelectionChanged;
            label57 = new Label();
            genMtr3Micro_CmbBx = new ComboBox();
            genMtr3Micro_CmbBx.SelectionChanged += microStep_CbBx_SelectionChanged;
            label58 = new Label();
            genMtr3Cur_CmbBx = new ComboBox();
            genMtr3Cur_CmbBx.SelectionChanged += current_CbBx_SelectionChanged;
            label59 = new Label();
            label60 = new Label();
            genMtr3HmRng_TxtBx = new TextBox();
            genMtr3HmRng_TxtBx.KeyDown += homeRange_TxtBx_KeyDown;
            genMtr3HmPos_TxtBx = new TextBox();
            genMtr3HmPos_TxtBx.KeyDown += homePos_TxtBx_KeyDown;
            genMtr3Shutter_ChkBx = new CheckBox();
            genMtr3Shutter_ChkBx.Checked += Shutter_PM_checkbox_Checked;
            genMtr3Shutter_ChkBx.Unchecked += Shutter_PM_checkbox_Unchecked;
            genMtr3Rev_ChkBx = new CheckBox();
            genMtr3Rev_ChkBx.Checked += reverse_CkBx_Checked;
            genMtr3Rev_ChkBx.Unchecked += reverse_CkBx_Unchecked;
            mtrG3_Grid.Children.Add(Stacked(
                genMtr3En_ChkBx, genMtr3Encode_ChkBx, genMtr3HmSw_ChkBx, label54, genMtr3SpDiv_TxtBx,
                label55, genMtr3Chan_CmbBx, label56, genMtr3BrdId_CmbBx, label57, genMtr3Micro_CmbBx,
                label58, genMtr3Cur_CmbBx, label59, label60, genMtr3HmRng_TxtBx, genMtr3HmPos_TxtBx,
                genMtr3Shutter_ChkBx, genMtr3Rev_ChkBx));
            genMtr3_Tab.Content = mtrG3_Grid;
            mtrs_TabControl.Items.Add(genMtr3_Tab);
        }

        /// <summary>
        /// Wraps the given elements in a new StackPanel in argument order, which is top to bottom
        /// with the default vertical orientation. An element can have only one parent panel.
        /// Passing a control that is already placed elsewhere therefore makes the Children.Add call
        /// throw.
        /// </summary>
        private static StackPanel Stacked(params UIElement[] children)
        {
            // Each call makes a fresh panel, so every caller gets its own container to put into a
            // Grid or GroupBox.
            StackPanel stack = new StackPanel();
            foreach (UIElement child in children)
            {
                // Children keep the order in which they are added. For example,
                // Stacked(paPosition, label15) puts the text box above the label.
                stack.Children.Add(child);
            }
            // An empty argument list gives back an empty panel rather than null.
            return stack;
        }
    }
}
