/*
 * Builds and holds ten shared StatusWord objects whose labelled bits describe which laser
 * settings, menus and power monitors the GUI offers, and loads hex words into them by product or
 * option name. AddDataList must run first: it creates every word, registers each one with the
 * given DataLog and fills the info lines, and until then the static fields are null, so every Set
 * or Modify method would throw. SetStatusWords writes a preset row of six words chosen by name and
 * can then apply ModifyStatusWords, while the four menu and power-monitor words are each set on
 * their own through a name-to-single-bit lookup.
 */
namespace ComTalk
{
	using System;
	using global::Common;
	using DataCollector;

	public static class DataLister
	{
		#region Constants (1)

		public const string GUIVERSION = "03.02.03";

		#endregion Constants

		#region Fields (15)

		/// <summary>
		/// Each call of AddDataList builds new StatusWord objects for these fields, so a reference
		/// kept from an earlier call still points at the old object.
		/// </summary>
		public static StatusWord GuiPulseStatusWord;
		public static StatusWord GuiMotorStatusWord;
		public static StatusWord GuiOverallStatusWord;
		public static StatusWord GuiOptionStatusWord;
		public static StatusWord PolarityStatusWord;
		public static StatusWord MenuOptionStatusWord;
		public static StatusWord DiodeMenuStatusWord;
		public static StatusWord PulseMenuStatusWord;
		public static StatusWord HarmonicMenuStatusWord;
		public static StatusWord PMSelectStatusWord;

		public static bool AdvancedUserMode = false;
		public static bool SuperUserMode = false;
		public static bool FactoryMode = false;
		public static bool DeveloperMode = false;
		public static bool TemporaryKey = false;

		/// <summary>
		/// Null until AddDataList fills it with seven fixed header strings.
		/// </summary>
		public static string[] infolines;

		#endregion Fields
		#region Methods (18)

		// Public Methods (9) 

		public static void AddDataList(DataLog myDataLog)
		{
			// Each word is stored in its field before it is added to the log, so the log and the
			// Set methods act on the same object. The adding order here, with the pulse word
			// first, differs from the index order the Set methods use.
			GuiPulseStatusWord = GUIPulseSettingStatusWord();
			myDataLog.AddStatusWord(GuiPulseStatusWord);
			GuiMotorStatusWord = GUIMotorSettingsStatusWord();
			myDataLog.AddStatusWord(GuiMotorStatusWord);
			GuiOverallStatusWord = GUIOverallSettingsStatusWord();
			myDataLog.AddStatusWord(GuiOverallStatusWord);
			GuiOptionStatusWord = GUIOptionSettingsStatusWord();
			myDataLog.AddStatusWord(GuiOptionStatusWord);
			PolarityStatusWord = PolaritySettingsStatusWord();
			myDataLog.AddStatusWord(PolarityStatusWord);
			MenuOptionStatusWord = MenuOptionSettingsStatusWord();
			myDataLog.AddStatusWord(MenuOptionStatusWord);
			DiodeMenuStatusWord = DiodeMenuSettingsStatusWord();
			myDataLog.AddStatusWord(DiodeMenuStatusWord);
			PulseMenuStatusWord = PulseMenuSettingsStatusWord();
			myDataLog.AddStatusWord(PulseMenuStatusWord);
			HarmonicMenuStatusWord = HarmonicMenuSettingsStatusWord();
			myDataLog.AddStatusWord(HarmonicMenuStatusWord);
			PMSelectStatusWord = PowerMonitorStatusWord();
			myDataLog.AddStatusWord(PMSelectStatusWord);

			// Replaced on every call of AddDataList; indices run from 0 to 6.
			infolines = new string[7] { "Laser S/N:", "C/N:", "Laser Model:", "Series", "Example Optics",
                                        "Company Ltd.", "xx.xx.xx" };
		}

		public static string[] InfoLines()
		{
			// Hands back this same array rather than a copy, so a caller's writes show up here.
			// Returns null if AddDataList has not run yet.
			return infolines;
		}

		// Private Methods (7) 

