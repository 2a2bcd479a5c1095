#define AUTOTRACK


using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Windows.Threading;
using LaserGUI817.DataModels;
using static LaserGUI817.ControlClasses._Controller;

namespace LaserGUI817.ControlClasses
{
    public class SHGAutoTrackingControl
    {
        public static int MaxCrystals = 3;
        private const int MaxMotorIndex = 65000;
        private const int MinMotorIndex = 1000;
        private const int IndexRange = MaxMotorIndex - MinMotorIndex;
        private enum Stages { Tune, Home, Unlock, Lock, ChangeXtal, Update };

        private static SHGAutoTrackingControl shgAutoControl;

        private _Controller.BeamSepMotorFunctions beam_control = CMD_CTRL.BeamMotorFunctions;
        private _Controller.PhaseMatchMotorFunctions phase_control = CMD_CTRL.PhaseMotorFunctions;
        private _Controller.MotorFunctions gen_mtr_control = CMD_CTRL.MtrFunctions;
        private _Controller.Power_Functions pwr_controls = CMD_CTRL.POWER_Functions;

        private WaveLenthTuningControl wavelengthControl;
        private DispatcherTimer tuning_timer, resetTimer;

        private struct TuningStruct
        {
            private Stages stage;
            private double wavelength;
            private double homewave;
            private double scale;
            private int range;
            public TuningStruct(Stages stage, double wavelength, double homewave, double scale, int range)
            {
                this.stage = stage;
                this.wavelength = wavelength;
                this.homewave = homewave;
                this.scale = scale;
                this.range = range;
            }
            public Stages Stage { get { return stage; } }
            public double Wavelength { get { return wavelength; } }
            public double HomeWavelength { get { return homewave; } }
            public double Scale { get { return scale; } }
            public int Range { get { return range; } }
        }
        private TuningStruct last_stage, last_tuned;
        private int wait;
        private Queue<TuningStruct> tuning_Q;
        private bool waitToReset = true;

        /***********AUTOTRACK CONTROLS******************/

        private SHGAutoTrack_Data shgAutoData;
        public SHGAutoTrack_Data SHGAutoData { get { return shgAutoData; } }


        private TextBox currentindex, currentoffset, currentoffsethigh, homeposition, homeoffset, homeoffsethigh, currentRange;

        private List<List<TextBox>> listofTextBoxes;

        private List<TextBox> xtal1_TB_list;
        private TextBox xtal1_min_wl_high, xtal1_min_wl_low,
                        xtal1_mid_wl_high, xtal1_mid_wl_low,
                        xtal1_max_wl_high, xtal1_max_wl_low,
                        xtal1_homea_high, xtal1_homea_low,
                        xtal1_homeb_high, xtal1_homeb_low;

        private List<TextBox> xtal2_TB_list;
        private TextBox xtal2_min_wl_high, xtal2_min_wl_low,
                        xtal2_mid_wl_high, xtal2_mid_wl_low,
                        xtal2_max_wl_high, xtal2_max_wl_low,
                        xtal2_homea_high, xtal2_homea_low,
                        xtal2_homeb_high, xtal2_homeb_low;

        private List<TextBox> xtal3_TB_list;
        private TextBox xtal3_min_wl_high, xtal3_min_wl_low,
                        xtal3_mid_wl_high, xtal3_mid_wl_low,
                        xtal3_max_wl_high, xtal3_max_wl_low,
                        xtal3_homea_high, xtal3_homea_low,
                        xtal3_homeb_high, xtal3_homeb_low;

        private List<TextBox> xtal4_TB_list;
        private TextBox xtal4_min_wl_high, xtal4_min_wl_low,
                        xtal4_mid_wl_high, xtal4_mid_wl_low,
                        xtal4_max_wl_high, xtal4_max_wl_low,
                        xtal4_homea_high, xtal4_homea_low,
                        xtal4_homeb_high, xtal4_homeb_low;

        private List<TextBox> xtal5_TB_list;
        private TextBox xtal5_min_wl_high, xtal5_min_wl_low,
                        xtal5_mid_wl_high, xtal5_mid_wl_low,
                        xtal5_max_wl_high, xtal5_max_wl_low,
                        xtal5_homea_high, xtal5_homea_low,
                        xtal5_homeb_high, xtal5_homeb_low;

        private List<TextBox> xtal6_TB_list;
        private TextBox xtal6_min_wl_high, xtal6_min_wl_low,
                        xtal6_mid_wl_high, xtal6_mid_wl_low,
                        xtal6_max_wl_high, xtal6_max_wl_low,
                        xtal6_homea_high, xtal6_homea_low,
                        xtal6_homeb_high, xtal6_homeb_low;

        private TextBox xtal1_scale, xtal2_scale, xtal3_scale,
            xtal4_scale, xtal5_scale, xtal6_scale,
            xtal1_scale_low, xtal2_scale_low, xtal3_scale_low,
            xtal4_scale_low, xtal5_scale_low, xtal6_scale_low;
        private List<TextBox> scale_TB_list;

        #region getters and setters
        public WaveLenthTuningControl WaveControl { set { wavelengthControl = value; } }
        #endregion

        #region autotracking control

        public void Reset()
        {
            shgAutoData.Reset();
            waitToReset = true;
            tuning_timer.Stop();
            resetTimer.Stop();
            tuning_Q.Clear();
            wait = 0;
        }


        public static SHGAutoTrackingControl AutoTrackControl
        {
            get
            {
                if (shgAutoControl == null)
                {
                    shgAutoControl = new SHGAutoTrackingControl();
                }
                return shgAutoControl;
            }
        }



