namespace Ralvario.Quokka.Hardware.Printer.UnicodeToZPL
{
    /// <summary>
    /// One run of a repeated character: the character and how many times it repeats.
    /// </summary>
    internal class CompressCodeInfo
    {
        public CompressCodeInfo(string code, int count)
        {
            Code = code;
            Count = count;
        }

        public string Code { get; set; }

        public int Count { get; set; }
    }
}
