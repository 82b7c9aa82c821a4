/*
 * Pairs a main code and a key code with an integer order index. It holds no logic.
 */
using System.ComponentModel.DataAnnotations;

namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    public class ArrangeItemDTO
    {

        public string? MainCode { get; set; }
        public string? KeyCode { get; set; }
        public int OrderIndex { get; set; }
    }
}