        private SHGAutoTrackingControl()
        {
            shgAutoData = new SHGAutoTrack_Data();
            shgAutoData.NoCrystals = MaxCrystals;
            tuning_Q = new Queue<TuningStruct>();
            shgAutoData.MinIndexAllowed = SHGAutoTrackingControl.MinMotorIndex;
            shgAutoData.MaxIndexAllowed = SHGAutoTrackingControl.MaxMotorIndex;

            tuning_timer = new DispatcherTimer();
            tuning_timer.Interval = new TimeSpan(0,0,1);
            tuning_timer.Tick += tuning_timer_Tick;
            resetTimer = new DispatcherTimer();
            resetTimer.Interval = new TimeSpan(0, 0, 1);
            resetTimer.Tick += resetTimer_Tick;

            #region all the textboxes
            currentindex = new TextBox();
            currentindex.TextChanged += currentindex_TextChanged;
            currentoffset = new TextBox();
            currentoffset.TextChanged += currentoffset_TextChanged;
            currentoffsethigh = new TextBox();
            currentoffsethigh.TextChanged += currentoffsethigh_TextChanged;
            homeposition = new TextBox();
            homeposition.TextChanged += homeposition_TextChanged;
            homeoffset = new TextBox();
            homeoffset.TextChanged += homeoffset_TextChanged;
            homeoffsethigh = new TextBox();
            homeoffsethigh.TextChanged += homeoffsethigh_TextChanged;
            currentRange = new TextBox();
            currentRange.TextChanged += currentRange_TextChanged;

            xtal1_min_wl_high = new TextBox();
            xtal1_min_wl_low = new TextBox();
            xtal1_mid_wl_high = new TextBox();
            xtal1_mid_wl_low = new TextBox();
            xtal1_max_wl_high = new TextBox();
            xtal1_max_wl_low = new TextBox();
            xtal1_homea_high = new TextBox();
            xtal1_homea_low = new TextBox();
            xtal1_homeb_high = new TextBox();
            xtal1_homeb_low = new TextBox();
            xtal1_scale = new TextBox();
            xtal1_scale_low = new TextBox();

            xtal1_min_wl_high.TextChanged += xtal1_min_wl_high_TextChanged;
            xtal1_min_wl_low.TextChanged += xtal1_min_wl_low_TextChanged;
            xtal1_mid_wl_high.TextChanged += xtal1_mid_wl_high_TextChanged;
            xtal1_mid_wl_low.TextChanged += xtal1_mid_wl_low_TextChanged;
            xtal1_max_wl_high.TextChanged += xtal1_max_wl_high_TextChanged;
            xtal1_max_wl_low.TextChanged += xtal1_max_wl_low_TextChanged;
            xtal1_homea_high.TextChanged += xtal1_homea_high_TextChanged;
            xtal1_homea_low.TextChanged += xtal1_homea_low_TextChanged;
            xtal1_homeb_high.TextChanged += xtal1_homeb_high_TextChanged;
            xtal1_homeb_low.TextChanged += xtal1_homeb_low_TextChanged;
            xtal1_scale.TextChanged += xtal1_slope_TextChanged;
            xtal1_scale_low.TextChanged += xtal1_scale_low_TextChanged;


            xtal2_min_wl_high = new TextBox();
            xtal2_min_wl_low = new TextBox();
            xtal2_mid_wl_high = new TextBox();
            xtal2_mid_wl_low = new TextBox();
            xtal2_max_wl_high = new TextBox();
            xtal2_max_wl_low = new TextBox();
            xtal2_homea_high = new TextBox();
            xtal2_homea_low = new TextBox();
            xtal2_homeb_high = new TextBox();
            xtal2_homeb_low = new TextBox();
            xtal2_scale = new TextBox();
            xtal2_scale_low = new TextBox();

            xtal2_min_wl_high.TextChanged += xtal2_min_wl_high_TextChanged;
            xtal2_min_wl_low.TextChanged += xtal2_min_wl_low_TextChanged;
            xtal2_mid_wl_high.TextChanged += xtal2_mid_wl_high_TextChanged;
            xtal2_mid_wl_low.TextChanged += xtal2_mid_wl_low_TextChanged;
            xtal2_max_wl_high.TextChanged += xtal2_max_wl_high_TextChanged;
            xtal2_max_wl_low.TextChanged += xtal2_max_wl_low_TextChanged;
            xtal2_homea_high.TextChanged += xtal2_homea_high_TextChanged;
            xtal2_homea_low.TextChanged += xtal2_homea_low_TextChanged;
            xtal2_homeb_high.TextChanged += xtal2_homeb_high_TextChanged;
            xtal2_homeb_low.TextChanged += xtal2_homeb_low_TextChanged;
            xtal2_scale.TextChanged += xtal2_slope_TextChanged;
            xtal2_scale_low.TextChanged += xtal2_scale_low_TextChanged;

            xtal3_min_wl_high = new TextBox();
            xtal3_min_wl_low = new TextBox();
            xtal3_mid_wl_high = new TextBox();
            xtal3_mid_wl_low = new TextBox();
            xtal3_max_wl_high = new TextBox();
            xtal3_max_wl_low = new TextBox();
            xtal3_homea_high = new TextBox();
            xtal3_homea_low = new TextBox();
            xtal3_homeb_high = new TextBox();
            xtal3_homeb_low = new TextBox();
            xtal3_scale = new TextBox();
            xtal3_scale_low = new TextBox();

            xtal3_min_wl_high.TextChanged += xtal3_min_wl_high_TextChanged;
            xtal3_min_wl_low.TextChanged += xtal3_min_wl_low_TextChanged;
            xtal3_mid_wl_high.TextChanged += xtal3_mid_wl_high_TextChanged;
            xtal3_mid_wl_low.TextChanged += xtal3_mid_wl_low_TextChanged;
            xtal3_max_wl_high.TextChanged += xtal3_max_wl_high_TextChanged;
            xtal3_max_wl_low.TextChanged += xtal3_max_wl_low_TextChanged;
            xtal3_homea_high.TextChanged += xtal3_homea_high_TextChanged;
            xtal3_homea_low.TextChanged += xtal3_homea_low_TextChanged;
            xtal3_homeb_high.TextChanged += xtal3_homeb_high_TextChanged;
            xtal3_homeb_low.TextChanged += xtal3_homeb_low_TextChanged;
            xtal3_scale.TextChanged += xtal3_slope_TextChanged;
            xtal3_scale_low.TextChanged += xtal3_scale_low_TextChanged;

            xtal4_min_wl_high = new TextBox();
            xtal4_min_wl_low = new TextBox();
            xtal4_mid_wl_high = new TextBox();
            xtal4_mid_wl_low = new TextBox();
            xtal4_max_wl_high = new TextBox();
            xtal4_max_wl_low = new TextBox();
            xtal4_homea_high = new TextBox();
            xtal4_homea_low = new TextBox();
            xtal4_homeb_high = new TextBox();
            xtal4_homeb_low = new TextBox();
            xtal4_scale = new TextBox();
            xtal4_scale_low = new TextBox();

            xtal4_min_wl_high.TextChanged += xtal4_min_wl_high_TextChanged;
            xtal4_min_wl_low.TextChanged += xtal4_min_wl_low_TextChanged;
            xtal4_mid_wl_high.TextChanged += xtal4_mid_wl_high_TextChanged;
            xtal4_mid_wl_low.TextChanged += xtal4_mid_wl_low_TextChanged;
            xtal4_max_wl_high.TextChanged += xtal4_max_wl_high_TextChanged;
            xtal4_max_wl_low.TextChanged += xtal4_max_wl_low_TextChanged;
            xtal4_homea_high.TextChanged += xtal4_homea_high_TextChanged;
            xtal4_homea_low.TextChanged += xtal4_homea_low_TextChanged;
            xtal4_homeb_high.TextChanged += xtal4_homeb_high_TextChanged;
            xtal4_homeb_low.TextChanged += xtal4_homeb_low_TextChanged;
            xtal4_scale.TextChanged += xtal4_slope_TextChanged;
            xtal4_scale_low.TextChanged += xtal4_scale_low_TextChanged;

            xtal5_min_wl_high = new TextBox();
            xtal5_min_wl_low = new TextBox();
            xtal5_mid_wl_high = new TextBox();
            xtal5_mid_wl_low = new TextBox();
            xtal5_max_wl_high = new TextBox();
            xtal5_max_wl_low = new TextBox();
            xtal5_homea_high = new TextBox();
            xtal5_homea_low = new TextBox();
            xtal5_homeb_high = new TextBox();
            xtal5_homeb_low = new TextBox();
            xtal5_scale = new TextBox();
            xtal5_scale_low = new TextBox();

            xtal5_min_wl_high.TextChanged += xtal5_min_wl_high_TextChanged;
            xtal5_min_wl_low.TextChanged += xtal5_min_wl_low_TextChanged;
            xtal5_mid_wl_high.TextChanged += xtal5_mid_wl_high_TextChanged;
            xtal5_mid_wl_low.TextChanged += xtal5_mid_wl_low_TextChanged;
            xtal5_max_wl_high.TextChanged += xtal5_max_wl_high_TextChanged;
            xtal5_max_wl_low.TextChanged += xtal5_max_wl_low_TextChanged;
            xtal5_homea_high.TextChanged += xtal5_homea_high_TextChanged;
            xtal5_homea_low.TextChanged += xtal5_homea_low_TextChanged;
            xtal5_homeb_high.TextChanged += xtal5_homeb_high_TextChanged;
            xtal5_homeb_low.TextChanged += xtal5_homeb_low_TextChanged;
            xtal5_scale.TextChanged += xtal5_slope_TextChanged;
            xtal5_scale_low.TextChanged += xtal5_scale_low_TextChanged;

            xtal6_min_wl_high = new TextBox();
            xtal6_min_wl_low = new TextBox();
            xtal6_mid_wl_high = new TextBox();
            xtal6_mid_wl_low = new TextBox();
            xtal6_max_wl_high = new TextBox();
            xtal6_max_wl_low = new TextBox();
            xtal6_homea_high = new TextBox();
            xtal6_homea_low = new TextBox();
            xtal6_homeb_high = new TextBox();
            xtal6_homeb_low = new TextBox();
            xtal6_scale = new TextBox();
            xtal6_scale_low = new TextBox();

            xtal6_min_wl_high.TextChanged += xtal6_min_wl_high_TextChanged;
            xtal6_min_wl_low.TextChanged += xtal6_min_wl_low_TextChanged;
            xtal6_mid_wl_high.TextChanged += xtal6_mid_wl_high_TextChanged;
            xtal6_mid_wl_low.TextChanged += xtal6_mid_wl_low_TextChanged;
            xtal6_max_wl_high.TextChanged += xtal6_max_wl_high_TextChanged;
            xtal6_max_wl_low.TextChanged += xtal6_max_wl_low_TextChanged;
            xtal6_homea_high.TextChanged += xtal6_homea_high_TextChanged;
            xtal6_homea_low.TextChanged += xtal6_homea_low_TextChanged;
            xtal6_homeb_high.TextChanged += xtal6_homeb_high_TextChanged;
            xtal6_homeb_low.TextChanged += xtal6_homeb_low_TextChanged;
            xtal6_scale.TextChanged += xtal6_slope_TextChanged;
            xtal6_scale_low.TextChanged += xtal6_scale_low_TextChanged;

            listofTextBoxes = new List<List<TextBox>>();
            #endregion
            scale_TB_list = new List<TextBox>();
#region scale hell
            scale_TB_list.Add(xtal1_scale);
            scale_TB_list.Add(xtal2_scale);
            scale_TB_list.Add(xtal3_scale);
            scale_TB_list.Add(xtal4_scale);
            scale_TB_list.Add(xtal5_scale);
            scale_TB_list.Add(xtal6_scale);
            scale_TB_list.Add(xtal1_scale_low);
            scale_TB_list.Add(xtal2_scale_low);
            scale_TB_list.Add(xtal3_scale_low);
            scale_TB_list.Add(xtal4_scale_low);
            scale_TB_list.Add(xtal5_scale_low);
            scale_TB_list.Add(xtal6_scale_low);
#endregion
            xtal1_TB_list = new List<TextBox>();

            #region crystal lists
            xtal1_TB_list.Add(xtal1_min_wl_high);
            xtal1_TB_list.Add(xtal1_min_wl_low);
            xtal1_TB_list.Add(xtal1_mid_wl_high);
            xtal1_TB_list.Add(xtal1_mid_wl_low);
            xtal1_TB_list.Add(xtal1_max_wl_high);
            xtal1_TB_list.Add(xtal1_max_wl_low);
            xtal1_TB_list.Add(xtal1_homea_high);
            xtal1_TB_list.Add(xtal1_homea_low);
            xtal1_TB_list.Add(xtal1_homeb_high);
            xtal1_TB_list.Add(xtal1_homeb_low);
            xtal2_TB_list = new List<TextBox>();
            xtal2_TB_list.Add(xtal2_min_wl_high);
            xtal2_TB_list.Add(xtal2_min_wl_low);
            xtal2_TB_list.Add(xtal2_mid_wl_high);
            xtal2_TB_list.Add(xtal2_mid_wl_low);
            xtal2_TB_list.Add(xtal2_max_wl_high);
            xtal2_TB_list.Add(xtal2_max_wl_low);
            xtal2_TB_list.Add(xtal2_homea_high);
            xtal2_TB_list.Add(xtal2_homea_low);
            xtal2_TB_list.Add(xtal2_homeb_high);
            xtal2_TB_list.Add(xtal2_homeb_low);
            xtal3_TB_list = new List<TextBox>();
            xtal3_TB_list.Add(xtal3_min_wl_high);
            xtal3_TB_list.Add(xtal3_min_wl_low);
            xtal3_TB_list.Add(xtal3_mid_wl_high);
            xtal3_TB_list.Add(xtal3_mid_wl_low);
            xtal3_TB_list.Add(xtal3_max_wl_high);
            xtal3_TB_list.Add(xtal3_max_wl_low);
            xtal3_TB_list.Add(xtal3_homea_high);
            xtal3_TB_list.Add(xtal3_homea_low);
            xtal3_TB_list.Add(xtal3_homeb_high);
            xtal3_TB_list.Add(xtal3_homeb_low);
            xtal4_TB_list = new List<TextBox>();
            xtal4_TB_list.Add(xtal4_min_wl_high);
            xtal4_TB_list.Add(xtal4_min_wl_low);
            xtal4_TB_list.Add(xtal4_mid_wl_high);
            xtal4_TB_list.Add(xtal4_mid_wl_low);
            xtal4_TB_list.Add(xtal4_max_wl_high);
            xtal4_TB_list.Add(xtal4_max_wl_low);
            xtal4_TB_list.Add(xtal4_homea_high);
            xtal4_TB_list.Add(xtal4_homea_low);
            xtal4_TB_list.Add(xtal4_homeb_high);
            xtal4_TB_list.Add(xtal4_homeb_low);
            xtal5_TB_list = new List<TextBox>();
            xtal5_TB_list.Add(xtal5_min_wl_high);
            xtal5_TB_list.Add(xtal5_min_wl_low);
            xtal5_TB_list.Add(xtal5_mid_wl_high);
            xtal5_TB_list.Add(xtal5_mid_wl_low);
            xtal5_TB_list.Add(xtal5_max_wl_high);
            xtal5_TB_list.Add(xtal5_max_wl_low);
            xtal5_TB_list.Add(xtal5_homea_high);
            xtal5_TB_list.Add(xtal5_homea_low);
            xtal5_TB_list.Add(xtal5_homeb_high);
            xtal5_TB_list.Add(xtal5_homeb_low);
            xtal6_TB_list = new List<TextBox>();
            xtal6_TB_list.Add(xtal6_min_wl_high);
            xtal6_TB_list.Add(xtal6_min_wl_low);
            xtal6_TB_list.Add(xtal6_mid_wl_high);
            xtal6_TB_list.Add(xtal6_mid_wl_low);
            xtal6_TB_list.Add(xtal6_max_wl_high);
            xtal6_TB_list.Add(xtal6_max_wl_low);
            xtal6_TB_list.Add(xtal6_homea_high);
            xtal6_TB_list.Add(xtal6_homea_low);
            xtal6_TB_list.Add(xtal6_homeb_high);
            xtal6_TB_list.Add(xtal6_homeb_low);

            listofTextBoxes.Add(xtal1_TB_list);
            listofTextBoxes.Add(xtal2_TB_list);
            listofTextBoxes.Add(xtal3_TB_list);
            listofTextBoxes.Add(xtal4_TB_list);
            listofTextBoxes.Add(xtal5_TB_list);
            listofTextBoxes.Add(xtal6_TB_list);
#endregion
            BindData();
        }