		private static string[] FindStatusWords(string listname)
		{
			// Fallback row for any name not matched below, null included, since a switch on a null
			// string goes to default. Every row holds six four-character hex strings in the index
			// order SetStatusWords applies: overall, pulse, motor, option, polarity, menu option.
			string[] StatusWordstoReturn = new string[6] { "0000", "FFFF", "FFFF", "F7FF", "0000", "0000" };

			switch (listname)
			{
				// Matching is exact and case-sensitive, so "dc" gets the fallback row. Each case
				// builds a fresh array, so a caller cannot alter the table through a returned row.
				case "DC":
					StatusWordstoReturn = new string[6] { "0000", "CB05", "0000", "0831", "FE7F", "CB48" };
					return StatusWordstoReturn;
				case "DS":
					StatusWordstoReturn = new string[6] { "0000", "C70B", "0000", "4DF1", "BEFF", "EF49" };
					return StatusWordstoReturn;
				case "DM":
					StatusWordstoReturn = new string[6] { "0000", "C782", "0000", "684D", "B77F", "DF49" };
					return StatusWordstoReturn;
				case "DP10":
					StatusWordstoReturn = new string[6] { "0000", "E022", "0000", "0A21", "FE7F", "CB48" };
					return StatusWordstoReturn;
				case "DP20":
					StatusWordstoReturn = new string[6] { "0000", "E022", "0000", "4A21", "BE7F", "EF49" };
					return StatusWordstoReturn;
				case "PS":
					StatusWordstoReturn = new string[6] { "0000", "8040", "0888", "C020", "B77F", "CD5A" };
					return StatusWordstoReturn;
				case "RGL":
					StatusWordstoReturn = new string[6] { "0000", "E842", "0000", "CC31", "BEFF", "CF48" };
					return StatusWordstoReturn;
				case "RGH":
					StatusWordstoReturn = new string[6] { "0000", "FC4E", "0888", "C001", "BBCF", "EF5A" };
					return StatusWordstoReturn;
				case "SN":
					StatusWordstoReturn = new string[6] { "0000", "CC42", "0CA0", "51C3", "BFCF", "EF5A" };
					return StatusWordstoReturn;
				case "TS":
					StatusWordstoReturn = new string[6] { "0000", "C002", "CB00", "4031", "BE7F", "EF49" };
					return StatusWordstoReturn;
				// Unlike every other row and the fallback, this one puts FFFF at index 0, the
				// overall word.
				case "Developer":
					StatusWordstoReturn = new string[6] { "FFFF", "FFFF", "FFFF", "FFFF", "FFFF", "FFFF" };
					return StatusWordstoReturn;
				default:
					return StatusWordstoReturn;
			}
		}

		private static string[] StatusModifier(string modifier)
		{
			// Each row differs from all zeros only at index 2, which ModifyStatusWords applies to
			// the motor word. "1064" and any unmatched modifier both give six zero words.
			string[] StatusWordstoReturn = new string[6] { "0000", "0000", "0000", "0000", "0000", "0000" };

			switch (modifier)
			{
				case "1064":
					StatusWordstoReturn = new string[6] { "0000", "0000", "0000", "0000", "0000", "0000" };
					return StatusWordstoReturn;
				case "532":
					StatusWordstoReturn = new string[6] { "0000", "0000", "C000", "0000", "0000", "0000" };
					return StatusWordstoReturn;
				case "355":
					StatusWordstoReturn = new string[6] { "0000", "0000", "E000", "0000", "0000", "0000" };
					return StatusWordstoReturn;
				case "266":
					StatusWordstoReturn = new string[6] { "0000", "0000", "D000", "0000", "0000", "0000" };
					return StatusWordstoReturn;
				default:
					return StatusWordstoReturn;
			}
		}

