/*
 * Represents one printer command as a type and optional text, and converts it to ESC bytes. Text
 * is encoded as GBK. A dong or baht sign is cut out of the text and replaced by currency-symbol
 * bytes from EscCommandUtil, and in fonts C and G a font switch surrounds that symbol. Font
 * commands write the chosen font into the static escFont, which later text items read. GetBytes
 * must therefore run on items in print order, and that font state is shared by every CommandItem.
 * Feed and drawer commands read a number from CmdText.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Ralvario.Quokka.Hardware.Commands.Base;

namespace Ralvario.Quokka.Hardware.Commands
{
    public class CommandItem
    {
        /// <summary>
        /// 打印指令类型
        /// </summary>
        public enum CommandType
        {
            None,
            Text,
            /// <summary>
            /// GetBytes has no case for None or Byte, so such items produce null and add no bytes.
            /// </summary>
            Byte,
            FontA,
            FontB,
            FontC,
            FontG,
            RedFontA,
            RedFontB,
            RedFontC,
            Feed,
            Cut,
            OpenDrawer1,
            OpenDrawer2,
            BarCode,
            QRCode,
            Logo,
            AlignRight,
            AlignCenter,
            AlignLeft
        }

        /// <summary>
        /// Static, so the font set by the last font item applies to text items in any collection
        /// that is converted afterwards.
        /// </summary>
        public static EscFont escFont;

        /// <summary>
        /// Gives the size passed to GetCurrencySymbolCmdBytes: 28 for FontC and FontG, 24 for every
        /// other font.
        /// </summary>
        public static int getfontSize()
        {
            switch (escFont)
            {
                case EscFont.FontA:
                    return 24;
                case EscFont.FontB:
                    return 24;
                case EscFont.FontC:
                    return 28;
                case EscFont.FontG:
                    return 28;
                case EscFont.RedFontA:
                    return 24;
                case EscFont.RedFontB:
                    return 24;
                case EscFont.RedFontC:
                    return 24;
                default:
                    return 24;
            }
        }

        public CommandType CmdType
        {
            get;
            set;
        }

        public string CmdText
        {
            get;
            set;
        }

        public bool Printed
        {
            get;
            set;
        }

        public byte[] GetBytes(bool supportChinese, bool thermal)
        {
            string cmd = "";
            switch (CmdType)
            {
                case CommandType.Text:
                    // Empty or null text returns null, which BuldBytes turns into zero bytes.
                    if (string.IsNullOrEmpty(CmdText))
                    {
                        return null;
                    }
                    // Only text containing ₫ or ฿ is split into chunks. Other text is encoded as
                    // GBK in a single call.
                    if (CmdText.IndexOf('₫') >= 0 || CmdText.IndexOf('฿') >= 0)
                    {
                        List<byte[]> bytes = new List<byte[]>();

                        StringBuilder content = new StringBuilder();

                        char? prevChar = null;

                        foreach (var c in CmdText)
                        {
                            if (c == '₫' || c == '฿')
                            {
                                // The text gathered before the symbol is flushed first, so the
                                // output keeps the original order.
                                if (content.Length > 0)
                                {
                                    bytes.Add(ByteUtils.StringToBytes(content.ToString()));
                                    content.Clear();
                                }

                                // In FontC or FontG, one space directly before the symbol is
                                // removed from the flushed chunk before switching fonts. For "10
                                // ₫" the chunk "10 " becomes "10", followed by the font B command,
                                // a space, the symbol and the switch back.
                                if (escFont == EscFont.FontC || escFont == EscFont.FontG)
                                {
                                    if (prevChar.HasValue && prevChar == ' ')
                                    {
                                        if (bytes.Count > 0)
                                        {
                                            byte[] prevBytes = bytes[bytes.Count - 1];
                                            if (prevBytes != null && prevBytes.Length > 0)
                                            {
                                                if (prevBytes[prevBytes.Length - 1] == (byte)' ')
                                                {
                                                    // If the flushed chunk was only that space, the
                                                    // whole chunk is removed rather than leaving an
                                                    // empty array.
                                                    if (prevBytes.Length == 1)
                                                    {
                                                        bytes.RemoveAt(bytes.Count - 1);
                                                    }
                                                    else
                                                    {
                                                        byte[] newBytes = new byte[prevBytes.Length - 1];
                                                        Array.Copy(prevBytes, 0, newBytes, 0, newBytes.Length);
                                                        bytes[bytes.Count - 1] = newBytes;
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    bytes.Add(EscCommandUtil.GetCommandBytes(EscCommandUtil.GetBlackFontBCmdBytes(thermal, supportChinese)));
                                    bytes.Add(ByteUtils.StringToBytes(" "));
                                    prevChar = ' ';
                                }
                                // When no symbol bytes come back, a space takes the symbol's place
                                // and prevChar becomes a space. A directly following symbol in
                                // FontC or FontG then trims that space.
                                var bts = EscCommandUtil.GetCurrencySymbolCmdBytes(c.ToString(), getfontSize());
                                if (bts != null && bts.Length > 0)
                                {
                                    bytes.Add(bts);
                                    prevChar = null;
                                }
                                else
                                {
                                    bytes.Add(ByteUtils.StringToBytes(" "));
                                    prevChar = ' ';
                                }


                                // Only fonts C and G are restored, because only they switched to
                                // font B before the symbol.
                                if (escFont == EscFont.FontC)
                                {
                                    bytes.Add(EscCommandUtil.GetCommandBytes(EscCommandUtil.GetBlackFontCCmdBytes(thermal, supportChinese)));
                                }
                                if (escFont == EscFont.FontG)
                                {
                                    bytes.Add(EscCommandUtil.GetCommandBytes(EscCommandUtil.GetBlackFontGCmdBytes(thermal, supportChinese)));
                                }
                            }
                            else
                            {
                                content.Append(c);
                                prevChar = c;
                            }
                        }

                        if (content.Length > 0)
                        {
                            bytes.Add(ByteUtils.StringToBytes(content.ToString()));
                        }
                        // A single chunk is returned as is. Several chunks are joined, and a list
                        // that ends up empty gives null.
                        if (bytes.Count == 0)
                        {
                            return null;
                        }
                        else if (bytes.Count == 1)
                        {
                            return bytes[0];
                        }
                        else
                        {
                            return EscCommandUtil.byteMerger(bytes.ToArray());
                        }
                    }
                    else
                    {
                        return ByteUtils.StringToBytes(CmdText);
                    }
                // Each font case also updates escFont, which controls how currency symbols in
                // later text items are written.
                case CommandType.FontA:
                    cmd = EscCommandUtil.GetBlackFontACmdBytes(thermal, supportChinese);
                    escFont = EscFont.FontA;
                    break;
                case CommandType.FontB:
                    cmd = EscCommandUtil.GetBlackFontBCmdBytes(thermal, supportChinese);
                    escFont = EscFont.FontB;
                    break;
                case CommandType.FontC:
                    cmd = EscCommandUtil.GetBlackFontCCmdBytes(thermal, supportChinese);
                    escFont = EscFont.FontC;
                    break;
                case CommandType.FontG:
                    cmd = EscCommandUtil.GetBlackFontGCmdBytes(thermal, supportChinese);
                    escFont = EscFont.FontG;
                    break;
                case CommandType.RedFontA:
                    cmd = EscCommandUtil.GetRedFontACmdBytes(thermal, supportChinese);
                    escFont = EscFont.RedFontA;
                    break;
                case CommandType.RedFontB:
                    cmd = EscCommandUtil.GetRedFontBCmdBytes(thermal, supportChinese);
                    escFont = EscFont.RedFontB;
                    break;
                case CommandType.RedFontC:
                    cmd = EscCommandUtil.GetRedFontCCmdBytes(thermal, supportChinese);
                    escFont = EscFont.RedFontC;
                    break;
                case CommandType.Feed:
                    // CmdText must hold an integer here. A null or non-numeric value makes
                    // int.Parse throw.
                    return EscCommandUtil.GetFeedCmdBytes(int.Parse(CmdText));
                case CommandType.Cut:
                    return EscCommandUtil.GetFeedPaperCutPartialCmdBytes();
                case CommandType.OpenDrawer1:
                case CommandType.OpenDrawer2:
                    // Both drawer types read the drawer number from CmdText. Which of the two
                    // types is set does not change the command.
                    cmd = EscCommandUtil.GetOpenDrawerCmdBytes(int.Parse(CmdText));
                    break;
                case CommandType.BarCode:
                    return EscCommandUtil.GetBarCodeCmdBytes(CmdText);
                case CommandType.QRCode:

                    return EscCommandUtil.GetQRCodeCmdBytes(CmdText);

                case CommandType.Logo:
                    return EscCommandUtil.GetLogoCmdBytes(CmdText);

                case CommandType.AlignRight:
                    return EscCommandUtil.alignRight();

                case CommandType.AlignCenter:
                    return EscCommandUtil.alignCenter();

                case CommandType.AlignLeft:
                    return EscCommandUtil.alignLeft();
            }
            // Font and drawer command strings are converted to bytes. An empty string yields null.
            return string.IsNullOrEmpty(cmd) ? null : EscCommandUtil.GetCommandBytes(cmd);
        }
    }
}
