/*
 * Builds the text stored in a font CommandItem: the ESC command string for the font, rewritten as
 * decimal character codes separated by spaces. Types that are not fonts give an empty string.
 */
using Ralvario.Quokka.Hardware.Printer;

namespace Ralvario.Quokka.Hardware.Commands
{
    public class CommandTextBuilder
    {
        public static string GetCommandStr(CommandItem.CommandType commandType, bool supportChinese, bool thermal)
        {
            string cmdStr = "";
            switch (commandType)
            {
                case CommandItem.CommandType.FontA:
                    cmdStr = EscCommandUtil.GetBlackFontACmdBytes(thermal, supportChinese);
                    break;
                case CommandItem.CommandType.FontB:
                    cmdStr = EscCommandUtil.GetBlackFontBCmdBytes(thermal, supportChinese);
                    break;
                case CommandItem.CommandType.FontC:
                    cmdStr = EscCommandUtil.GetBlackFontCCmdBytes(thermal, supportChinese);
                    break;
                case CommandItem.CommandType.FontG:
                    cmdStr = EscCommandUtil.GetBlackFontGCmdBytes(thermal, supportChinese);
                    break;
                case CommandItem.CommandType.RedFontA:
                    cmdStr = EscCommandUtil.GetRedFontACmdBytes(thermal, supportChinese);
                    break;
                case CommandItem.CommandType.RedFontB:
                    cmdStr = EscCommandUtil.GetRedFontBCmdBytes(thermal, supportChinese);
                    break;
                case CommandItem.CommandType.RedFontC:
                    cmdStr = EscCommandUtil.GetRedFontCCmdBytes(thermal, supportChinese);
                    break;
            }
            // Types other than the seven fonts leave cmdStr empty, which is returned unchanged.
            if (string.IsNullOrEmpty(cmdStr))
            {
                return cmdStr;
            }

            // The command string goes through hex and back to bytes. Characters with codes 27 and
            // 33 give "1B 21 ", then the bytes 27 and 33, then "27 33 ".
            string hex = ByteUtils.StringToHexArray(cmdStr);
            // A one-character command gives hex of length 3, such as "1B ", so it returns null
            // instead of a code list.
            if (hex == null || hex.Length < 4)
            {
                return null;
            }


            if (ByteUtils.HexStringToBytes(hex, out byte[] bytes))
            {
                string content = "";
                foreach (var p in bytes)
                {
                    content = content + p.ToString() + " ";

                }
                return content;
            }
            return null;

        }
    }
}
