using Ralvario.Quokka.Data.Service.Domain.Enums;

namespace Ralvario.Quokka.Data.Service.Domain.Entity
{
    /// <summary>
    /// Appearance of one table button: description, seats, page, shape and position.
    /// </summary>
    public class TableAspect
    {
        public string TableNo { get; set; }
        public string Description { get; set; }
        public int Seats { get; set; }
        public bool PropertyFlag { get; set; }
        public int PageFlag { get; set; }
        public ButtonShapeEnum ButtonShape { get; set; }
        public int ButtonWidth { get; set; }
        public int ButtonHeight { get; set; }
        public int ButtonX { get; set; }
        public int ButtonY { get; set; }
    }
}