		public static void ModifyStatusWords(string modifier)
		{
			string[] Modder = StatusModifier(modifier);

			// The indices map to the same six words, in the same order, as in SetStatusWords, so a
			// modifier row lines up with the preset row it adjusts. What ModifyWord does with the
			// hex string is up to StatusWord.
			GuiOverallStatusWord.ModifyWord(Modder[0]);
			GuiPulseStatusWord.ModifyWord(Modder[1]);
			GuiMotorStatusWord.ModifyWord(Modder[2]);
			GuiOptionStatusWord.ModifyWord(Modder[3]);
			PolarityStatusWord.ModifyWord(Modder[4]);
			MenuOptionStatusWord.ModifyWord(Modder[5]);
		}

		public static void SetStatusWords(string listname)
		{
			// Only six of the ten words are written here. The diode, pulse, harmonic and
			// power-monitor words keep their values and have their own Set methods below.
			string[] Setter = FindStatusWords(listname);

			GuiOverallStatusWord.Setword(Setter[0]);
			GuiPulseStatusWord.Setword(Setter[1]);
			GuiMotorStatusWord.Setword(Setter[2]);
			GuiOptionStatusWord.Setword(Setter[3]);
			PolarityStatusWord.Setword(Setter[4]);
			MenuOptionStatusWord.Setword(Setter[5]);
		}

		public static void SetStatusWords(string listname, string modifier)
		{
			string[] Setter = FindStatusWords(listname);

			GuiOverallStatusWord.Setword(Setter[0]);
			GuiPulseStatusWord.Setword(Setter[1]);
			GuiMotorStatusWord.Setword(Setter[2]);
			GuiOptionStatusWord.Setword(Setter[3]);
			PolarityStatusWord.Setword(Setter[4]);
			MenuOptionStatusWord.Setword(Setter[5]);
			// The whole preset is written first and the modifier is applied afterwards, so it acts
			// on the preset's values.
			ModifyStatusWords(modifier);
		}

		private static StatusWord GUIOverallSettingsStatusWord()
		{
			// A 16-bit word with all sixteen positions labelled. Every bit is passed false, and
			// bit 15 gets an empty label.
			StatusWord SWToReturn = new StatusWord(16);

			SWToReturn.SetBit("", 15, false);
			SWToReturn.SetBit("LDD1 Feedback", 14, false);
			SWToReturn.SetBit("SHG AutoTracking", 13, false);
			SWToReturn.SetBit("Multiple Wavelength Ranges", 12, false);
			SWToReturn.SetBit("FPK Ramp Limits", 11, false);
			SWToReturn.SetBit("Power Feedback Limits", 10, false);
			SWToReturn.SetBit("Duty Control Limits", 9, false);
			SWToReturn.SetBit("PRF Limits", 8, false);
			SWToReturn.SetBit("Diode Max Limits", 7, false);
			SWToReturn.SetBit("PM SHG Enabled", 6, false);
			SWToReturn.SetBit("PM Laser Enabled", 5, false);
			SWToReturn.SetBit("PM#4 Enabled", 4, false);
			SWToReturn.SetBit("PM#3 Enabled", 3, false);
			SWToReturn.SetBit("PM#2 Enabled", 2, false);
			SWToReturn.SetBit("PM#1 Enabled", 1, false);
			SWToReturn.SetBit("Power Feedback Enabled", 0, false);

			return SWToReturn;
		}

		private static StatusWord GUIPulseSettingStatusWord()
		{
			// All sixteen bits are passed true here, as in the motor, option and polarity words;
			// bit 0 has a placeholder label.
			StatusWord SWToReturn = new StatusWord(16);

			SWToReturn.SetBit("Pulse Settings", 15, true);
			SWToReturn.SetBit("QSW Settings", 14, true);
			SWToReturn.SetBit("PC Settings", 13, true);
			SWToReturn.SetBit("RGH Pulse Settings", 12, true);
			SWToReturn.SetBit("QSW Button", 11, true);
			SWToReturn.SetBit("PEC Settings", 10, true);
			SWToReturn.SetBit("Duty Control Settings", 9, true);
			SWToReturn.SetBit("First Pulse Kill Settings", 8, true);
			SWToReturn.SetBit("First Pulse Delay", 7, true);
			SWToReturn.SetBit("HF Sync Settings", 6, true);
			SWToReturn.SetBit("LDD1 Pulse Pump", 5, true);
			SWToReturn.SetBit("LDD2 Pulse Pump", 4, true);
			SWToReturn.SetBit("Burst Settings", 3, true);
			SWToReturn.SetBit("RGH Burst Mode", 2, true);
			SWToReturn.SetBit("PRF Settings", 1, true);
			SWToReturn.SetBit("---", 0, true);

			return SWToReturn;
		}

