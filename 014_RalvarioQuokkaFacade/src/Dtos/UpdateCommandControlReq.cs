/*
 * Asks to set a new CommandControlStatusEnum status on the command-control entry identified by
 * BuzId.
 */
using Ralvario.Quokka.Data.Service.Domain.Enums;
using System.ComponentModel.DataAnnotations;
namespace Ralvario.Quokka.Facade.Dtos
{
    public class UpdateCommandControlReq
    {
        [Required]
        public long BuzId { get; set; }
        public CommandControlStatusEnum Status { get; set; }
    }
}