        #region "Textbox Changed

        //crystal 1 textboxes

        void xtal1_scale_low_TextChanged(object sender, TextChangedEventArgs e)
        {
            double y, x;
            double.TryParse(xtal1_scale.Text, out x);
            double.TryParse(xtal1_scale_low.Text, out y);
            shgAutoData.Crystals[0].Scale = string.Format("{0:0.000}", x + y / 1000.0);

        }

        void xtal1_slope_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        void xtal1_homeb_low_TextChanged(object sender, TextChangedEventArgs e)
        {
            double x, y;
            double.TryParse(xtal1_homeb_high.Text, out x);
            double.TryParse(xtal1_homeb_low.Text, out y);
            shgAutoData.Crystals[0].HomeBWavelength = string.Format("{0:0.000}", x + y / 1000.0);
        }

        void xtal1_homeb_high_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        void xtal1_homea_low_TextChanged(object sender, TextChangedEventArgs e)
        {
            double x, y;
            double.TryParse(xtal1_homea_high.Text, out x);
            double.TryParse(xtal1_homea_low.Text, out y);
            shgAutoData.Crystals[0].HomeAWavelength = string.Format("{0:0.000}", x + y / 1000.0);
        }

        void xtal1_homea_high_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        void xtal1_max_wl_low_TextChanged(object sender, TextChangedEventArgs e)
        {
            double x, y;
            double.TryParse(xtal1_max_wl_high.Text, out x);
            double.TryParse(xtal1_max_wl_low.Text, out y);
            shgAutoData.Crystals[0].MaxWavelength = string.Format("{0:0.000}", x + y / 1000.0);
        }