		private static StatusWord GUIMotorSettingsStatusWord()
		{
			// Bits 0 and 1 are placeholders; every bit starts true.
			StatusWord SWToReturn = new StatusWord(16);

			SWToReturn.SetBit("Harmonic Settings", 15, true);
			SWToReturn.SetBit("SHG Settings", 14, true);
			SWToReturn.SetBit("THG Settings", 13, true);
			SWToReturn.SetBit("FHG Settings", 12, true);
			SWToReturn.SetBit("Motor Settings", 11, true);
			SWToReturn.SetBit("Multi-Wavelength", 10, true);
			SWToReturn.SetBit("Motor Access", 9, true);
			SWToReturn.SetBit("Wavelength Tuning", 8, true);
			SWToReturn.SetBit("Indexing Information", 7, true);
			SWToReturn.SetBit("SHG Index", 6, true);
			SWToReturn.SetBit("THG Index", 5, true);
			SWToReturn.SetBit("FHG Index", 4, true);
			SWToReturn.SetBit("SESAM Index", 3, true);
			SWToReturn.SetBit("Prism Index", 2, true);
			SWToReturn.SetBit("---", 1, true);
			SWToReturn.SetBit("---", 0, true);

			return SWToReturn;
		}

		private static StatusWord GUIOptionSettingsStatusWord()
		{
			// All sixteen positions carry a named option and every one is passed true.
			StatusWord SWToReturn = new StatusWord(16);

			SWToReturn.SetBit("LDD2 Settings", 15, true);
			SWToReturn.SetBit("Chiller Settings", 14, true);
			SWToReturn.SetBit("Humidity Readout", 13, true);
			SWToReturn.SetBit("Power Monitor", 12, true);
			SWToReturn.SetBit("HomeScreen QSW", 11, true);
			SWToReturn.SetBit("Adjust Offtime", 10, true);
			SWToReturn.SetBit("DP Delay Settings", 9, true);
			SWToReturn.SetBit("HomeScreen PEC", 8, true);
			SWToReturn.SetBit("Pulse Table Access", 7, true);
			SWToReturn.SetBit("FPS Enable", 6, true);
			SWToReturn.SetBit("HomeScreen Harmonics", 5, true);
			SWToReturn.SetBit("Adjustable Phasematch", 4, true);
			SWToReturn.SetBit("Twin Pulse", 3, true);
			SWToReturn.SetBit("PIV Scaling", 2, true);
			SWToReturn.SetBit("PIV Limits", 1, true);
			SWToReturn.SetBit("HomeScreen Pulse Settings", 0, true);


			return SWToReturn;
		}

		private static StatusWord PolaritySettingsStatusWord()
		{
			// Bit 3 is a placeholder; the other fifteen bits carry named options and all start
			// true.
			StatusWord SWToReturn = new StatusWord(16);

			SWToReturn.SetBit("Diode Temp 0-35C", 15, true);
			SWToReturn.SetBit("THG temp 70-80C", 14, true);
			SWToReturn.SetBit("Shutter Interlock latch", 13, true);
			SWToReturn.SetBit("LDD OFF ramping", 12, true);
			SWToReturn.SetBit("QSW Key Enable", 11, true);
			SWToReturn.SetBit("QSW Initialization", 10, true);
			SWToReturn.SetBit("Alarm Buzz", 9, true);
			SWToReturn.SetBit("Slow Power Attenuator Table", 8, true);
			SWToReturn.SetBit("TTL1 Logic Select", 7, true);
			SWToReturn.SetBit("TTL2 Logic Select", 6, true);
			SWToReturn.SetBit("TTL1 flip logic when QSW OFF", 5, true);
			SWToReturn.SetBit("TTL2 flip logic when QSW OFF", 4, true);
			SWToReturn.SetBit("   ---   ", 3, true);
			SWToReturn.SetBit("Ext QSW freq. reverse", 2, true);
			SWToReturn.SetBit("Ext QSW gate logic reverse", 1, true);
			SWToReturn.SetBit("Ext Sync Logic Reverse", 0, true);

			return SWToReturn;
		}

