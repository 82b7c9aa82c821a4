/*
 * Pairs a business id with a command string and a version string.
 */
namespace Ralvario.Quokka.DataModel.Data;

public class CommandControlDTO
{
    public long BuzId { get; set; }
    public string Command { get; set; }
    public string Version { get; set; }
}