        void xtal1_max_wl_high_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        void xtal1_mid_wl_low_TextChanged(object sender, TextChangedEventArgs e)
        {
            double x, y;
            double.TryParse(xtal1_mid_wl_high.Text, out x);
            double.TryParse(xtal1_mid_wl_low.Text, out y);
            shgAutoData.Crystals[0].MidWavelength = string.Format("{0:0.000}", x + y / 1000.0);
        }

        void xtal1_mid_wl_high_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        void xtal1_min_wl_low_TextChanged(object sender, TextChangedEventArgs e)
        {
            double x, y;
            double.TryParse(xtal1_min_wl_high.Text, out x);
            double.TryParse(xtal1_min_wl_low.Text, out y);
            shgAutoData.Crystals[0].MinWavelength = string.Format("{0:0.000}", x + y / 1000.0);
        }

        void xtal1_min_wl_high_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        //crystal 2 textboxes


        void xtal2_scale_low_TextChanged(object sender, TextChangedEventArgs e)
        {
            double y, x;
            double.TryParse(xtal2_scale.Text, out x);
            double.TryParse(xtal2_scale_low.Text, out y);
            shgAutoData.Crystals[1].Scale = string.Format("{0:0.000}", x + y / 1000.0);
        }

        void xtal2_slope_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        void xtal2_homeb_low_TextChanged(object sender, TextChangedEventArgs e)
        {
            double x, y;
            double.TryParse(xtal2_homeb_high.Text, out x);
            double.TryParse(xtal2_homeb_low.Text, out y);
            shgAutoData.Crystals[1].HomeBWavelength = string.Format("{0:0.000}", x + y / 1000.0);
        }

        void xtal2_homeb_high_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        void xtal2_homea_low_TextChanged(object sender, TextChangedEventArgs e)
        {
            double x, y;
            double.TryParse(xtal2_homea_high.Text, out x);
            double.TryParse(xtal2_homea_low.Text, out y);
            shgAutoData.Crystals[1].HomeAWavelength = string.Format("{0:0.000}", x + y / 1000.0);
        }

        void xtal2_homea_high_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        void xtal2_max_wl_low_TextChanged(object sender, TextChangedEventArgs e)
        {
            double x, y;
            double.TryParse(xtal2_max_wl_high.Text, out x);
            double.TryParse(xtal2_max_wl_low.Text, out y);
            shgAutoData.Crystals[1].MaxWavelength = string.Format("{0:0.000}", x + y / 1000.0);
        }

        void xtal2_max_wl_high_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        void xtal2_mid_wl_low_TextChanged(object sender, TextChangedEventArgs e)
        {
            double x, y;
            double.TryParse(xtal2_mid_wl_high.Text, out x);
            double.TryParse(xtal2_mid_wl_low.Text, out y);
            shgAutoData.Crystals[1].MidWavelength = string.Format("{0:0.000}", x + y / 1000.0);
        }

        void xtal2_mid_wl_high_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        void xtal2_min_wl_low_TextChanged(object sender, TextChangedEventArgs e)
        {
            double x, y;
            double.TryParse(xtal2_min_wl_high.Text, out x);
            double.TryParse(xtal2_min_wl_low.Text, out y);
            shgAutoData.Crystals[1].MinWavelength = string.Format("{0:0.000}", x + y / 1000.0);
        }

        void xtal2_min_wl_high_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        //crystal 3 textboxes

        void xtal3_scale_low_TextChanged(object sender, TextChangedEventArgs e)
        {
            double y, x;
            double.TryParse(xtal3_scale.Text, out x);
            double.TryParse(xtal3_scale_low.Text, out y);
            shgAutoData.Crystals[2].Scale = string.Format("{0:0.000}", x + y / 1000.0);
        }

        void xtal3_slope_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        void xtal3_homeb_low_TextChanged(object sender, TextChangedEventArgs e)
        {
            double x, y;
            double.TryParse(xtal3_homeb_high.Text, out x);
            double.TryParse(xtal3_homeb_low.Text, out y);
            shgAutoData.Crystals[2].HomeBWavelength = string.Format("{0:0.000}", x + y / 1000.0);
        }

        void xtal3_homeb_high_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        void xtal3_homea_low_TextChanged(object sender, TextChangedEventArgs e)
        {
            double x, y;
            double.TryParse(xtal3_homea_high.Text, out x);
            double.TryParse(xtal3_homea_low.Text, out y);
            shgAutoData.Crystals[2].HomeAWavelength = string.Format("{0:0.000}", x + y / 1000.0);
        }

        void xtal3_homea_high_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        void xtal3_max_wl_low_TextChanged(object sender, TextChangedEventArgs e)
        {
            double x, y;
            double.TryParse(xtal3_max_wl_high.Text, out x);
            double.TryParse(xtal3_max_wl_low.Text, out y);
            shgAutoData.Crystals[2].MaxWavelength = string.Format("{0:0.000}", x + y / 1000.0);
        }

        void xtal3_max_wl_high_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        void xtal3_mid_wl_low_TextChanged(object sender, TextChangedEventArgs e)
        {
            double x, y;
            double.TryParse(xtal3_mid_wl_high.Text, out x);
            double.TryParse(xtal3_mid_wl_low.Text, out y);
            shgAutoData.Crystals[2].MidWavelength = string.Format("{0:0.000}", x + y / 1000.0);
        }

        void xtal3_mid_wl_high_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        void xtal3_min_wl_low_TextChanged(object sender, TextChangedEventArgs e)
        {
            double x, y;
            double.TryParse(xtal3_min_wl_high.Text, out x);
            double.TryParse(xtal3_min_wl_low.Text, out y);
            shgAutoData.Crystals[2].MinWavelength = string.Format("{0:0.000}", x + y / 1000.0);
        }

        void xtal3_min_wl_high_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        // crystal 4 textboxes

        void xtal4_scale_low_TextChanged(object sender, TextChangedEventArgs e)
        {
            double y, x;
            double.TryParse(xtal4_scale.Text, out x);
            double.TryParse(xtal4_scale_low.Text, out y);
            shgAutoData.Crystals[3].Scale = string.Format("{0:0.000}", x + y / 1000.0);
        }

        void xtal4_slope_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        void xtal4_homeb_low_TextChanged(object sender, TextChangedEventArgs e)
        {
            double x, y;
            double.TryParse(xtal4_homeb_high.Text, out x);
            double.TryParse(xtal4_homeb_low.Text, out y);
            shgAutoData.Crystals[3].HomeBWavelength = string.Format("{0:0.000}", x + y / 1000.0);
        }

