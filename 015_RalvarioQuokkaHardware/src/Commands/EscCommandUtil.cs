/*
 * Builds ESC/POS byte sequences for a receipt printer: fixed command constants, font-selection
 * strings, feed, cut and drawer commands, QR code blocks, and raster images for logos and currency
 * symbols. Images share one pipeline. A file or rendered glyph is reduced to a row-major BitArray
 * of dark dots, which is packed into 24-dot bands of three vertical bytes per column behind the
 * bit-image command. Off Windows, image loading and glyph rendering go to the renderer from
 * EscImageRendererFactory instead of GDI+. Font getters record their latest string in the static
 * LastFontCmdBytes, and currency symbol bytes are cached per symbol and font size.
 */
using Ralvario.Quokka.Hardware.Commands.Base;
using SkiaSharp;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using Ralvario.Quokka.Hardware.Printer;

namespace Ralvario.Quokka.Hardware.Commands
{
    public partial class EscCommandUtil
    {
        /// <summary>
        /// Maps keys of the form symbol_fontSize, such as $_20, to finished command bytes.
        /// ConcurrentDictionary lets several threads read and add without locks, and the first
        /// entry added for a key is the one kept.
        /// </summary>
        private static readonly ConcurrentDictionary<string, byte[]> _currencySymbolCache = new ConcurrentDictionary<string, byte[]>();
        /// <summary>
        /// The space-separated hex strings are prefixes. A hex parameter is appended to them before
        /// ByteUtils.HexStringToBytes converts the text, as GetFeedCmdBytes does with
        /// Const_FeedForward.
        /// </summary>
        public const string Const_SetLeft = "1D 4C ";
        public const string Const_SetBold = "1B 45 ";
        public const string Const_Bold_YES = "01";
        public const string Const_Bold_NO = "00";
        public const string Const_SetAlign = "1B 61 ";
        public const string Const_Align_Left = "30";
        public const string Const_Align_Middle = "31";
        public const string Const_Align_Right = "32";
        public const string Const_SetFontSize = "1D 21 ";
        public const string Const_FeedForward = "1B 64 ";
        public const string Const_FeedBack = "1B 6A ";
        public const int Const_MaxFontSize = 8;
        /// <summary>
        /// Upper bound applied by GetFeedCmdBytes before the feed count is formatted.
        /// </summary>
        public const int Const_MaxFeedLength = 5000;
        /// <summary>
        /// Single-byte ASCII control codes. GS (29) begins the cut and QR code commands below, and
        /// ESC (27) begins the alignment, feed and image ones.
        /// </summary>
        public const byte ESC = 27;
        public const byte FS = 28;
        public const byte GS = 29;
        public const byte DLE = 16;
        public const byte EOT = 4;
        public const byte ENQ = 5;
        public const byte SP = 32;
        public const byte HT = 9;
        public const byte LF = 10;
        public const byte CR = 13;
        public const byte FF = 12;
        public const byte CAN = 24;
        /// <summary>
        /// Static and shared by every caller and thread. It holds, as raw bytes, whichever font
        /// string the font getters below built most recently.
        /// </summary>
        public static byte[] LastFontCmdBytes = null;

        /// <summary>
        /// Each character is narrowed to its low byte, so the command string's control codes and
        /// ASCII parameters stay single bytes. Null or empty input clears the stored bytes.
        /// </summary>
        public static void SetLastFontCmdBytesFromCommandString(string cmd)
        {
            if (string.IsNullOrEmpty(cmd))
            {
                LastFontCmdBytes = null;
                return;
            }
            var list = new List<byte>(cmd.Length);
            foreach (var ch in cmd) // cmd is ASCII string
            {
                list.Add((byte)ch);
            }
            LastFontCmdBytes = list.ToArray();
        }

        public static readonly byte[] EscPosUpsideDownOn = new byte[] { 0x1B, 0x7B, 1 }; // ESC {1
        public static readonly byte[] EscPosUpsideDownOff = new byte[] { 0x1B, 0x7B, 0 }; // ESC {0

        /// <summary>
        /// Null or empty payloads are returned as they are. Otherwise a new array holds the on
        /// sequence, the payload and the off sequence, so a 10-byte payload yields 16 bytes.
        /// </summary>
        public static byte[] WrapEscPosUpsideDown(byte[] payload)
        {
            if (payload == null || payload.Length == 0) return payload;
            var on = EscPosUpsideDownOn;
            var off = EscPosUpsideDownOff;
            var total = new byte[on.Length + payload.Length + off.Length];
            System.Buffer.BlockCopy(on, 0, total, 0, on.Length);
            System.Buffer.BlockCopy(payload, 0, total, on.Length, payload.Length);
            System.Buffer.BlockCopy(off, 0, total, on.Length + payload.Length, off.Length);
            return total;
        }

