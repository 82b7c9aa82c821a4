/*
 * Wraps a single machine identifier string for JSON transfer.
 */
namespace Ralvario.Quokka.Facade.Dtos
{
	public class MachineDTO
	{
		public string MachineID { get; set; }
    }
}