        void xtal4_homeb_high_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        void xtal4_homea_low_TextChanged(object sender, TextChangedEventArgs e)
        {
            double x, y;
            double.TryParse(xtal4_homea_high.Text, out x);
            double.TryParse(xtal4_homea_low.Text, out y);
            shgAutoData.Crystals[3].HomeAWavelength = string.Format("{0:0.000}", x + y / 1000.0);
        }

        void xtal4_homea_high_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        void xtal4_max_wl_low_TextChanged(object sender, TextChangedEventArgs e)
        {
            double x, y;
            double.TryParse(xtal4_max_wl_high.Text, out x);
            double.TryParse(xtal4_max_wl_low.Text, out y);
            shgAutoData.Crystals[3].MaxWavelength = string.Format("{0:0.000}", x + y / 1000.0);
        }

        void xtal4_max_wl_high_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        void xtal4_mid_wl_low_TextChanged(object sender, TextChangedEventArgs e)
        {
            double x, y;
            double.TryParse(xtal4_mid_wl_high.Text, out x);
            double.TryParse(xtal4_mid_wl_low.Text, out y);
            shgAutoData.Crystals[3].MidWavelength = string.Format("{0:0.000}", x + y / 1000.0);
        }

        void xtal4_mid_wl_high_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        void xtal4_min_wl_low_TextChanged(object sender, TextChangedEventArgs e)
        {
            double x, y;
            double.TryParse(xtal4_min_wl_high.Text, out x);
            double.TryParse(xtal4_min_wl_low.Text, out y);
            shgAutoData.Crystals[3].MinWavelength = string.Format("{0:0.000}", x + y / 1000.0);
        }

        void xtal4_min_wl_high_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        //crystal 5 textboxes

        void xtal5_scale_low_TextChanged(object sender, TextChangedEventArgs e)
        {
            double y, x;
            double.TryParse(xtal5_scale.Text, out x);
            double.TryParse(xtal5_scale_low.Text, out y);
            shgAutoData.Crystals[4].Scale = string.Format("{0:0.000}", x + y / 1000.0);
        }

        void xtal5_slope_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        void xtal5_homeb_low_TextChanged(object sender, TextChangedEventArgs e)
        {
            double x, y;
            double.TryParse(xtal5_homeb_high.Text, out x);
            double.TryParse(xtal5_homeb_low.Text, out y);
            shgAutoData.Crystals[4].HomeBWavelength = string.Format("{0:0.000}", x + y / 1000.0);
        }

        void xtal5_homeb_high_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        void xtal5_homea_low_TextChanged(object sender, TextChangedEventArgs e)
        {
            double x, y;
            double.TryParse(xtal5_homea_high.Text, out x);
            double.TryParse(xtal5_homea_low.Text, out y);
            shgAutoData.Crystals[4].HomeAWavelength = string.Format("{0:0.000}", x + y / 1000.0);
        }

        void xtal5_homea_high_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        void xtal5_max_wl_low_TextChanged(object sender, TextChangedEventArgs e)
        {
            double x, y;
            double.TryParse(xtal5_max_wl_high.Text, out x);
            double.TryParse(xtal5_max_wl_low.Text, out y);
            shgAutoData.Crystals[4].MaxWavelength = string.Format("{0:0.000}", x + y / 1000.0);
        }

        void xtal5_max_wl_high_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        void xtal5_mid_wl_low_TextChanged(object sender, TextChangedEventArgs e)
        {
            double x, y;
            double.TryParse(xtal5_mid_wl_high.Text, out x);
            double.TryParse(xtal5_mid_wl_low.Text, out y);
            shgAutoData.Crystals[4].MidWavelength = string.Format("{0:0.000}", x + y / 1000.0);
        }

        void xtal5_mid_wl_high_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        void xtal5_min_wl_low_TextChanged(object sender, TextChangedEventArgs e)
        {
            double x, y;
            double.TryParse(xtal5_min_wl_high.Text, out x);
            double.TryParse(xtal5_min_wl_low.Text, out y);
            shgAutoData.Crystals[4].MinWavelength = string.Format("{0:0.000}", x + y / 1000.0);
        }

        void xtal5_min_wl_high_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        //crystal 6 textboxes

        void xtal6_scale_low_TextChanged(object sender, TextChangedEventArgs e)
        {
            double y, x;
            double.TryParse(xtal6_scale.Text, out x);
            double.TryParse(xtal6_scale_low.Text, out y);
            shgAutoData.Crystals[5].Scale = string.Format("{0:0.000}", x + y / 1000.0);
        }

        void xtal6_slope_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        void xtal6_homeb_low_TextChanged(object sender, TextChangedEventArgs e)
        {
            double x, y;
            double.TryParse(xtal6_homeb_high.Text, out x);
            double.TryParse(xtal6_homeb_low.Text, out y);
            shgAutoData.Crystals[5].HomeBWavelength = string.Format("{0:0.000}", x + y / 1000.0);
        }

        void xtal6_homeb_high_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        void xtal6_homea_low_TextChanged(object sender, TextChangedEventArgs e)
        {
            double x, y;
            double.TryParse(xtal6_homea_high.Text, out x);
            double.TryParse(xtal6_homea_low.Text, out y);
            shgAutoData.Crystals[5].HomeAWavelength = string.Format("{0:0.000}", x + y / 1000.0);
        }

        void xtal6_homea_high_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        void xtal6_max_wl_low_TextChanged(object sender, TextChangedEventArgs e)
        {
            double x, y;
            double.TryParse(xtal6_max_wl_high.Text, out x);
            double.TryParse(xtal6_max_wl_low.Text, out y);
            shgAutoData.Crystals[5].MaxWavelength = string.Format("{0:0.000}", x + y / 1000.0);
        }

        void xtal6_max_wl_high_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        void xtal6_mid_wl_low_TextChanged(object sender, TextChangedEventArgs e)
        {
            double x, y;
            double.TryParse(xtal6_mid_wl_high.Text, out x);
            double.TryParse(xtal6_mid_wl_low.Text, out y);
            shgAutoData.Crystals[5].MidWavelength = string.Format("{0:0.000}", x + y / 1000.0);
        }

        void xtal6_mid_wl_high_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        void xtal6_min_wl_low_TextChanged(object sender, TextChangedEventArgs e)
        {
            double x, y;
            double.TryParse(xtal6_min_wl_high.Text, out x);
            double.TryParse(xtal6_min_wl_low.Text, out y);
            shgAutoData.Crystals[5].MinWavelength = string.Format("{0:0.000}", x + y / 1000.0);
        }

        void xtal6_min_wl_high_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        //Others
        void currentRange_TextChanged(object sender, TextChangedEventArgs e)
        {
            ushort crystal;
            ushort.TryParse(currentRange.Text, out crystal);
            shgAutoData.CurrentRange = crystal;


        }

        void homeoffset_TextChanged(object sender, TextChangedEventArgs e)
        {
            ushort high, low;
            ushort.TryParse(homeoffsethigh.Text, out high);
            ushort.TryParse(homeoffset.Text, out low);
            string lowhex = Com_Utility.IntToHex(low);
            string highhex = Com_Utility.IntToHex(high);
            int result = Com_Utility.HexToInt(highhex + lowhex);
            if (result > 196605)
            {
                result = 0;
            }
            shgAutoData.HomeOffset = "" + result;

        }

        void homeoffsethigh_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        void homeposition_TextChanged(object sender, TextChangedEventArgs e)
        {
            ushort x;
            ushort.TryParse(homeposition.Text, out x);
            shgAutoData.HomePosition = "" + x;

        }

