/*
 * Turns the text commands of an EscCommand into TSPL label programs and sends them over raw TCP to
 * a label printer. ExcutePrint picks the label size, line limit and QR code position from the job
 * format, then cuts each command's text into blocks of at most that many lines. buildPrintString
 * renders each block as one label program, and buildPrintQRCode handles lines marked as QR codes.
 * Each command goes out on its own connection, opened through SocketExtensions.Connect. The class
 * keeps no state beyond its shared instance.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;
using System.Linq;
using System.Threading;
using Ralvario.Quokka.Hardware.Commands;
using Ralvario.Infrastructure.Common.Helper;

namespace Ralvario.Quokka.Hardware.Service
{
    /// <summary>
    /// 网口 TSPL 标签机打印
    /// </summary>
    public class NetTSPLPrinter
    {
        /// <summary>
        /// The shared instance returned by Instance(). The class has no other fields, so callers
        /// share no per-job state through it.
        /// </summary>
        private static NetTSPLPrinter m_instance = new NetTSPLPrinter();

        public static NetTSPLPrinter Instance()
        {
            return m_instance;
        }

        /// <summary>
        /// Returns Success only when every text command was sent. It returns Fail at the first
        /// connection that cannot be opened within five seconds, and any commands before it have
        /// already been printed. message stays empty on success, and encode names the code page
        /// used to turn the TSPL text into bytes.
        /// </summary>
        public PrintProcessResultEnum ExcutePrint(string ip, int port, EscCommand escCommand, int copies, out string message, string encode, string fontCode = "2")
        {
            message = "";

            // Tags the start and end debug lines so the two can be matched in the log when jobs
            // overlap.
            var uniqueId = Guid.NewGuid();
            try
            {
                LogHelper.Debug("PrintMonitor Start," + uniqueId.ToString());
                IList<CommandItem> texts = escCommand.GetTextCommands();
                int jobListFormat = escCommand.JobListFormat;

                // These defaults apply to formats not listed below: a 40 x 30 mm label with up to
                // 6 text lines and no QR position.
                int LabelWidth = 40;
                int LabelHeight = 30;
                int MaxTextLine = 6;

                string QRCodePosition = "";
                // Only these formats change the defaults, and the inner chain picks the size for
                // each one. The last three also set a QR position as TSPL x,y coordinates.
                if (jobListFormat == (int)JobNoteFormatEnum.FMT_ELDEBEX_JOBLIST_50_30
                    || jobListFormat == (int)JobNoteFormatEnum.FMT_ELDEBEX_JOBLIST_80_30
                    || jobListFormat == (int)JobNoteFormatEnum.FMT_GALVOTO_LABEL
                    || jobListFormat == (int)JobNoteFormatEnum.FMT_MELROVIA
                    || jobListFormat == (int)JobNoteFormatEnum.FMT_GARVIMEX
                    || jobListFormat == (int)JobNoteFormatEnum.FMT_GARVIMEX_W
                    || jobListFormat == (int)JobNoteFormatEnum.FMT_GARVIMEX_XL
                    || jobListFormat == (int)JobNoteFormatEnum.FMT_LANTEZA_XL_LONG
                    || jobListFormat == (int)JobNoteFormatEnum.FMT_LANTEZA_M_LONG)
                {
                    if (jobListFormat == (int)JobNoteFormatEnum.FMT_ELDEBEX_JOBLIST_50_30)
                    {
                        LabelWidth = 40;
                        LabelHeight = 30;
                        MaxTextLine = 7;
                    }
                    else if (jobListFormat == (int)JobNoteFormatEnum.FMT_ELDEBEX_JOBLIST_80_30)
                    {
                        LabelWidth = 57;
                        LabelHeight = 60;
                        MaxTextLine = 14;
                    }
                    else if (jobListFormat == (int)JobNoteFormatEnum.FMT_GALVOTO_LABEL)
                    {
                        LabelWidth = 35;
                        LabelHeight = 25;
                        MaxTextLine = 6;
                    }
                    else if (jobListFormat == (int)JobNoteFormatEnum.FMT_MELROVIA)
                    {
                        LabelWidth = 30;
                        LabelHeight = 20;
                        MaxTextLine = 6;
                    }
                    else if (jobListFormat == (int)JobNoteFormatEnum.FMT_GARVIMEX)
                    {
                        LabelWidth = 50;
                        LabelHeight = 30;
                        MaxTextLine = 7;
                    }
                    else if (jobListFormat == (int)JobNoteFormatEnum.FMT_GARVIMEX_W)
                    {
                        LabelWidth = 60;
                        LabelHeight = 50;
                        MaxTextLine = 10;
                    }
                    else if (jobListFormat == (int)JobNoteFormatEnum.FMT_GARVIMEX_XL)
                    {
                        LabelWidth = 45;
                        LabelHeight = 60;
                        MaxTextLine = 7;
                        QRCodePosition = "10,270";
                    }
                    else if (jobListFormat == (int)JobNoteFormatEnum.FMT_LANTEZA_XL_LONG)
                    {
                        LabelWidth = 60;
                        LabelHeight = 100;
                        MaxTextLine = 14;
                        QRCodePosition = "10,500";
                    }
                    else if (jobListFormat == (int)JobNoteFormatEnum.FMT_LANTEZA_M_LONG)
                    {
                        LabelWidth = 40;
                        LabelHeight = 60;
                        MaxTextLine = 7;
                        QRCodePosition = "10,270";
                    }
                }

                foreach (var t in texts)
                {
                    string print_str = "";
                    // Multi-line text is cut into blocks of MaxTextLine lines, and each block
                    // becomes its own label. For example, 15 lines with MaxTextLine 7 give blocks
                    // of 7, 7 and 1, so three label programs are joined into one send.
                    if (t.CmdText.Contains("\n"))
                    {
                        string[] subTexts = t.CmdText.Split('\n');
                        for (int i = 0; i < subTexts.Length; i += MaxTextLine)
                        {
                            int copyCount = MaxTextLine;
                            // Shortens the last block so the copy does not read past the end of
                            // the array.
                            if ((i + copyCount) > subTexts.Length)
                            {
                                copyCount = subTexts.Length - i;
                            }
                            string[] newTexts = new string[copyCount];
                            for (int j = 0; j < copyCount; j++)
                            {
                                newTexts[j] = subTexts[i + j];
                            }
                            // Each block's program ends with its own PRINT command, so every block
                            // is printed copies times.
                            print_str += buildPrintString(newTexts, LabelWidth, LabelHeight, copies, fontCode, escCommand.DirectionForward, escCommand.LabelFontSize, QRCodePosition);
                        }
                    }
                    else
                    {
                        print_str = buildPrintString(new string[] { t.CmdText }, LabelWidth, LabelHeight, copies, fontCode, escCommand.DirectionForward, escCommand.LabelFontSize, QRCodePosition);
                    }

                    // An unknown encoding name throws here, which lands in the general catch and
                    // returns that exception's message.
                    var bytes = Encoding.GetEncoding(encode).GetBytes(print_str);

                    // Opens a fresh socket for each command and pauses 300 ms after closing it
                    // before the next command is handled.
                    var client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    if (SocketExtensions.Connect(client, ip, port, new TimeSpan(0, 0, 5)))
                    {
                        client.Send(bytes);
                        client.Close();
                        Thread.Sleep(300);
                    }
                    else
                    {
                        client.Close();
                        message = "Connection fail";
                        return PrintProcessResultEnum.Fail;
                    }
                }

                return PrintProcessResultEnum.Success;
            }
            catch (SocketException ex)
            {
                // Socket errors get a fixed message, while any other error passes its own text
                // back to the caller.
                message = "Connection fail.";
                LogHelper.Error(ex.Message, ex);
                return PrintProcessResultEnum.Fail;
            }
            catch (Exception ex)
            {
                message = ex.Message;
                LogHelper.Error(ex.Message, ex);
                return PrintProcessResultEnum.Fail;
            }
            finally
            {
                // Runs on every return path, which closes the log pair opened above.
                LogHelper.Debug("PrintMonitor End," + uniqueId.ToString());
            }
        }

        /// <summary>
        /// Builds one TSPL QRCODE line with x,y taken from position, error correction level M, cell
        /// width 10, automatic mode and no rotation. The | and , characters in the content are
        /// replaced by the sequences shown before the content is quoted.
        /// </summary>
        private string buildPrintQRCode(string content, string position)
        {
            content = content.Replace("|", "_7C");
            content = content.Replace(",", "_2C");
            return "QRCODE " + position + ",M,10,A,0,\"" + content + "\"\n";
        }

        /// <summary>
        /// Returns an empty string, so nothing is printed for that block, when there are no lines
        /// or only a single empty line. A block with several lines keeps its empty lines as blank
        /// TEXT commands. For example, text of exactly 7 lines ending in a newline, with
        /// MaxTextLine 7, leaves a last block holding one empty string, and that block is dropped
        /// here.
        /// </summary>
        private string buildPrintString(string[] subTexts, int LabelWidth, int LabelHeight, int copies, string fontCode, bool direction, int fontSize, string qrcodePosition)
        {
            if (subTexts.Length == 0)
            {
                return "";
            }

            if (subTexts.Length == 1 && string.IsNullOrEmpty(subTexts[0]))
            {
                return "";
            }

            // Text lines start 20 dots down and are spaced 30 dots apart, so they land at y = 20,
            // 50, 80 and so on. A 7-line block puts its last line at y = 200.
            int startPos = 20;
            int lineWidth = 30;

            StringBuilder sb = new StringBuilder();
            // CLS clears the image buffer, then the label size and a fixed 2 mm gap between labels
            // are set.
            sb.Append("CLS\nSIZE " + LabelWidth.ToString() + " mm," + LabelHeight.ToString() + " mm\nGAP 2 mm,0 mm\n");
            // DIRECTION 0 and 1 print in opposite orientations, and a true direction selects 0.
            if (direction)
            {
                sb.Append("DIRECTION 0\n");
            }
            else
            {
                sb.Append("DIRECTION 1\n");
            }

            int currentPos = startPos;
            foreach (string subText in subTexts)
            {
                // A line containing the QRCODE:: marker anywhere becomes a QR code with the marker
                // removed. It is placed at qrcodePosition and does not move the text cursor.
                if (subText.Contains("QRCODE::"))
                {
                    sb.Append(buildPrintQRCode(subText.Replace("QRCODE::", ""), qrcodePosition));
                }
                else
                {
                    // Text is put between quotes, with any double quote inside it written as
                    // the TSPL sequence \["].
                    sb.Append("TEXT 10," + currentPos.ToString() + ",\"" + fontCode + "\",0,1,1,\"" + subText.Replace("\"", "\\[\"]") + "\"\n");
                    currentPos += lineWidth;
                }
            }
            // Prints the one label built above, copies times.
            sb.Append("PRINT 1," + copies.ToString() + "\n");

            return sb.ToString();
        }
    }
}
