using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Data.Service.Domain.Enums;

namespace Ralvario.Quokka.Data.Service.Domain.Entity;

/// <summary>
/// Table occupancy state, stored as a number.
/// </summary>
public enum TableStatusEnum {
    UnAvailable = 0,
    Ready = 1,
    PayAsYouGo = 2,
    Occupied = 3,
    /// <summary>
    /// Paid and left; to be cleared before it is ready again.
    /// </summary>
    DIRTY = 4,
}

/// <summary>
/// Service stage of a table. The course names reuse the enum identifiers as written.
/// </summary>
public enum TableServiceStatusEnum
{
    Occupied = 0,
    Entree = 1,
    MainCourse = 2,
    Desert = 3,
    Others = 4
}

/// <summary>
/// One table button on a table page, with its live status and locks; keyed by table number.
/// </summary>
[TableName("tableset")]
public class TableSet : AbstractBaseEntity
{
    public TableStatusEnum Status { get; set; }
    [IdField]
    public string TableNo { get; set; }
    public int Seats { get; set; }
    public string FontName { get; set; }
    public int FontSize { get; set; }
    public bool FontBold { get; set; }
    public bool FontItalic { get; set; }
    public bool FontUnderline { get; set; }
    public bool FontStrikeout { get; set; }
    public ButtonShapeEnum ButtonShape { get; set; }
    public int ButtonWidth { get; set; }
    public int ButtonHeight { get; set; }
    public int ButtonX { get; set; }
    public int ButtonY { get; set; }
    /// <summary>
    /// True for a real table; false for a button with no table behind it.
    /// </summary>
    public bool PropertyFlag { get; set; }
    public string Description { get; set; }
    public int PageFlag { get; set; }
    public int PDAPosition { get; set; }
    public decimal MinimumChargePerTable { get; set; }
    public TableServiceStatusEnum ServiceStatus { get; set; }
    public string IPAddress { get; set; }
    public bool SelfOrderStatus { get; set; }
    public bool TerminalConnected { get; set; }
    /// <summary>
    /// Name of the staff locker holding the table; blank when free.
    /// </summary>
    public string TableLockerName { get; set; }
    public bool OnlineOrderTable { get; set; }
    /// <summary>
    /// Machine of the ralvario-to lock; blank when free.
    /// </summary>
    public string RalvarioTOTableLockName { get; set; }
    /// <summary>
    /// Tables sharing a team number are combined into one group.
    /// </summary>
    public string TeamNo { get; set; }
    public DateTime? LockUpdateTime { get; set; }
    public DateTime? TeamLocalTime { get; set; }

    public bool RalvarioTOTableLocked => !string.IsNullOrEmpty(RalvarioTOTableLockName);
}