		private static StatusWord MenuOptionSettingsStatusWord()
		{
			// The placeholders at 15, 14, 8, 6 and 3 start true, as do bits 9 to 11; bits 12, 13,
			// 7, 5, 4 and 0 to 2 start false. Bits 4 and 5 share one label, and bits 0 to 2 name
			// one, two or four power detectors.
			StatusWord SWToReturn = new StatusWord(16);

			SWToReturn.SetBit("   ---   ", 15, true);
			SWToReturn.SetBit("   ---   ", 14, true);
			SWToReturn.SetBit("Power Attenuator Enable", 13, false);
			SWToReturn.SetBit("Twin Pulse Setting Enable", 12, false);
			SWToReturn.SetBit("Harmonic Setting Enable", 11, true);
			SWToReturn.SetBit("Chiller Setting Enable", 10, true);
			SWToReturn.SetBit("Pulse Setting Enable", 9, true);
			SWToReturn.SetBit("   ---   ", 8, true);
			SWToReturn.SetBit("Chiller Submenu", 7, false);
			SWToReturn.SetBit("   ---   ", 6, true);
			SWToReturn.SetBit("FHG or SHG/THG", 5, false);
			SWToReturn.SetBit("FHG or SHG/THG", 4, false);
			SWToReturn.SetBit("   ---   ", 3, true);
			SWToReturn.SetBit("4 power detectors", 2, false);
			SWToReturn.SetBit("2 power detectors", 1, false);
			SWToReturn.SetBit("1 power detector", 0, false);


			return SWToReturn;
		}

		private static StatusWord DiodeMenuSettingsStatusWord()
		{
			// Created with width 16, but only positions 0 to 7 get labels, all starting false;
			// FindDiodeMenuStatusWord sets one of bits 0 to 4 at a time.
			StatusWord SWToReturn = new StatusWord(16);

			SWToReturn.SetBit("   ---   ", 7, false);
			SWToReturn.SetBit("   ---   ", 6, false);
			SWToReturn.SetBit("   ---   ", 5, false);
			SWToReturn.SetBit("RG/PS", 4, false);
			SWToReturn.SetBit("Dual Head", 3, false);
			SWToReturn.SetBit("DP", 2, false);
			SWToReturn.SetBit("DS/DM", 1, false);
			SWToReturn.SetBit("DC", 0, false);

			return SWToReturn;
		}

		private static StatusWord PulseMenuSettingsStatusWord()
		{
			// Only bits 0 to 7 are labelled, all starting false; each one matches one key in
			// FindPulseMenuStatusWord.
			StatusWord SWToReturn = new StatusWord(16);

			SWToReturn.SetBit("RGH2", 7, false);
			SWToReturn.SetBit("Dual Head", 6, false);
			SWToReturn.SetBit("Twin Pulse", 5, false);
			SWToReturn.SetBit("RGH", 4, false);
			SWToReturn.SetBit("RGL", 3, false);
			SWToReturn.SetBit("DP", 2, false);
			SWToReturn.SetBit("DM", 1, false);
			SWToReturn.SetBit("DC/DS", 0, false);

			return SWToReturn;
		}

		private static StatusWord HarmonicMenuSettingsStatusWord()
		{
			// Only bits 0 to 7 are labelled; bits 6 and 7 are placeholders that no key in
			// FindHarmonicMenuStatusWord selects.
			StatusWord SWToReturn = new StatusWord(16);

			SWToReturn.SetBit("   ---   ", 7, false);
			SWToReturn.SetBit("   ---   ", 6, false);
			SWToReturn.SetBit("Ti:sapphire", 5, false);
			SWToReturn.SetBit("5HG (DC/DS)", 4, false);
			SWToReturn.SetBit("4HG (DS)", 3, false);
			SWToReturn.SetBit("4HG (DC)", 2, false);
			SWToReturn.SetBit("THG", 1, false);
			SWToReturn.SetBit("SHG", 0, false);

			return SWToReturn;
		}