        /// <summary>
        /// The trailing ESC 0x64 16 uses the same 1B 64 prefix as Const_FeedForward, with 16 as its
        /// count.
        /// </summary>
        public static byte[] Const_Init = new byte[] { ESC, 0x40, SP, SP, SP, LF, ESC, 0x64, 16 };//初始化 , 空格开头预留标签切割的界限
        public static byte[] Const_Cmd_Print = new byte[] { 0x1B, 0x4A, 0x00 };//[ESC J n]
        public static byte[] Const_SetCut = new byte[] { GS, 0x56, 48 };
        public static byte[] Const_QueryID = new byte[] { GS, 0x67, 0x61 };
        public static string Const_ResponseQueryID = "ID";
        public static byte[] Const_SetImageCommand = new byte[] { 0x1B, 0x2A, 0x21 };

        public static byte[] alignCenter()
        {
            return new byte[] { 0x1B, 0x61, 0x01 };
        }
        public static byte[] alignRight()
        {
            return new byte[] { 0x1B, 0x61, 0x02 };
        }
        public static byte[] init_printer()
        {
            return new byte[] { 0x1B, 0x40 };
        }
        public static byte[] alignLeft()
        {
            return new byte[] { 0x1B, 0x61, 0x00 };
        }

        /// <summary>
        /// Returns lineNum LF bytes, so 3 gives 0A 0A 0A and 0 gives an empty array.
        /// </summary>
        public static byte[] nextLine(int lineNum)
        {
            byte[] lineBytes = new byte[lineNum];
            for (int i = 0; i < lineNum; i++)
            {
                lineBytes[i] = 0x0A;
            }
            return lineBytes;//0x0A为打印并换行
        }

        /// <summary>
        /// Copies byte_1 and then byte_2 into a new array of their combined length; neither input
        /// is changed.
        /// </summary>
        public static byte[] byteMerger(byte[] byte_1, byte[] byte_2)
        {
            byte[] byte_3 = new byte[byte_1.Length + byte_2.Length];
            Array.Copy(byte_1, 0, byte_3, 0, byte_1.Length);
            Array.Copy(byte_2, 0, byte_3, byte_1.Length, byte_2.Length);
            return byte_3;
        }
        /// <summary>
        /// Sums every part's length first so the result is allocated once, then copies the parts
        /// byte by byte in array order. Three parts of 4, 0 and 2 bytes give a 6-byte result.
        /// </summary>
        public static byte[] byteMerger(byte[][] byteList)
        {
            int totalLength = 0;
            for (int i = 0; i < byteList.Length; i++)
            {
                totalLength += byteList[i].Length;
            }

            byte[] totalBytes = new byte[totalLength];

            int index = 0;

            for (int i = 0; i < byteList.Length; i++)
            {
                byte[] bytes = byteList[i];
                for (int n = 0; n < byteList[i].Length; n++)
                {
                    totalBytes[index] = bytes[n];
                    index++;
                }
            }


            return totalBytes;
        }


        /// <summary>
        /// 每行发送10个字节的数据流
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static byte[][] byte20Merger(byte[] bytes)
        {
            // Splits bytes into chunks of at most ten. For example, 25 bytes give 3 lines with
            // chunks of 10, 10 and 5 bytes, and the last chunk takes whatever remains.
            var lines = bytes.Length / 10 + 1;
            var byteList = new byte[lines][];
            for (int i = 0; i < lines; i++)
            {
                var length = Math.Min(10, bytes.Length - i * 10);
                var byteData = new byte[length];
                Array.Copy(bytes, i * 10, byteData, 0, length);
                byteList[i] = byteData;
            }
            return byteList;
        }


