namespace Ralvario.Quokka.Data.Service.Domain.Entity
{
    /// <summary>
    /// Position and size of one table button, written without touching its other columns.
    /// </summary>
    public class TableLayout
    {
        public string TableNo { get; set; }
        public int ButtonWidth { get; set; }
        public int ButtonHeight { get; set; }
        public int ButtonX { get; set; }
        public int ButtonY { get; set; }
    }
}
