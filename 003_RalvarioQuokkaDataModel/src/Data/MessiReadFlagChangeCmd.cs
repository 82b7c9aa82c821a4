/*
 * Sets a message read flag, together with a machine id.
 */
namespace Ralvario.Quokka.DataModel.Data;

public class MessiReadFlagChangeCmd
{
    public bool ReadFlag { get; set; }
    public string MachineID { get; set; }
}