        /// <summary>
        /// Appends, in order: error correction level M (49), module size 8, the store header, the
        /// content bytes and the print command. The store header sits directly before the content
        /// because its length fields count the bytes that follow it.
        /// </summary>
        public static byte[] GetQRCodeCmdBytes(string content)
        {
            ArrayList byteList = new ArrayList(); //建立字节数组列表

            byte[] tempBytes = AddSelectErrorCorrectionLevelForQRCode(49);
            for (int i = 0; i < tempBytes.Length; i++)
            {
                byteList.Add(tempBytes[i]);
            }
            tempBytes = AddSelectSizeOfModuleForQRCode(8);
            for (int i = 0; i < tempBytes.Length; i++)
            {
                byteList.Add(tempBytes[i]);
            }
            tempBytes = AddStoreQRCodeData(content);
            for (int i = 0; i < tempBytes.Length; i++)
            {
                byteList.Add(tempBytes[i]);
            }


            var data = ByteUtils.StringToBytes(content);
            for (int i = 0; i < data.Length; i++)
            {
                byteList.Add(data[i]);
            }

            tempBytes = AddPrintQRCode();
            for (int i = 0; i < tempBytes.Length; i++)
            {
                byteList.Add(tempBytes[i]);
            }

            byte[] resultBytes = new byte[byteList.Count];
            for (int i = 0; i < byteList.Count; i++)
            {
                resultBytes[i] = (byte)byteList[i];
            }
            return resultBytes;
        }
        private static byte[] AddStoreQRCodeData(string content)
        {
            // pL and pH are the low and high bytes of the content length plus 3, where the 3
            // counts the 49, 80, 48 bytes after them. For example, 10 characters give 13 and 0,
            // and 300 characters give 47 and 1.
            return new byte[] { 29, 40, 107, (byte)((content.Length + 3) % 256), (byte)((content.Length + 3) / 256), 49, 80, 48 };
        }

        private static byte[] AddPrintQRCode()
        {
            // Fixed print request for the stored symbol; its length fields 3, 0 count the three
            // bytes after them.
            return new byte[] { 29, 40, 107, 3, 0, 49, 81, 48 };
        }

        /// <summary>
        /// GS ( k function 169: error correction level, 48 to 51 for L, M, Q and H.
        /// </summary>
        private static byte[] AddSelectErrorCorrectionLevelForQRCode(int level)
        {
            return new byte[] { 29, 40, 107, 3, 0, 49, 69, (byte)level };
        }

        /// <summary>
        /// GS ( k function 167: module size in dots.
        /// </summary>
        private static byte[] AddSelectSizeOfModuleForQRCode(int size)
        {
            return new byte[] { 29, 40, 107, 3, 0, 49, 67, (byte)size };
        }


        /// <summary>
        /// Converts a command string through the ByteUtils hex helpers. It returns null when the
        /// intermediate hex form is null or has fewer than four elements, so very short commands
        /// produce no bytes.
        /// </summary>
        public static byte[] GetCommandBytes(string commandStr)
        {
            var commandHexStr = ByteUtils.StringToHexArray(commandStr);
            if (commandHexStr == null || commandHexStr.Length < 4)
                return null;
            ByteUtils.HexStringToBytes(commandHexStr, out byte[] retBytes);
            return retBytes;
        }

        /// <summary>
        /// Picks a fixed command string by printer type and appends an extra sequence when Chinese
        /// is supported. It records the result in LastFontCmdBytes and returns it as text. The
        /// parameter order here is thermal first, then Chinese support.
        /// </summary>
        public static string GetBlackFontACmdBytes(bool _thermal, bool _supportChinese)
        {
            string str;
            if (_thermal)
            {
                str = "\u001B!\0\u001DB\u0001";
                if (_supportChinese)
                {
                    str += "\u001D!\0";
                }
            }
            else
            {
                str = "\u001B!\0\u001Dr\u0001";
                if (_supportChinese)
                {
                    str += "\u001C&\u001C!\0";
                }
            }

            SetLastFontCmdBytesFromCommandString(str);
            return str;
        }
        /// <summary>
        /// Same pattern as font A. In the non-thermal branch the Chinese suffix is empty, so the
        /// flag has no effect there.
        /// </summary>
        public static string GetBlackFontBCmdBytes(bool _thermal, bool _supportChinese)
        {
            string str;
            if (_thermal)
            {
                str = "\u001B! \u001DB\u0001";
                if (_supportChinese)
                {
                    str += "\u001D!\u0010";
                }
            }
            else
            {
                str = "\u001B! \u001DB\0";
                if (_supportChinese)
                {
                    str += "";
                }
            }
            SetLastFontCmdBytesFromCommandString(str);
            return str;
        }
        public static string GetBlackFontCCmdBytes(bool _thermal, bool _supportChinese)
        {
            string str;
            if (_thermal)
            {
                str = "\u001B!0\u001DB\u0001";
                if (_supportChinese)
                {
                    str += "\u001D!\u0011";
                }
            }
            else
            {
                str = "\u001B!0\u001DB\0";
                if (_supportChinese)
                {
                    str += "\u001C&\u001C!\u000C";
                }
            }
            SetLastFontCmdBytesFromCommandString(str);
            return str;
        }
        /// <summary>
        /// Red font A differs from black font A only in the non-thermal base string; the thermal
        /// string and both suffixes are the same.
        /// </summary>
        public static string GetRedFontACmdBytes(bool _thermal, bool _supportChinese)
        {
            string str;
            if (_thermal)
            {
                str = "\u001B!\0\u001DB\u0001";
                if (_supportChinese)
                {
                    str += "\u001D!\0";
                }
            }
            else
            {
                str = "\u001B!\0\u001DB\0";
                if (_supportChinese)
                {
                    str += "\u001C&\u001C!\0";
                }
            }
            SetLastFontCmdBytesFromCommandString(str);
            return str;
        }
        /// <summary>
        /// Produces the same strings as GetBlackFontBCmdBytes in every branch.
        /// </summary>
        public static string GetRedFontBCmdBytes(bool _thermal, bool _supportChinese)
        {
            string str;
            if (_thermal)
            {
                str = "\u001B! \u001DB\u0001";
                if (_supportChinese)
                {
                    str += "\u001D!\u0010";
                }
            }
            else
            {
                str = "\u001B! \u001DB\0";
                if (_supportChinese)
                {
                    str += "";
                }
            }
            SetLastFontCmdBytesFromCommandString(str);
            return str;
        }
        public static string GetBlackFontGCmdBytes(bool _thermal, bool _supportChinese)
        {
            return null;
        }
        /// <summary>
        /// Produces the same strings as GetBlackFontCCmdBytes in every branch.
        /// </summary>
        public static string GetRedFontCCmdBytes(bool _thermal, bool _supportChinese)
        {
            string str;
            if (_thermal)
            {
                str = "\u001B!0\u001DB\u0001";
                if (_supportChinese)
                {
                    str += "\u001D!\u0011";
                }
            }
            else
            {
                str = "\u001B!0\u001DB\0";
                if (_supportChinese)
                {
                    str += "\u001C&\u001C!\u000C";
                }
            }
            SetLastFontCmdBytesFromCommandString(str);
            return str;
        }