		public static void SetDiodeMenustatusWord(string listname)
		{
			// Throws a NullReferenceException if AddDataList has not run yet.
			DiodeMenuStatusWord.Setword(FindDiodeMenuStatusWord(listname));
		}

		private static string FindDiodeMenuStatusWord(string listname)
		{
			// Read as hex, each result has exactly one bit set, at the position labelled for that
			// name in DiodeMenuSettingsStatusWord. For example, "DC" gives 0001, bit 0 labelled
			// DC, and "RG-PS" gives 0010, bit 4 labelled RG/PS. Keys use hyphens where the labels
			// use slashes, and any other name clears the word to 0000.
			switch (listname)
			{
				case "DC":
					return "0001";
				case "DS-DM":
					return "0002";
				case "DP":
					return "0004";
				case "Dual Head":
					return "0008";
				case "RG-PS":
					return "0010";
				default:
					return "0000";
			}
		}

		public static void SetPulseMenustatusWord(string listname)
		{
			PulseMenuStatusWord.Setword(FindPulseMenuStatusWord(listname));
		}

		private static string FindPulseMenuStatusWord(string listname)
		{
			// Same one-bit scheme as the diode lookup, covering bits 0 to 7: "RGL" gives 0008,
			// which is bit 3 labelled RGL, and "RGH2" gives 0080, which is bit 7.
			switch (listname)
			{
				case "DC-DS":
					return "0001";
				case "DM":
					return "0002";
				case "DP":
					return "0004";
				case "RGL":
					return "0008";
				case "RGH":
					return "0010";
				case "Twin Pulse":
					return "0020";
				case "Dual Head":
					return "0040";
				case "RGH2":
					return "0080";
				default:
					return "0000";
			}
		}

		public static void SetHarmonicMenustatusWord(string listname)
		{
			HarmonicMenuStatusWord.Setword(FindHarmonicMenuStatusWord(listname));
		}

		private static string FindHarmonicMenuStatusWord(string listname)
		{
			// "TS" gives 0020, bit 5, which carries the label Ti:sapphire. "4HG-DC" and "4HG-DS"
			// go to bits 2 and 3, matching their labels.
			switch (listname)
			{
				case "SHG":
					return "0001";
				case "THG":
					return "0002";
				case "4HG-DC":
					return "0004";
				case "4HG-DS":
					return "0008";
				case "5HG-DCDS":
					return "0010";
				case "TS":
					return "0020";
				default:
					return "0000";
			}
		}

		public static void SetPowerMonitorStatusWord(string listname)
		{
			PMSelectStatusWord.Setword(FindPMStatusWord(listname));
		}

		private static StatusWord PowerMonitorStatusWord()
		{
			StatusWord SWToReturn = new StatusWord(16);

			SWToReturn.SetBit("   ---   ", 7, false);
			SWToReturn.SetBit("   ---   ", 6, false);
			SWToReturn.SetBit("SP", 5, false);
			// The only bit in the four menu and monitor words that is passed true.
			SWToReturn.SetBit("LP", 4, true);
			SWToReturn.SetBit("P4", 3, false);
			SWToReturn.SetBit("P3", 2, false);
			SWToReturn.SetBit("P2", 1, false);
			SWToReturn.SetBit("P1", 0, false);

			return SWToReturn;
		}

		private static string FindPMStatusWord(string listname)
		{
			// P1 to P4 give bits 0 to 3, LP gives bit 4 and SP gives bit 5, matching the labels in
			// PowerMonitorStatusWord; an unknown name gives 0000.
			switch (listname)
			{
				case "P1":
					return "0001";
				case "P2":
					return "0002";
				case "P3":
					return "0004";
				case "P4":
					return "0008";
				case "LP":
					return "0010";
				case "SP":
					return "0020";
				default:
					return "0000";
			}
		}

		#endregion Methods
	}
}
