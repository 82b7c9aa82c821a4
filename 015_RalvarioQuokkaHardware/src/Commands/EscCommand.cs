/*
 * Collects a print job as a list of command items in a CommandColection and turns it into printer
 * bytes on request. Callers first add text, feeds, cuts, drawer pulses, codes, logos, alignment
 * and font items in print order. They then ask GetPrintBytes or GetPrintNextBytes for the encoded
 * job, repeated a given number of times. The Chinese-support and thermal flags are fixed at
 * construction and passed to every font item and byte conversion. Marked fields and properties are
 * written by Json.NET, so the builder and its pending commands can be stored and restored.
 */
using Newtonsoft.Json;
using Ralvario.Quokka.Hardware.Commands.Base;
using SkiaSharp;
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common;
using Ralvario.Quokka.Data.Service;


namespace Ralvario.Quokka.Hardware.Commands
{
    public class EscCommand
    {
        /// <summary>
        /// These private fields carry JsonProperty, so the pending commands and printer flags are
        /// serialized along with the public settings.
        /// </summary>
        [JsonProperty]
        private CommandColection _commands;
        [JsonProperty]
        private bool _supportChinese;
        [JsonProperty]
        private bool _thermal;

        [JsonProperty]
        public int FeedLines { get; set; }

        [JsonProperty]
        public int FirstFeedLines { get; set; }


        [JsonProperty]
        public int JobListFormat
        {
            get; set; }

        [JsonProperty]
        public bool DirectionForward
        {
            get; set; }
        [JsonProperty]
        public int LabelFontSize
        {
            get; set; }
        [JsonProperty]
        public bool EscPosUpsideDown
        {
            get; set; }

        public EscCommand(bool supportChinese, bool thermal, int firstFeedLines, int feedLines)
        {
            _commands = new CommandColection();
            _supportChinese = supportChinese;
            _thermal = thermal;
            FirstFeedLines = firstFeedLines;

            FeedLines = feedLines;
        }

        public IList<CommandItem> GetCommands()
        {
            return _commands.GetCommands();
        }


        public IList<CommandItem> GetNextCommands()
        {
            return _commands.GetNextCommands(true);
        }

        public IList<CommandItem> GetTextCommands()
        {
            return _commands.GetTextCommands();
        }

        /// <summary>
        /// Null text is dropped and empty text becomes two spaces. A line break is appended unless
        /// the text already ends in CR or LF, so Total is stored as Total\n, empty text as two
        /// spaces plus \n, and A\r unchanged.
        /// </summary>
        private void AddTextCommand(string content)
        {
            if (content is null) return;
            if (content.Length < 1) { content = "  "; }

            if (content[content.Length - 1] != '\r' && content[content.Length - 1] != '\n')
            {
                content = content + "\n";
            }
            _commands.AddTextCommand(content);
        }

        public void OutPutToPrinter(string content)
        {
            AddTextCommand(content);
        }

        public byte[] GetPrintBytes(int times)
        {
            // The upside-down flag is passed to the collection here, and a null result from the
            // collection is returned as null without wrapping or repetition.
            var cmdBytes = _commands.GetBytes(_supportChinese, _thermal, EscPosUpsideDown);
            if (cmdBytes is null) return null;
            var totalBytes = BuildBytes(cmdBytes, times);
            // Wrapping happens after repetition. With times 3, the on sequence appears once before
            // the three copies and the off sequence once after them.
            if (EscPosUpsideDown)
            {
                totalBytes = EscCommandUtil.WrapEscPosUpsideDown(totalBytes);
            }
            return totalBytes;
        }

        public byte[] GetPrintNextBytes(int times, bool onlyText = false)
        {
            // Unlike GetPrintBytes, this path never applies the upside-down wrapper, and onlyText
            // is handed on to the collection.
            var cmdBytes = _commands.GetNextBytes(_supportChinese, _thermal, onlyText);

            if (cmdBytes is null) return null;
            return BuildBytes(cmdBytes, times);
        }