        void currentoffset_TextChanged(object sender, TextChangedEventArgs e)
        {
            ushort high, low;
            ushort.TryParse(currentoffsethigh.Text, out high);
            ushort.TryParse(currentoffset.Text, out low);
            string lowhex = Com_Utility.IntToHex(low);
            string highhex = Com_Utility.IntToHex(high);
            int result = Com_Utility.HexToInt(highhex + lowhex);
            if (result > 196605)
            {
                shgAutoData.Current_Offset = "0";
                return;
            }
            shgAutoData.Current_Offset ="" + result;
            phase_control.PHASE_DATA.Phase_Match_Motor.MotorOffset = result;
        }

        void currentoffsethigh_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        void currentindex_TextChanged(object sender, TextChangedEventArgs e)
        {
            ushort x;
            ushort.TryParse(currentindex.Text, out x);
            shgAutoData.Current_Index = "" + x;
        }
        #endregion

        public void EnableControls()
        {
            BindData();
            SHGAutoData.CurrentRange = SHGAutoData.CurrentRange;
        }
        /// <summary>
        /// Data Binding for Autotracking Controls
        /// </summary>
        private void BindData()
        {
            Binding myBinding = new Binding();
            myBinding.Source = phase_control.PHASE_DATA.Phase_Match_Motor;
            myBinding.Path = new PropertyPath("MotorIndex");
            myBinding.Mode = BindingMode.OneWay;
            currentindex.SetBinding(TextBox.TextProperty, myBinding);

            myBinding = new Binding();
            myBinding.Source = phase_control.PHASE_DATA.Phase_Match_Motor;
            myBinding.Path = new PropertyPath("HomePos");
            myBinding.Mode = BindingMode.OneWay;
            homeposition.SetBinding(TextBox.TextProperty, myBinding);


            myBinding = new Binding();
            myBinding.Source = beam_control.Beam_Sep_Data;
            myBinding.Path = new PropertyPath("X7");
            myBinding.Mode = BindingMode.OneWay;
            currentRange.SetBinding(TextBox.TextProperty, myBinding);

            myBinding = new Binding();
            myBinding.Source = beam_control.Beam_Sep_Data;
            myBinding.Path = new PropertyPath("X8");
            myBinding.Mode = BindingMode.OneWay;
            currentoffsethigh.SetBinding(TextBox.TextProperty, myBinding);

            myBinding = new Binding();
            myBinding.Source = beam_control.Beam_Sep_Data;
            myBinding.Path = new PropertyPath("X9");
            myBinding.Mode = BindingMode.OneWay;
            currentoffset.SetBinding(TextBox.TextProperty, myBinding);

            myBinding = new Binding();
            myBinding.Source = pwr_controls.POW_DATA;
            myBinding.Path = new PropertyPath("_8_6");
            myBinding.Mode = BindingMode.OneWay;
            homeoffsethigh.SetBinding(TextBox.TextProperty, myBinding);

            myBinding = new Binding();
            myBinding.Source = pwr_controls.POW_DATA;
            myBinding.Path = new PropertyPath("_8_7");
            myBinding.Mode = BindingMode.OneWay;
            homeoffset.SetBinding(TextBox.TextProperty, myBinding);

            int x = 8;
            for (int i = 0; i < MaxCrystals; i++)
            {
                myBinding = new Binding();
                myBinding.Source = pwr_controls.POW_DATA;
                myBinding.Path = new PropertyPath("_" + x + "_" + i);
                myBinding.Mode = BindingMode.OneWay;
                scale_TB_list[i].SetBinding(TextBox.TextProperty, myBinding);
                myBinding = new Binding();
                myBinding.Source = pwr_controls.POW_DATA;
                myBinding.Path = new PropertyPath("_" + (x + 1) + "_" + i);
                myBinding.Mode = BindingMode.OneWay;
                scale_TB_list[i + 6].SetBinding(TextBox.TextProperty, myBinding);
            }
            for (int j = 0; j < MaxCrystals; j++)
            {
                for (int i = 0; i < 10; i++)
                {
                    myBinding = new Binding();
                    myBinding.Source = pwr_controls.POW_DATA;
                    myBinding.Path = new PropertyPath("_" + (j + 2) + "_" + i);
                    myBinding.Mode = BindingMode.OneWay;
                    listofTextBoxes[j][i].SetBinding(TextBox.TextProperty, myBinding);
                }
            }
        }


        #region "set and get functions..."

