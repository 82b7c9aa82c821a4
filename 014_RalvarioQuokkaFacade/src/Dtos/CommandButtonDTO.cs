/*
 * Describes one command button: its name, slot position, event and kind codes, size and colour
 * numbers, caption and font style flags, and whether it may be relocated or is disabled.
 */
namespace Ralvario.Quokka.Facade.Dtos
{
    public class CommandButtonDTO
    {
        public string ButtonName { get; set; }

        public int Position { get; set; }

        public int Event { get; set; }

        public int Kind { get; set; }

        public bool CanRelocate { get; set; }

        public bool Disable { get; set; }

        public int ButtonSize { get; set; }

        public int ButtonColor { get; set; }

        public string Caption { get; set; }

        public string FontName { get; set; }

        public int FontSize { get; set; }

        public bool FontBold { get; set; }

        public bool FontItalic { get; set; }

        public bool FontUnderline { get; set; }

        public bool FontStrikeout { get; set; }
    }
}