        /// <summary>
        /// Clamps length to the range 1 to 5000, formats it as at least two uppercase hex digits
        /// and appends it to Const_FeedForward. For example, 16 becomes 1B 64 10, and 0 is raised
        /// to 1 and gives 1B 64 01.
        /// </summary>
        public static byte[] GetFeedCmdBytes(int length)
        {
            if (length < 1) length = 1;
            if (length > Const_MaxFeedLength) length = Const_MaxFeedLength;
            var str = length.ToString("X2");
            str = Const_FeedForward + str;
            ByteUtils.HexStringToBytes(str, out byte[] retBytes);
            return retBytes;
        }

        public static byte[] GetFeedPaperCutPartialCmdBytes()
        {
            return new byte[] { 29, 86, 66, 0 };
        }

        /// <summary>
        /// Open the cash box
        /// </summary>
        /// <param name="cashDrawerMode"></param>
        /// <returns></returns>
        public static string GetOpenDrawerCmdBytes(int cashDrawerMode)
        {
            // Each mode maps to a fixed string, and several modes share one sequence. Mode 5 and
            // any value outside 0 to 8 give an empty string.
            var cmd = "";
            switch (cashDrawerMode)
            {
                case 0:
                    cmd = "\r\n";
                    break;
                case 1:
                    cmd = "\x1B\x70\x30\x64\xFA";
                    break;
                case 2:
                    cmd = "\x1B\x70\x00\x64\xFA";
                    break;
                case 3:
                    cmd = "\x1B\x70\x00\x64\xFA";
                    break;
                case 4:
                    cmd = "\x1B\x70\x00\x64\xFA";
                    break;
                case 5:
                    cmd = "";
                    break;
                case 6:
                    cmd = "\x1C";
                    break;
                case 7:
                    cmd = "\x1B\x70\x00\x64\xFA";
                    break;
                case 8:
                    cmd = "\x1B\x70\x30\x64\xFA";
                    break;
            }

            return cmd;
        }

        public static byte[] GetBarCodeCmdBytes(string info)
        {
            return null;
        }

        public static byte[] GetAlignRightCmdBytes(string info)
        {
            return null;
        }

