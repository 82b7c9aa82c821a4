using System.Text.Json.Nodes;

namespace EagleServer;

/// <summary>
/// What the platform knows of one branch: the reservation set-up its merchant made on the platform,
/// its price tables, and what the branch's server told it (sold-out items, stock, locked and merged
/// tables, menu version, self-service setting).
/// </summary>
public class Branch
{
    public JsonObject Setting { get; set; }
    public JsonArray MealTimes { get; set; } = new();
    public JsonArray Tags { get; set; } = new();
    public JsonArray Tables { get; set; } = new();
    public JsonArray Deposits { get; set; } = new();
    public JsonArray PriceTables { get; set; } = new();
    public HashSet<string> SoldOut { get; } = new();
    /// <summary>Item code -> stock control flag and quantity left.</summary>
    public Dictionary<string, (bool Control, decimal Qty)> Stock { get; } = new();
    /// <summary>Table -> name of who locked it.</summary>
    public Dictionary<string, string> Locks { get; } = new();
    /// <summary>Team -> its merged tables.</summary>
    public Dictionary<string, string> Teams { get; } = new();
    public string MenuVersion { get; set; }
    public JsonNode SelfSetting { get; set; }
    public int LastPickupNo { get; set; }
}
