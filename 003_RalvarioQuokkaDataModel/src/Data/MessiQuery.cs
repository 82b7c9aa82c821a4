/*
 * Filter for listing messages by type, optional time range, table, machine and read state.
 */
namespace Ralvario.Quokka.DataModel.Data;

public class MessiQuery
{
    public MessiTypeEnum MessiType { get; set; }
    /// <summary>
    /// The nullable bounds and flag let a caller leave a filter unset, while MessiType, a plain
    /// enum, always carries a value.
    /// </summary>
    public DateTime? StartTime { get; set; }
    public DateTime? EndTime { get; set; }
    /// <summary>
    /// 最高条数判断是否会继续加载的时间点
    /// </summary>
    public DateTime? Top1SearchTime { get; set; }
    public string? TableNo { get; set; }
        
    public string MachineID { get; set; }
    /// <summary>
    /// 已阅标志
    /// </summary>
    public bool? ReadFlag { get; set; }
}
