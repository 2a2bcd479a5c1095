/*
 * Helpers that turn hex text into decimal or character lists and back, and sum hex byte pairs into
 * a checksum. HexToNum and HexToAscii first send input through SpacedoutString, which zero-pads on
 * the left to whole groups, then strip the spaces again. So each loop can step through exactly
 * bytesize characters at a time. Output lists end with a trailing space.
 */
using System;
using System.Reflection;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using Ninject;
using Ninject.Syntax;
using System.Text.RegularExpressions;

namespace Common
{
    class CommonFunctions
    {
        /// <summary>
        /// Example: "1FF" with bytesize 2 is padded to "01FF", and the result is "1 255 ".
        /// </summary>
        public static string HexToNum(string hexstring, int bytesize)
        {
            string result = "";

            if (hexstring == "")
            {
                return result;
            }

            // Padding makes the length a multiple of bytesize, so Substring in the loop never runs
            // past the end.
            hexstring = SpacedoutString(hexstring, bytesize);
            hexstring = Stripspaces(hexstring);

            int stringlength = hexstring.Length;
            int ctr;
            int code;
            for (ctr = 0; ctr < stringlength; ctr = ctr + bytesize)
            {
                code = Convert.ToInt32(hexstring.Substring(ctr, bytesize), 16);
                result = result + code.ToString() + " ";
            }
            return result;
        }

        public static string HexToAscii(string hexstring, int bytesize)
        {
            string result = "";
            hexstring = SpacedoutString(hexstring, bytesize);
            hexstring = Stripspaces(hexstring);

            int code;
            int stringlength = hexstring.Length;
            // After padding, only an input that is empty once spaces are removed gets here.
            if (stringlength < bytesize)
                return "";
            int ctr;
            for (ctr = 0; ctr < stringlength; ctr = ctr + bytesize)
            {
                code = Convert.ToInt32(hexstring.Substring(ctr, bytesize), 16);
                // Zero-valued groups are dropped rather than written as a NUL character.
                if (code != 0)
                    result = result + (char)code + " ";
            }
            return result;
        }

        public static string AsciiToHex(string asciitext)
        {
            char[] values = asciitext.ToCharArray();
            string result = "";
            int length = asciitext.Length;
            int code;
            foreach (char letter in values)
            {
                code = System.Convert.ToInt32(letter);
                // Digits are uppercase with no leading zeros; for example, a newline becomes "A ".
                result = result + code.ToString("X") + " ";
            }
            return result;
        }


        public static string Stripspaces(string text)
        {
            return System.Text.RegularExpressions.Regex.Replace(text, " ", string.Empty);
        }

        public static string FormatHexCode(string hexcode)
        {
            string text = "";
            for (int i = 0; i < hexcode.Length; i++)
            {
                text += Char.ToUpper(hexcode[i]);
            }
            return text;   
        }  
        
        /// <summary>
        /// Example: "ABC" with groups of 2 needs one pad zero, so the first group is "0A" and the
        /// result is "0A BC".
        /// </summary>
        public static string SpacedoutString(string text, int textlength)
        {
            string result = "";
            string newtext = Stripspaces(text);

            int textsize = newtext.Length;
            if (textsize == 0)
                return result;
            int ctr;
            int numofpadding = 0;
            if (textsize % textlength != 0)
                numofpadding = textlength - (textsize % textlength);

            for (ctr = 0; ctr < numofpadding; ctr++)
            {
                result = result + "0";
            }

            //get the first pair
            result = result + newtext.Substring(0, (textlength - numofpadding));

            for (ctr = (textlength - numofpadding); ctr < textsize; ctr = ctr + textlength)
            {
                result = result + " "  + newtext.Substring(ctr, textlength);
            }

            return result;
        }

        public static int RandomNumber(int min, int max)
        {
            // A new Random is created on each call; max is exclusive.
            System.Random random = new System.Random();
            return random.Next(min, max);
        }

        /// <summary>
        /// Adds each two-character hex byte; for example, "FF01" gives 255+1=256, returned as
        /// "0100". The input length must be even, or Substring throws.
        /// </summary>
        public static string CommandCheckSum(string CommandString)
        {
            int buflen = CommandString.Length;
            int ctr;
            int value = 0;
            for (ctr = 0; ctr < buflen; ctr = ctr + 2)
            {
                value += System.Convert.ToInt32(CommandString.Substring(ctr, 2),16);
            }
            return value.ToString("X4");
        }

        public static string Check<T>(Func<T> expr)
        {
            // Reads the 4-byte metadata token at IL offset 2 of the lambda body, resolves it as a
            // field in the closure's module, and returns that field's name.
            byte[] il = expr.Method.GetMethodBody().GetILAsByteArray();
            int fieldToken = BitConverter.ToInt32(il, 2);
            FieldInfo field = expr.Target.GetType().Module.ResolveField(fieldToken);
            return field.Name;
        }
    }
}
