/*
 * Builds ESC/POS byte streams with EscCommand and checks them byte by byte: on a receipt the text,
 * QR data, centre alignment and partial cut each appear once per copy; upside-down printing
 * reverses the line order between its on and off codes; and a large currency symbol is drawn as
 * bit-image bands.
 */
using System.Linq;
using System.Text;
using Ralvario.Quokka.Hardware.Commands;
using Xunit;

namespace Ralvario.Tests.Hardware
{
    public class PrinterCommandTests
    {
        // The server's start registers the code pages the printers' text encoding needs.
        static PrinterCommandTests() => Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

        /// <summary>
        /// Counts every position where part occurs in data, overlapping matches included, by
        /// comparing a window of part's length at each start offset.
        /// </summary>
        private static int Count(byte[] data, byte[] part) =>
            Enumerable.Range(0, data.Length - part.Length + 1).Count(i => data.Skip(i).Take(part.Length).SequenceEqual(part));

        [Fact]
        public void ReceiptBytesHoldTextQrCodeAndCutForEachCopy()
        {
            var cmd = new EscCommand(false, true, 0, 3);
            cmd.SetAlignCenter();
            cmd.OutPutToPrinter("TABLE 12");
            cmd.AddQRCode("ORDER-1001");
            cmd.AddFeedPaperCutPartial();

            byte[] one = cmd.GetPrintBytes(1);
            byte[] two = cmd.GetPrintBytes(2);

            Assert.Equal(1, Count(one, Encoding.ASCII.GetBytes("TABLE 12\n")));
            Assert.Equal(1, Count(one, Encoding.ASCII.GetBytes("ORDER-1001")));
            Assert.Equal(1, Count(one, EscCommandUtil.GetFeedPaperCutPartialCmdBytes()));
            Assert.Equal(1, Count(one, EscCommandUtil.alignCenter()));
            // Two copies are the one-copy bytes repeated end to end, with nothing added between
            // them.
            Assert.Equal(one.Concat(one), two);
        }

        [Fact]
        public void UpsideDownReceiptsPrintLastLineFirst()
        {
            var cmd = new EscCommand(false, true, 0, 0) { EscPosUpsideDown = true };
            cmd.OutPutToPrinter("FIRST");
            cmd.OutPutToPrinter("SECOND");
            string text = Encoding.ASCII.GetString(cmd.GetPrintBytes(1));
            Assert.True(text.IndexOf("SECOND") >= 0 && text.IndexOf("SECOND") < text.IndexOf("FIRST"));
            Assert.StartsWith(Encoding.ASCII.GetString(EscCommandUtil.EscPosUpsideDownOn), text);
            Assert.EndsWith(Encoding.ASCII.GetString(EscCommandUtil.EscPosUpsideDownOff), text);
        }

        [Fact]
        public void LargeCurrencySymbolPrintsItsSecondBandOnANewLine()
        {
            byte[] bytes = EscCommandUtil.GetCurrencySymbolCmdBytes("₫", 30);
            // An ESC * header is five bytes (ESC, '*', mode, nL, nH), and each column of a 24-dot
            // band takes three bytes; with nL 20 and nH 0 the first band ends at 5 + 60 = 65,
            // where line spacing, a newline and the next band's header must follow.
            int firstBandEnd = 5 + 3 * (bytes[3] + bytes[4] * 256);
            Assert.Equal(new byte[] { 0x1B, (byte)'3', 24, (byte)'\n', 0x1B, (byte)'*', 33 }, bytes.Skip(firstBandEnd).Take(7));
        }
    }
}