        /// <summary>
        /// Loads the image and produces a row-major BitArray with one entry per printed dot, true
        /// where the pixel is dark. Widths above 312 dots are scaled down in proportion, and
        /// smaller images keep their size.
        /// </summary>
        public static RalvarioBitmapData GetBitmapData(string filePath)
        {
            // GDI+ runs on Windows only; elsewhere the Skia renderer gives the same dots.
            if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                return EscImageRendererFactory.Create().GetBitmapData(filePath);
            // The Image.FromFile result is cast to Bitmap for GetPixel and is disposed when the
            // block ends.
            using (var image = (Bitmap)Image.FromFile(filePath))
            {
                const int thresholdValue = 127; // RGB asc_thre
                int i = 0;
                double scaleValue = 312.0; // -- scale value (dot in a line) --
                const double scaleDefaultValue = 1.0; // -- scale default value --

                // -- scale rate default --
                double scale = scaleDefaultValue;
                // For example, a 624 by 200 image gives scale 0.5 and a 312 by 100 dot grid, while
                // a 200-wide image keeps scale 1.0.
                if (image.Width > scaleValue)
                {
                    // scale factor = scale value / image width
                    scale = scaleValue / image.Width;
                }
                // -- make new image data array --

                // image height
                int ret_height = (int)(image.Height * scale);
                // image width
                int ret_width = (int)(image.Width * scale);

                BitArray ret_dots = new BitArray(ret_width * ret_height);

                // -- create mono image --
                for (int y = 0; y < ret_height; y++)
                {
                    for (int x = 0; x < ret_width; x++)
                    {
                        // Nearest-neighbour sampling: each output dot reads the source pixel at
                        // its own position divided by scale, so with scale 0.5 dot (10, 3) reads
                        // pixel (20, 6).
                        int src_x = (int)(x / scale);
                        int src_y = (int)(y / scale);
                        var pixel = image.GetPixel(src_x, src_y);
                        // Weighted luminance with factors 0.3, 0.59 and 0.11. Black gives 0 and
                        // white about 255, so with threshold 127 only the darker pixels become
                        // dots.
                        int gray = (int)(pixel.R * 0.3 + pixel.G * 0.59 + pixel.B * 0.11);

                        // Convert gray pixels to 1 bit depth pixels with threshold.
                        ret_dots[i] = gray < thresholdValue;
                        i++;
                    }
                }


                // Height and Width are recomputed from the same expressions as the loop bounds, so
                // Width × Height matches the BitArray length.
                RalvarioBitmapData ret = new RalvarioBitmapData()
                {
                    Dots = ret_dots,
                    Height = (int)(image.Height * scale),
                    Width = (int)(image.Width * scale)
                };
                return ret;
            }
        }
        /// <summary>
        /// Builds a complete logo block. It starts with ESC @ as in init_printer, line spacing 24
        /// so the bands touch, and ESC a with '1', which is the Const_SetAlign and
        /// Const_Align_Middle pair. One bit-image band follows per 24 rows. It ends with line
        /// spacing 30, ESC a with '0' for left alignment, and a two-line feed with the ESC d prefix
        /// of Const_FeedForward.
        /// </summary>
        public static byte[] GetLogoCmdBytes(string filePath)
        {
            RalvarioBitmapData bitmap = GetBitmapData(filePath);
            var dots = bitmap.Dots;
            // Elements 0 and 1 of the BitConverter output serve as the low and high width bytes on
            // little-endian hosts; widths up to 312 fit in these two bytes.
            byte[] widthArray = BitConverter.GetBytes(bitmap.Width);
            int offset = 0;

            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);

            writer.Write((byte)0x1B);
            // BinaryWriter writes these ASCII chars as one byte each under its default UTF-8
            // encoding.
            writer.Write('@');

            writer.Write((byte)0x1B);
            writer.Write('3');
            writer.Write((byte)24);
            writer.Write((byte)0x1B);
            writer.Write('a');
            writer.Write('1');
            // For example, a height of 50 gives bands at offsets 0, 24 and 48. The last band
            // covers rows 48 and 49 and pads the other 22 rows with blank dots.
            while (offset < bitmap.Height)
            {
                writer.Write((byte)0x1B);
                writer.Write('*');         // bit-image mode
                writer.Write((byte)33);    // 24-dot double-density
                writer.Write(widthArray[0]);  // width low byte
                writer.Write(widthArray[1]);  // width high byte

                for (int x = 0; x < bitmap.Width; ++x)
                {
                    for (int k = 0; k < 3; ++k)
                    {

                        byte slice = 0;
                        for (int b = 0; b < 8; ++b)
                        {
                            // offset is a multiple of 24, so y equals offset + 8k + b. Byte k of a
                            // column therefore holds rows offset+8k to offset+8k+7, with the top
                            // row in bit 7.
                            int y = (((offset / 8) + k) * 8) + b;
                            // Calculate the location of the pixel we want in the bit array.
                            // It'll be at (y * width) + x.
                            int i = (y * bitmap.Width) + x;

                            // If the image is shorter than 24 dots, pad with zero.
                            bool v = false;
                            // Rows past the bottom map to indices at or beyond Width × Height, so
                            // the bounds check leaves them blank.
                            if (i < dots.Length)
                            {
                                v = dots[i];
                            }
                            slice |= (byte)((v ? 1 : 0) << (7 - b));
                        }
                        writer.Write(slice);
                    }
                }
                offset += 24;
                // The line feed after each band uses the spacing of 24 set earlier, which puts the
                // next band directly below.
                writer.Write('\n');
            }
            writer.Write((byte)0x1B);
            writer.Write('3');
            writer.Write((byte)30);
            writer.Write((byte)0x1B);
            writer.Write('a');
            writer.Write('0');
            writer.Write((byte)0x1B);
            writer.Write('d');
            writer.Write('\x02');


