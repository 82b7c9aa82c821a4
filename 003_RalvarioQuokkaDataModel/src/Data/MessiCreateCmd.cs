/*
 * Input for creating a message of a given type, tied to a table, order, machine and operation
 * time.
 */
namespace Ralvario.Quokka.DataModel.Data;

public class MessiCreateCmd
{
    public MessiTypeEnum MessiType { get; set; }
    public string TableNo { get; set; }
    public string OrderNo { get; set; }
    public string Message { get; set; }
    public DateTime OperateAt { get; set; }
    public string MachineID { get; set; }
}