        /// <summary>
        /// Sets the minimum wavelength of a crystal and writes it to the device.
        /// </summary>
        /// <param name="wavelength">value from binding</param>
        /// <param name="crystal">no crystal, (0 based index)</param>
        /// <returns></returns>
        public bool SetMinWavelength(string wavelength, ushort crystal)
        {
            int loc = 0;

            int loc1 = 1;
            
            double minwave;

            if (double.TryParse(wavelength, out minwave) && crystal < MaxCrystals)
            {
                if (minwave < 0)
                    minwave = 0;
                shgAutoData.Crystals[(int)crystal].MinWavelength = string.Format("{0:0.000}",minwave);
                crystal += 2;

                int high = (int)minwave;
                double low = (minwave * 1000) % 1000;

                pwr_controls.Power_Set_PA_Table("" + high, crystal, loc);
                pwr_controls.Power_Set_PA_Table("" + low, crystal, loc1);

                pwr_controls.Power_Get_PA_Table(crystal, loc);
                pwr_controls.Power_Get_PA_Table(crystal, loc1);
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool SetMidWavelength(string wavelength, ushort crystal)
        {
            int loc = 2;

            int loc1 = 3;

            double midwave;
            if (double.TryParse(wavelength, out midwave) && crystal < MaxCrystals)
            {
                if (midwave < 0)
                    midwave = 0;
                shgAutoData.Crystals[(int)crystal].MidWavelength = string.Format("{0:0.000}",midwave);
                crystal += 2;

                int high = (int)midwave;
                double low = (midwave * 1000) % 1000;

                pwr_controls.Power_Set_PA_Table("" + high, crystal, loc);
                pwr_controls.Power_Set_PA_Table("" + low, crystal, loc1);

                pwr_controls.Power_Get_PA_Table(crystal, loc);
                pwr_controls.Power_Get_PA_Table(crystal, loc1);
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool SetMaxWavelength(string wavelength, ushort crystal)
        {
            int loc = 4;

            int loc1 = 5;

            double maxwave;
            if (double.TryParse(wavelength, out maxwave) && crystal < MaxCrystals)
            {
                if (maxwave < 0)
                    maxwave = 0;
                shgAutoData.Crystals[(int)crystal].MaxWavelength = string.Format("{0:0.000}",maxwave);
                crystal += 2;

                int high = (int)maxwave;
                double low = (maxwave * 1000) % 1000;

                pwr_controls.Power_Set_PA_Table("" + high, crystal, loc);
                pwr_controls.Power_Set_PA_Table("" + low, crystal, loc1);

                pwr_controls.Power_Get_PA_Table(crystal, loc);
                pwr_controls.Power_Get_PA_Table(crystal, loc1);
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool SetHomeAWavelength(string wavelength, ushort crystal)
        {
            int loc = 6;

            int loc1 = 7;

            double homeawave;
            if (double.TryParse(wavelength, out homeawave) && crystal < MaxCrystals)
            {
                if (homeawave < 0)
                    homeawave = 0;
                shgAutoData.Crystals[(int)crystal].HomeAWavelength = string.Format("{0:0.000}",homeawave);
                crystal += 2;

                int high = (int)homeawave;
                double low = (homeawave * 1000) % 1000;

                pwr_controls.Power_Set_PA_Table("" + high, crystal, loc);
                pwr_controls.Power_Set_PA_Table("" + low, crystal, loc1);

                pwr_controls.Power_Get_PA_Table(crystal, loc);
                pwr_controls.Power_Get_PA_Table(crystal, loc1);
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool SetHomeBWavelength(string wavelength, ushort crystal)
        {
            int loc = 8;

            int loc1 = 9;

            double homebwave;
            if (double.TryParse(wavelength, out homebwave) && crystal < MaxCrystals)
            {
                if (homebwave < 0)
                    homebwave = 0;
                shgAutoData.Crystals[(int)crystal].HomeBWavelength = string.Format("{0:0.000}",homebwave);
                crystal += 2;

                int high = (int)homebwave;
                double low = (homebwave * 1000) % 1000;

                pwr_controls.Power_Set_PA_Table("" + high, crystal, loc);
                pwr_controls.Power_Set_PA_Table("" + low, crystal, loc1);

                pwr_controls.Power_Get_PA_Table(crystal, loc);
                pwr_controls.Power_Get_PA_Table(crystal, loc1);
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool SetScale(string scale, ushort crystal)
        {
            int loc = 8;

            double scalevalue;
            if (double.TryParse(scale, out scalevalue) && crystal < MaxCrystals)
            {
                if (scalevalue <= 0)
                    scalevalue = 0.1;
                shgAutoData.Crystals[(int)crystal].Scale = string.Format("{0:0.000}",scalevalue);
                

                int high = (int)scalevalue;
                double low = (scalevalue * 1000) % 1000;

                pwr_controls.Power_Set_PA_Table("" + high, loc, crystal);
                pwr_controls.Power_Set_PA_Table("" + low, loc + 1, crystal);

                pwr_controls.Power_Get_PA_Table(loc, crystal);
                pwr_controls.Power_Get_PA_Table(loc + 1, crystal);
                return true;

            }
            else
            {
                return false;
            }
        }

        public bool Set_Home_Position(string position)
        {
            ushort x;
            if (ushort.TryParse(position, out x))
            {
                if (x < MinMotorIndex || x > MaxMotorIndex)
                    return false;
                shgAutoData.HomePosition = position;
                phase_control.Mtr_Set_Phase_HomePosition(position);
                phase_control.Mtr_Get_Phase_HomePosition();
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool Set_Home_Offset(string offset)
        {
            int loc = 8;
            int loc1 = 6;
            int loc2 = 7;
            uint x;
            if (uint.TryParse(offset, out x))
            {
                shgAutoData.HomeOffset = offset;
                int high = 0;
                int low = 0;
                string hex7 = Com_Utility.IntToHex((int)x, Com_Utility.DATA_SIZE.DWord);

                high = Com_Utility.HexToInt(hex7.Substring(0, 4));
                low = Com_Utility.HexToInt(hex7.Substring(4));

                pwr_controls.Power_Set_PA_Table("" + high, loc, loc1);
                pwr_controls.Power_Set_PA_Table("" + low, loc, loc2);

                pwr_controls.Power_Get_PA_Table(loc, loc1);
                pwr_controls.Power_Get_PA_Table(loc, loc2);
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool Set_Current_Range(ushort range)
        {
            if (range > shgAutoData.Crystals.Count * 2)
                return false;
            shgAutoData.CurrentRange = range;
            beam_control.Mtr_Set_BeamP7_Index("" + range);
            beam_control.Mtr_Get_BeamP7_Index();
            return true;
        }

        public bool Set_Current_Index(string index)
        {
            ushort x;
            if (ushort.TryParse(index, out x))
            {
                if (x < MinMotorIndex || x > MaxMotorIndex)
                    return false;
                shgAutoData.Current_Index = index;
                phase_control.Mtr_Set_Stepper_PM_Pos_to_Index(index);
                phase_control.Mtr_Get_Stepper_Index_PM();
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool Set_Current_Offset(string offset)
        {
            uint x;
            if (uint.TryParse(offset, out x))
            {
                shgAutoData.Current_Offset = offset;
                int high = 0;
                int low = 0;
                string hex8 = Com_Utility.IntToHex((int)x, Com_Utility.DATA_SIZE.DWord);

                high = Com_Utility.HexToInt(hex8.Substring(0, 4));
                low = Com_Utility.HexToInt(hex8.Substring(4));

                beam_control.Mtr_Set_BeamP8_Index("" + high);
                beam_control.Mtr_Set_BeamP9_Index("" + low);

                beam_control.Mtr_Get_BeamP8_Index();
                beam_control.Mtr_Get_BeamP9_Index();
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion


        #region tuning
        void resetTimer_Tick(object sender, EventArgs e)
        {
            if (waitToReset)
            {
                wavelengthControl.WaveLength_Data.MotorMoving = true;
                shgAutoData.TuningComplete = false;
                shgAutoData.Lock_Controls = true;
                return;
            }
            TuneToReferenceWavelength();
            resetTimer.Stop();
        }

        void tuning_timer_Tick(object sender, EventArgs e)
        {
            gen_mtr_control.Mtr_Get_MovementStatus();
            shgAutoData.TuningComplete = false;
            wavelengthControl.WaveLength_Data.Lock_Controls = true;
            shgAutoData.MotorMoving = phase_control.PHASE_DATA.Phase_Match_Motor.Movement || phase_control.PHASE_DATA.Phase_Match_Motor.MovementTimerOn;
            shgAutoData.Current_Offset = "" + phase_control.PHASE_DATA.Phase_Match_Motor.MotorOffset;

            wavelengthControl.WaveLength_Data.MotorMoving = wavelengthControl.WaveLength_Data.MotorMoving || shgAutoData.MotorMoving;

            if (shgAutoData.MotorMoving || shgAutoData.UnlockStage || phase_control.PHASE_DATA.Phase_Match_Motor.MovementTimerOn || shgAutoData.LockStage || shgAutoData.ChangeCrystal)
                return;

            if ((wait = wait + 1) < 2)
                return;
            wait = 0;

            
            shgAutoData.Tuning = false;
            
            if (tuning_Q.Count != 0)
            {
                last_stage = tuning_Q.Dequeue();
                shgAutoData.Homing = false;
                switch (last_stage.Stage)
                {
                    case Stages.Tune:

                        last_tuned = last_stage;
                        shgAutoData.Tuning = true;
                        shgAutoData.CalcIndexChange=phase_control.PHASE_DATA.Phase_Match_Motor.StepLeftToMove =CalcIndexChange(last_stage.Wavelength, last_stage.HomeWavelength, last_stage.Scale, Convert.ToInt32(shgAutoData.Home_Total_Index), Convert.ToInt32(shgAutoData.Current_Total_Index));
                        phase_control.Mtr_Move_Motor(SHGAutoTrackingControl.MaxMotorIndex, SHGAutoTrackingControl.MinMotorIndex, phase_control.PHASE_DATA.Phase_Match_Motor.StepLeftToMove);
                        break;
                    case Stages.Home:
                        shgAutoData.Homing = true;
                        phase_control.Mtr_Set_PM_To_Home();
                        break;
                    case Stages.Unlock:
                        shgAutoData.UnlockStage = true;
                        shgAutoData.AfterTunedWavelength = last_tuned.Wavelength;
                        break;
                    case Stages.Lock:
                        shgAutoData.LockStage = true;
                        shgAutoData.AfterTunedWavelength = last_tuned.Wavelength;
                        Set_Current_Range((ushort)last_stage.Range);
                        break;
                    case Stages.ChangeXtal:
                        shgAutoData.ChangeCrystal = true;
                        shgAutoData.AfterTunedWavelength = last_stage.Wavelength;
                        break;
                    case Stages.Update:
                        Set_Current_Range((ushort)last_stage.Range);
                        Set_Current_Offset("" + phase_control.PHASE_DATA.Phase_Match_Motor.MotorOffset);
                        break;
                }
            }
            else
            {
                tuning_timer.Stop();
                waitToReset = false;
                shgAutoData.TuningComplete = true;
                shgAutoData.Lock_Controls = false;
                wavelengthControl.WaveLength_Data.Lock_Controls = false;
                return;
            }
        }

        /// <summary>
        /// Checks if the wavelength is within tuning range
        /// </summary>
        /// <param name="wavelength">wavelength to check</param>
        /// <returns>true if the wavelength lies within the range of any crystal</returns>
        public bool TargetWavelengthValid(double wavelength)
        {
            bool returns = false;
            int temp;
            for (int i = 0; i < shgAutoData.Crystals.Count; i++)
            {
                if (shgAutoData.Crystals[i].TargetWL_Within_Range(wavelength, out temp))
                {
                    returns = true;
                    break;
                }
            }
            return returns;
        }


        /// <summary>
        /// Set the shg crystals to goto a particular wavelength
        /// </summary>
        /// <param name="wavelength">user input of wavelength</param>
        public void TuneWavelengthTo(string wavelength)
        {
            shgAutoData.CurrentRange = shgAutoData.CurrentRange;

            shgAutoData.TuneWavelengthTo = wavelength;

            int range = shgAutoData.TargetRange;
            int currentrange = shgAutoData.CurrentRange;

            int xtal = shgAutoData.TargetWavelengthXtal;
            double targetwave = Convert.ToDouble(wavelength);

            double homewave = shgAutoData.TargetHomeWavelength;
            double scale = shgAutoData.TargetScale;


            bool xtalchange = shgAutoData.CrystalChangeRequired;
            bool unlock = shgAutoData.UnlockRequired;
                                            
            shgAutoData.TuningComplete = false;
            shgAutoData.Lock_Controls = true;

            if (unlock)
            {
                tuning_Q.Enqueue(new TuningStruct(Stages.Tune, shgAutoData.CurrentXtalHomeB, shgAutoData.CurrentRange_HomeWL, shgAutoData.CurrentRange_Scale, currentrange));
                tuning_Q.Enqueue(new TuningStruct(Stages.Unlock, 0, 0, 0, 0));
                if (range % 2 < currentrange % 2)
                {
                    tuning_Q.Enqueue(new TuningStruct(Stages.Tune, shgAutoData.TargetXtalHomeB, homewave, scale, range));
                }
                else
                {
                    tuning_Q.Enqueue(new TuningStruct(Stages.Tune, shgAutoData.CurrentXtalHomeA, shgAutoData.CurrentRange_HomeWL, shgAutoData.CurrentRange_Scale, range));
                }
                tuning_Q.Enqueue(new TuningStruct(Stages.Lock, 0, 0, 0, range));
            }



            tuning_Q.Enqueue(new TuningStruct(Stages.Tune, Convert.ToDouble(wavelength), homewave, scale, range));
            if (xtalchange)
            {
                tuning_Q.Enqueue(new TuningStruct(Stages.ChangeXtal, 0, 0, 0, 0));
            }
            tuning_Q.Enqueue(new TuningStruct(Stages.Update, Convert.ToDouble(wavelength), homewave, scale, range));



            wait = 2;
            tuning_timer.Start(); //start the timer that calculates the target index and moves the motor.
        }

        public void ResetWavelengthTuning()
        {
            shgAutoData.TuningComplete = false;
            shgAutoData.Lock_Controls = true;
            waitToReset = true;
            double currentwave = Convert.ToDouble(wavelengthControl.WaveLength_Data.TuneWavelengthTo);
            TuneWavelengthTo("" + Math.Round(currentwave / 2, 3));
            resetTimer.Start();

        }

        /// <summary>
        /// MUST HAVE CURRENTRANGE!
        /// </summary>
        private void TuneToReferenceWavelength()
        {
            shgAutoData.CurrentRange = shgAutoData.CurrentRange;//dont delete that line!
            int currentrange = shgAutoData.CurrentRange;
            double homewave;
            double currenthomewave;
            double currentwave = Convert.ToDouble(shgAutoData.Current_Wavelength);
            if (currentrange % 2 == 0) //A
            {
                homewave = shgAutoData.CurrentXtalHomeA;
                currenthomewave = shgAutoData.CurrentXtalHomeA;
            }
            else //B
            {
                homewave = shgAutoData.CurrentXtalHomeB;
                currenthomewave = shgAutoData.CurrentXtalHomeB;
            }

            tuning_Q.Enqueue(new TuningStruct(Stages.Tune, homewave + 5, currenthomewave, shgAutoData.CurrentRange_Scale, shgAutoData.CurrentRange));
            tuning_Q.Enqueue(new TuningStruct(Stages.Home, 0, 0, 0, 0));
            tuning_Q.Enqueue(new TuningStruct(Stages.Tune, currentwave, currenthomewave, shgAutoData.CurrentRange_Scale, shgAutoData.CurrentRange));
            tuning_Q.Enqueue(new TuningStruct(Stages.Update, currentwave, currenthomewave, shgAutoData.CurrentRange_Scale, shgAutoData.CurrentRange));

            shgAutoData.TuneWavelengthTo = shgAutoData.Current_Wavelength;

            wait = -2;
            shgAutoData.TuningComplete = false;
            tuning_timer.Start();
        }


        /// <summary>
        /// Loads the file and automatically populate textboxes with crystal data
        /// </summary>
        /// <param name="file">csv file to read</param>
        public void LoadCrystalFile(string file)
        {
            List<string[]> filelist = new List<string[]>();
            Com_Utility.ParseCSV(filelist, file);
            if (filelist.Count == 0)
                return;
            shgAutoData.NoCrystals = filelist.Count - 1;
            SHGAutoTrackingControl.MaxCrystals = filelist.Count - 1;

            double xmin, xmid, xmax, xha, xhb, xslope;
            bool xmulti;

            // The columns are those the page saves from the crystal grid, in AutoCrystal_Data's
            // property order: HomeBWith1stRange, CrystalNumber, MultipleTuningRanges, Min, Mid,
            // Max, Home A, Home B, Scale.
            for (int i = 1; i < filelist.Count && i <= 6; i++) //skip the header line of the file
            {
                double.TryParse(filelist[i][3], out xmin);
                double.TryParse(filelist[i][4], out xmid);
                double.TryParse(filelist[i][5], out xmax);
                double.TryParse(filelist[i][6], out xha);
                double.TryParse(filelist[i][7], out xhb);
                double.TryParse(filelist[i][8], out xslope);
                bool.TryParse(filelist[i][2], out xmulti);

                shgAutoData.Crystals[i - 1].MinWavelength = "" + xmin;
                shgAutoData.Crystals[i - 1].MidWavelength = "" + xmid;
                shgAutoData.Crystals[i - 1].MaxWavelength = "" + xmax;
                shgAutoData.Crystals[i - 1].HomeAWavelength = "" + xha;
                shgAutoData.Crystals[i - 1].HomeBWavelength = "" + xhb;
                shgAutoData.Crystals[i - 1].Scale = "" + xslope;
                shgAutoData.Crystals[i - 1].MultipleTuningRanges = xmulti;
            }
            BindData();
            for (int i = 0; i < shgAutoData.Crystals.Count; i++)
                shgAutoData.Crystals[i].CrystalNumber = (i + 1);
        }


        public void SetNoCrystals(int count)
        {
            MaxCrystals = count;
            shgAutoData.NoCrystals = count;
            BindData();
        }

        public static int CalcIndexChange(double wavelength, double homewavelength, double scale, int homeTotalIndex, int indexTotal)
        {
            return (int)Math.Floor((wavelength - homewavelength) * scale) + homeTotalIndex - indexTotal;
        }

        public static double CalcWavelength(double homewave, double scale, int index, int homeIndex)
        {
            return (homewave + (index - homeIndex) / scale); 
        }

        #endregion
        #endregion
    }
}
