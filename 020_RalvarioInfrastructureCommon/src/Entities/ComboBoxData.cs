namespace Ralvario.Infrastructure.Common.Entities
{
    /// <summary>
    /// One choice of a combo box: Text is shown, Value or Index is bound as the selected value.
    /// </summary>
    public class ComboBoxData
    {
        public string Value { get; set; }

        public int Index { get; set; }

        public string Text { get; set; }
    }
}