        /// <summary>
        /// Duplicate individual print labels
        /// </summary>
        /// <param name="data"></param>
        /// <param name="times"></param>
        /// <returns></returns>
        private byte[] BuildBytes(byte[] data, int times)
        {
            // Concatenates times copies of data, so 100 bytes with times 3 give 300 bytes. With
            // times 1 the result is a new array holding a copy of data.
            byte[] totalBytes;
            if (times == 1)
            {
                totalBytes = new byte[data.Length];
                System.Array.Copy(data, 0, totalBytes, 0, data.Length);
            }
            else
            {
                totalBytes = new byte[data.Length * times];

                // Every slot refers to the same data array, and byteMerger then copies each slot
                // in order into one new array.
                var cmdBytes = new byte[times][];
                for (var i = 0; i < times; i++)
                {
                    cmdBytes[i] = data;
                }

                var bytes = EscCommandUtil.byteMerger(cmdBytes);

                System.Array.Copy(bytes, 0, totalBytes, 0, bytes.Length);
            }
            return totalBytes;
        }
        public void AddFeedPaperCutPartial()
        {
            _commands.AddCommand(CommandItem.CommandType.Cut, null);
        }

        public void AddFeed(int length)
        {
            // The feed length is stored as decimal text in the command item.
            _commands.AddCommand(CommandItem.CommandType.Feed, length.ToString());
        }

        public void AddOpenDrawer(int pinMode, int cashDrawerMode)
        {
            // pinMode 0 selects OpenDrawer1 and any other value selects OpenDrawer2.
            // cashDrawerMode travels as decimal text in both cases.
            if (pinMode == 0)
            {
                _commands.AddCommand(CommandItem.CommandType.OpenDrawer1, cashDrawerMode.ToString());
            }
            else
            {
                _commands.AddCommand(CommandItem.CommandType.OpenDrawer2, cashDrawerMode.ToString());
            }
        }

        public void AddBarCode(string info)
        {
            _commands.AddCommand(CommandItem.CommandType.BarCode, info);
        }

        public void AddQRCode(string info)
        {
            _commands.AddCommand(CommandItem.CommandType.QRCode, info);
        }

        public void AddLogo(string filePath)
        {
            _commands.AddCommand(CommandItem.CommandType.Logo, filePath);
        }

        public void SetAlignRight()
        {
            _commands.AddCommand(CommandItem.CommandType.AlignRight, null);
        }

        public void SetAlignCenter()
        {
            _commands.AddCommand(CommandItem.CommandType.AlignCenter, null);
        }

        public void SetAlignLeft()
        {
            _commands.AddCommand(CommandItem.CommandType.AlignLeft, null);
        }

        public void SetBlackFontA()
        {
            // Each font setter queues a font item with the flags captured at construction, so the
            // font bytes follow the printer type chosen in the constructor.
            _commands.AddFontCommand(CommandItem.CommandType.FontA, _supportChinese, _thermal);
        }

        public void SetBlackFontB()
        {
            _commands.AddFontCommand(CommandItem.CommandType.FontB, _supportChinese, _thermal);
        }

        public void SetBlackFontC()
        {
            _commands.AddFontCommand(CommandItem.CommandType.FontC, _supportChinese, _thermal);
        }

        public void SetBlackFontG()
        {
            _commands.AddFontCommand(CommandItem.CommandType.FontG, _supportChinese, _thermal);
        }

        public void SetRedFontA()
        {
            _commands.AddFontCommand(CommandItem.CommandType.RedFontA, _supportChinese, _thermal);
        }

        public void SetRedFontB()
        {
            _commands.AddFontCommand(CommandItem.CommandType.RedFontB, _supportChinese, _thermal);
        }
        public void SetRedFontC()
        {
            _commands.AddFontCommand(CommandItem.CommandType.RedFontC, _supportChinese, _thermal);
        }
    }
}
