/*
 * Collects printer commands in order and turns them into one ESC byte stream, either for the whole
 * list or one receipt at a time. Adjacent text commands are merged into a single item. A font
 * command is skipped when it matches the most recent font item. The Printed flag on each item is
 * the shared state: GetNextCommands and GetTextCommands mark items as consumed, so repeated calls
 * move forward through the list. GetCommands and GetBytes ignore that flag and always use every
 * item. The private list is marked for Json.NET, so a collection can be serialized and restored
 * with its pending commands.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Quokka.Hardware.Printer;

namespace Ralvario.Quokka.Hardware.Commands
{
    /// <summary>
    /// 打印指令集合。
    /// 批量打印时，多次添加打印指令，最后获取指令集合统一打印。
    /// </summary>
    public class CommandColection
    {
        /// <summary>
        /// JsonProperty makes Json.NET serialize this private field, which carries the commands and
        /// their Printed flags.
        /// </summary>
        [JsonProperty]
        private IList<CommandItem> _commands;
        
        public CommandColection()
        {
            _commands = new List<CommandItem>();
        }

        /// <summary>
        /// 获取打印指令集合。
        /// </summary>
        /// <returns></returns>
        public IList<CommandItem> GetCommands()
        {
            return _commands;
        }

        /// <summary>
        /// Every unprinted item is marked printed here, non-text ones included, so after this call
        /// GetNextCommands finds nothing left. Cut items do not stop this walk.
        /// </summary>
        public IList<CommandItem> GetTextCommands()
        {
            List<CommandItem> commands = new List<CommandItem>();

            foreach (var cmd in _commands)
            {
                if (!cmd.Printed)
                {
                    cmd.Printed = true;
                    if (cmd.CmdType == CommandItem.CommandType.Text)
                    {
                        commands.Add(cmd);
                    }
                }
            }
            return commands;
        }

        /// <summary>
        /// 获取下一张小票打印指令集合。
        /// </summary>
        /// <returns></returns>
        public IList<CommandItem> GetNextCommands(bool onlyText = false)
        {
            List<CommandItem> commands = new List<CommandItem>();
            foreach (var cmd in _commands)
            {
                // Already printed items are skipped, so each call resumes after the last consumed
                // item. For [Text1, Cut, Text2, Cut], the first call returns [Text1], the second
                // returns [Text2] and the third returns an empty list.
                if (!cmd.Printed)
                {
                    cmd.Printed = true;
                    // The Cut is marked printed but not returned, so a receipt's items never
                    // include the cut itself.
                    if (cmd.CmdType == CommandItem.CommandType.Cut)
                    {
                        break;
                    }
                    else if (!onlyText || cmd.CmdType == CommandItem.CommandType.Text)
                    {
                        commands.Add(cmd);
                    }
                }
            }
            return commands;
        }

        /// <summary>
        /// 添加字符串打印指令
        /// </summary>
        /// <param name="text"></param>
        public void AddTextCommand(string text)
        {
            AddCommand(CommandItem.CommandType.Text, text);
        }

        public void AddCommand(CommandItem.CommandType commandType, string text = null)
        {
            CommandItem lastCmd = _commands.LastOrDefault();
            // Consecutive text is concatenated into the last item: adding "a" and then "b" stores
            // one item "ab". Merging also happens when the last text item was already printed.
            if (lastCmd != null && lastCmd.CmdType == CommandItem.CommandType.Text && commandType == CommandItem.CommandType.Text)
            {
                lastCmd.CmdText += text;
            }
            else
            {
                _commands.Add(new CommandItem()
                {
                    CmdType = commandType,
                    CmdText = text
                });
            }
        }

        /// <summary>
        /// 添加指定字体打印指令。
        /// </summary>
        /// <param name="commandType"></param>
        public void AddFontCommand(CommandItem.CommandType commandType, bool supportChinese, bool thermal)
        {
            // The search covers the whole list, not just the last item. So FontA, Text, FontA
            // stores only the first FontA, while FontA, FontB, FontA stores all three.
            CommandItem lastCmd = _commands.Where(x => x.CmdType == CommandItem.CommandType.FontA
                || x.CmdType == CommandItem.CommandType.FontB
                || x.CmdType == CommandItem.CommandType.FontC
                || x.CmdType == CommandItem.CommandType.FontG
                 || x.CmdType == CommandItem.CommandType.RedFontA
                || x.CmdType == CommandItem.CommandType.RedFontB
                || x.CmdType == CommandItem.CommandType.RedFontC)
                .LastOrDefault();

            if (lastCmd == null || commandType != lastCmd.CmdType)
            {
                // The stored text is the decimal form from CommandTextBuilder.
                // CommandItem.GetBytes rebuilds font bytes from EscCommandUtil and does not read
                // it.
                _commands.Add(new CommandItem()
                {
                    CmdType = commandType,
                    CmdText = CommandTextBuilder.GetCommandStr(commandType, supportChinese, thermal),
                });
            }
        }

        /// <summary>
        /// 获取打印指令字节数据
        /// </summary>
        /// <param name="supportChinese"></param>
        /// <param name="thermal"></param>
        /// <returns></returns>
        public byte[] GetBytes(bool supportChinese, bool thermal, bool reverseCommandOrder = false)
        {
            var list = GetCommands();
            // Returns null when no commands exist. Printed flags are neither checked nor changed
            // here.
            if (list == null || list.Count == 0)
            {
                return null;
            }

            // Within each cut-delimited segment, every text item is moved to the front together
            // with any non-text items just before it, so these groups come out in reverse order.
            // Non-text items after the last text go just before the Cut. Trace: [FontA, Text1,
            // Text2, Cut] becomes [Text2, FontA, Text1, Cut].
            if (reverseCommandOrder)
            {
                List<CommandItem> commands = new List<CommandItem>(list);
                List<CommandItem> newList = new List<CommandItem>();
                List<CommandItem> cacheList = new List<CommandItem>();

                List<CommandItem> tempList = new List<CommandItem>();

                foreach (var item in commands)
                {
                    if (item.CmdType == CommandItem.CommandType.Text)
                    {
                        // The lines inside a text item are reversed on the stored item itself, so
                        // a second call with reverseCommandOrder flips them back. Example:
                        // "a\nb\n" splits to ["a","b",""] and becomes "\nb\na".
                        if (item.CmdText.Contains("\n"))
                        {
                            var lies = item.CmdText.Split(new string[] { "\n" }, StringSplitOptions.None);
                            item.CmdText = string.Join("\n", Enumerable.Reverse(lies));
                        }

                        cacheList.Add(item);

                        newList.InsertRange(0, cacheList);
                        cacheList.Clear();
                    }
                    else if (item.CmdType == CommandItem.CommandType.Cut)
                    {
                        newList.AddRange(cacheList);
                        newList.Add(item);

                        tempList.AddRange(newList);

                        
                        newList.Clear();
                        cacheList.Clear();
                    }
                    else
                    {
                        cacheList.Add(item);
                    }
                }

                // Items after the last Cut form a final segment, which is reordered the same way
                // but has no cut appended.
                if (cacheList.Count > 0 || newList.Count > 0)
                {
                    newList.AddRange(cacheList);
                    tempList.AddRange(newList);
                }

                list = tempList;
            }

            return BuldBytes(list, supportChinese, thermal);
        }

        /// <summary>
        /// 获取下一张小票的打印指令字节数据
        /// </summary>
        /// <param name="supportChinese"></param>
        /// <param name="thermal"></param>
        /// <returns></returns>
        public byte[] GetNextBytes(bool supportChinese, bool thermal, bool onlyText = false)
        {
            // Consumes the next receipt. A null result can also come from back-to-back cuts, so it
            // does not always mean that no commands are left.
            var list = GetNextCommands(onlyText);
            if (list == null || list.Count == 0)
            {
                return null;
            }

            return BuldBytes(list, supportChinese, thermal);
        }


        /// <summary>
        /// Joins the bytes of each item in order. An item that yields null adds an empty array, so
        /// the merger gets no null entries and size counts only real bytes.
        /// </summary>
        private byte[] BuldBytes(IList<CommandItem> datas, bool supportChinese, bool thermal)
        {
            byte[][] arrays = new byte[datas.Count][];
            int size = 0;

            for (int i = 0; i < datas.Count; i++)
            {
                var data = datas[i].GetBytes(supportChinese, thermal);
                if (data != null)
                {
                    arrays[i] = data;
                    size += data.Length;
                }
                else
                {
                    arrays[i] = new byte[0];
                }
            }

            byte[] newByteData = new byte[size];
            Array.Copy(EscCommandUtil.byteMerger(arrays), 0, newByteData, 0, EscCommandUtil.byteMerger(arrays).Length);
            return newByteData;
        }
    }
}
