/*
 * Converts strings to and from bytes in the GBK code page, and converts between hex text and byte
 * arrays, for building printer command data.
 */
using System;
using System.Text;

namespace Ralvario.Quokka.Hardware.Commands
{
    public class ByteUtils
    {
        public static byte[] StringToBytes(string content)
        {
            return Encoding.GetEncoding("gbk").GetBytes(content);
        }

        public static string BytesToString(byte[] byteArray)
        {
            return Encoding.GetEncoding("gbk").GetString(byteArray);
        }

        public static bool HexStringToBytes(string hexstrcmd, out byte[] mybyte)
        {
            // Spaces are removed before the digits are paired, so "1B 40" becomes the bytes 27 and
            // 64. Invalid hex makes Convert.ToByte throw; the method does not return false for it.
            hexstrcmd = hexstrcmd.Replace(" ", "");

            mybyte = new byte[hexstrcmd.Length / 2];
            for (int i = 0; i < hexstrcmd.Length; i += 2)
            {
                mybyte[i / 2] = Convert.ToByte(hexstrcmd.Substring(i, 2), 16);

            }

            return true;
        }

        public static string StringToHexArray(string input)
        {
            char[] sys = input.ToCharArray();
            StringBuilder strb = new StringBuilder(input.Length * 3);
            foreach (char sp in sys)
            {
                int temp = Convert.ToInt32(sp);
                // Each character becomes its code in hex, padded to two digits, with a trailing
                // space, so 'A' (65) gives "41 ". The whole result is upper-cased at the end.
                strb.Append(Convert.ToString(temp, 16).PadLeft(2, '0').PadRight(3, ' '));
            }
            return strb.ToString().ToUpper();
        }
    }
}