            writer.Flush();
            return stream.ToArray();
        }
        /// <summary>
        /// Writes a rendered symbol in 24-dot rows, as GetCurrencySymbolCmdBytes does, each row after
        /// the first on a new line at line spacing 24, then line spacing 30.
        /// </summary>
        private static byte[] GetCurrencyRasterBytes(RalvarioBitmapData bitmap)
        {
            byte[] widthArray = BitConverter.GetBytes(bitmap.Width);
            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream))
            {
                for (int offset = 0; offset < bitmap.Height; offset += 24)
                {
                    // Unlike GetLogoCmdBytes, the newline comes before a band rather than after
                    // it, so a single-band symbol emits no line feed at all.
                    if (offset > 0)
                        writer.Write(new byte[] { 0x1B, (byte)'3', 24, (byte)'\n' });
                    writer.Write(new byte[] { 0x1B, (byte)'*', 33, widthArray[0], widthArray[1] });
                    for (int x = 0; x < bitmap.Width; ++x)
                    {
                        for (int k = 0; k < 3; ++k)
                        {
                            byte slice = 0;
                            for (int b = 0; b < 8; ++b)
                            {
                                // Same index as in GetLogoCmdBytes: row offset+8k+b and column x,
                                // row-major in Dots.
                                int i = ((((offset / 8) + k) * 8) + b) * bitmap.Width + x;
                                if (i < bitmap.Dots.Length && bitmap.Dots[i])
                                    slice |= (byte)(1 << (7 - b));
                            }
                            writer.Write(slice);
                        }
                    }
                }
                writer.Write(new byte[] { 0x1B, (byte)'3', 30 });
                writer.Flush();
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Returns cached bytes for the symbol and size when present. Otherwise it renders the
        /// symbol, trims it to its dark pixels and places it on a fixed-height canvas. It then
        /// converts the canvas to dots, packs them into 24-dot bands and caches the result. Null or
        /// empty symbols return null.
        /// </summary>
        public static byte[] GetCurrencySymbolCmdBytes(string symbol, int fontSize = 20)
        {
            if (string.IsNullOrEmpty(symbol))
            {
                return null;
            }

            var cacheKey = $"{symbol}_{fontSize}";
            if (_currencySymbolCache.TryGetValue(cacheKey, out byte[] cachedBytes))
            {
                return cachedBytes;
            }
            // Off Windows, the symbol is rendered by the factory's renderer and packed with
            // GetCurrencyRasterBytes; this method does no trimming or canvas sizing on that path.
            if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                var symbolBytes = GetCurrencyRasterBytes(EscImageRendererFactory.Create().RenderCurrencySymbolBitmap(symbol, fontSize));
                _currencySymbolCache.TryAdd(cacheKey, symbolBytes);
                return symbolBytes;
            }

            // The 1 by 1 bitmap exists only to obtain a Graphics for MeasureString, and the font
            // size is given in pixels.
            using (var fontBitmap = new Bitmap(1, 1))            
            using (var fontGraphics = Graphics.FromImage(fontBitmap))
            using (var font = new Font(FontFamily.GenericSansSerif, fontSize, FontStyle.Regular, GraphicsUnit.Pixel))
            {
                var textSize = fontGraphics.MeasureString(symbol, font);
                // The measured size is rounded up and kept at least 1, so the drawing bitmap
                // always has a pixel.
                var imgWidth = Math.Max(1, (int)Math.Ceiling(textSize.Width));
                var imgHeight = Math.Max(1, (int)Math.Ceiling(textSize.Height));


                using (var bitmap = new Bitmap(imgWidth, imgHeight))
                using (var graphics = Graphics.FromImage(bitmap))
                {
                    graphics.Clear(System.Drawing.Color.White);
                    // Single-bit text rendering draws without anti-aliasing, so pixels are black
                    // or white and the threshold below finds the glyph edges consistently.
                    graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixelGridFit;
                    graphics.DrawString(symbol, font, Brushes.Black, 0, 0);

                    int threshold = 127;
                    // The bounding box starts inverted, with the minimums at the image size and
                    // the maximums at -1, so the first dark pixel sets all four edges. If no pixel
                    // is dark, the maximums stay at -1.
                    int contentMinX = imgWidth, contentMinY = imgHeight;
                    int contentMaxX = -1, contentMaxY = -1;

                    for (int y = 0; y < imgHeight; y++)
                    {
                        for (int x = 0; x < imgWidth; x++)
                        {
                            var pixel = bitmap.GetPixel(x, y);
                            int gray = (int)(pixel.R * 0.3 + pixel.G * 0.59 + pixel.B * 0.11);
                            if (gray < threshold)
                            {
                                if (x < contentMinX) contentMinX = x;
                                if (x > contentMaxX) contentMaxX = x;
                                if (y < contentMinY) contentMinY = y;
                                if (y > contentMaxY) contentMaxY = y;
                            }
                        }
                    }

                    Bitmap croppedImage;
                    // For example, dark pixels spanning x 2 to 11 and y 4 to 18 give a 10 by 15
                    // content box.
                    if (contentMaxX >= 0 && contentMaxY >= 0 && contentMinX <= contentMaxX && contentMinY <= contentMaxY)
                    {
                        int contentWidth = contentMaxX - contentMinX + 1;
                        int contentHeight = contentMaxY - contentMinY + 1;

                        // Extract the letter content
                        using (var letterBitmap = new Bitmap(contentWidth, contentHeight))
                        using (var letterGraphics = Graphics.FromImage(letterBitmap))
                        {
                            letterGraphics.Clear(System.Drawing.Color.White);
                            letterGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixelGridFit;
                            letterGraphics.DrawImage(bitmap,
                                new Rectangle(0, 0, contentWidth, contentHeight),
                                new Rectangle(contentMinX, contentMinY, contentWidth, contentHeight),
                                GraphicsUnit.Pixel);

                            // Horizontal padding
                            int paddingX = 3; 
                            // The canvas is 24 dots high, which is one bit-image band, except at
                            // size 30, which uses 36. heightFactor stretches the glyph for sizes
                            // 18 to 23, and every other size keeps 1.0.
                            int scaledHeight = 24;
                            
                            double heightFactor = 1.00;
                            
                            // Adjust heightFactor according to font size (keep the glyph from being too small)
                            if (fontSize == 30)
                            {
                                scaledHeight = 36;
                            }
                            else if (fontSize >= 22 && fontSize < 24)
                            {
                                heightFactor = 1.15;
                            }
                            else if (fontSize >= 20 && fontSize < 22)
                            {
                                heightFactor = 1.08;
                            }
                            else if (fontSize >= 18 && fontSize < 20)
                            {
                                heightFactor = 1.02;
                            }

                            // Canvas height follows the scaled height
                            int canvasHeight = scaledHeight;
                            
                            // Stretch the letter proportionally but never exceed the canvas height
                            int adjustedHeight = Math.Max(1, (int)Math.Ceiling(contentHeight * heightFactor));
                            // The stretched height is capped at the canvas height, and size 30 is
                            // always stretched to the full 36.
                            int maxAllowedHeight = scaledHeight;
                            if (adjustedHeight > maxAllowedHeight) adjustedHeight = maxAllowedHeight;
                            if (fontSize == 30){
                                adjustedHeight = scaledHeight; // Max for large size.
                            }
                            int newWidth = contentWidth + (paddingX * 2);
                            int verticalOffset = 0;
                            // Sizes 18 and below, 20, 22 and 24 shift the glyph down by 2; every
                            // other size stays centred with no offset.
                            if (fontSize <= 18){
                                verticalOffset = 2;
                            } 
                            else if (fontSize == 20){
                                verticalOffset = 2;
                            }
                            else if (fontSize == 22){
                                verticalOffset = 2;
                            }
                            else if (fontSize == 24){
                                verticalOffset = 2;
                            }
                            croppedImage = new Bitmap(newWidth, canvasHeight);

                            using (var croppedGraphics = Graphics.FromImage(croppedImage))
                            {
                                croppedGraphics.Clear(System.Drawing.Color.White);
                                croppedGraphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                                croppedGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
                                croppedGraphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.None;
                                croppedGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixelGridFit;
                                
                                // Vertical alignment: Place it in the center, shifted down by the offset.
                                int drawY = (canvasHeight - adjustedHeight) / 2 + verticalOffset; 
                                if (drawY < 0) drawY = 0;
                                // If the offset pushes the glyph past the bottom, it is moved up
                                // so that it ends on the last canvas row.
                                if (drawY + adjustedHeight > canvasHeight) drawY = canvasHeight - adjustedHeight;
                                
                                // Drawing to height adjustedHeight from source height
                                // contentHeight stretches the glyph vertically only.
                                // Nearest-neighbour interpolation keeps the stretched pixels black
                                // or white.
                                Rectangle destRect = new Rectangle(paddingX, drawY, contentWidth, adjustedHeight);
                                croppedGraphics.DrawImage(letterBitmap, 
                                    destRect,
                                    new Rectangle(0, 0, contentWidth, contentHeight),
                                    GraphicsUnit.Pixel);
                            }
                        }
                    }
                    else
                    {
                        // If everything is white, create an empty image
                        croppedImage = new Bitmap(1, 1);
                        // This 1 by 1 white image later packs to one column of three empty slices.
                        using (var g = Graphics.FromImage(croppedImage))
                        {
                            g.Clear(System.Drawing.Color.White);
                        }
                    }

                    // Convert to mono bitmap, same logic as GetBitmapData
                    using (croppedImage)
                    {
                        var image = croppedImage;
                        // Same 312-dot width limit as GetBitmapData; a canvas up to 312 wide keeps
                        // scale 1.0.
                        double scaleValue = 312.0;
                        double scale = scaleValue / image.Width;
                        if (image.Width <= scaleValue) scale = 1.0;
                        
                        int retHeight = Math.Max(1, (int)(image.Height * scale));
                        int retWidth = (int)(image.Width * scale);
                        if (retWidth < 1) retWidth = 1;
                        if (retHeight < 1) retHeight = 1;
                        
                        BitArray retDots = new BitArray(retWidth * retHeight);
                        int retIdx = 0;
                        // The dark cutoff depends on size: 120 for 24 and up, 130 for 20 to 23,
                        // and 127 below 20. For example, size 22 uses 130.
                        int thresholdValue = fontSize >= 24 ? 120 : (fontSize >= 20 ? 130 : 127);

                        for (int y = 0; y < retHeight; y++)
                        {
                            for (int x = 0; x < retWidth; x++)
                            {
                                int src_x = (int)(x / scale);
                                int src_y = (int)(y / scale);
                                int gray;
                                // Source coordinates outside the image count as white.
                                if (src_y < 0 || src_y >= image.Height || src_x < 0 || src_x >= image.Width)
                                {
                                    gray = 255;
                                }
                                else
                                {
                                    var pixel = image.GetPixel(Math.Min(src_x, image.Width - 1), Math.Min(src_y, image.Height - 1));
                                    gray = (int)(pixel.R * 0.3 + pixel.G * 0.59 + pixel.B * 0.11);
                                }
                                // Convert gray pixels to 1 bit depth pixels with threshold.
                                retDots[retIdx++] = gray < thresholdValue ? true : false;
                            }
                        }

                        // Write bitmap raster and image commands.
                        byte[] widthArray = BitConverter.GetBytes(retWidth);
                        using (var stream = new MemoryStream())
                        using (var writer = new BinaryWriter(stream))
                        {
                            // Print the letter image in 24-dot mode
                            for (int offset = 0; offset < retHeight; offset += 24)
                            {
                                // Each band after the first goes on a new line, 24 dots below.
                                if (offset > 0)
                                {
                                    writer.Write((byte)0x1B);
                                    writer.Write('3');
                                    writer.Write((byte)24);
                                    writer.Write('\n');
                                }
                                writer.Write((byte)0x1B);
                                writer.Write('*');
                                writer.Write((byte)33);
                                writer.Write(widthArray[0]);
                                writer.Write(widthArray[1]);

                                for (int x = 0; x < retWidth; ++x)
                                {
                                    for (int k = 0; k < 3; ++k)
                                    {
                                        byte slice = 0;
                                        for (int b = 0; b < 8; ++b)
                                        {
                                            int y = (((offset / 8) + k) * 8) + b;
                                            int i = (y * retWidth) + x;
                                            
                                            bool v = false;
                                            if (i < retDots.Length)
                                            {
                                                v = retDots[i];
                                            }
                                            slice |= (byte)((v ? 1 : 0) << (7 - b));
                                        }
                                        writer.Write(slice);
                                    }
                                }
                            }

                            // Return to Line Spacing 30 after printing the bitmap.
                            writer.Write((byte)0x1B);
                            writer.Write('3');
                            writer.Write((byte)30);
                            
                            var resultBytes = stream.ToArray();
                            _currencySymbolCache.TryAdd(cacheKey, resultBytes);
                            return resultBytes;
                        }
                    }
                }
            }
        }
    }
}
