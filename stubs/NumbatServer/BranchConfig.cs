using System.Text.Json.Nodes;

namespace NumbatServer;

/// <summary>A branch's config as the cloud holds it, with when each config kind last changed (Unix ms).</summary>
public class BranchConfig
{
    public JsonObject Config { get; set; } = new JsonObject();

    /// <summary>0: the branch keeps its own config; otherwise it takes the cloud's.</summary>
    public int BranchConfigType { get; set; }

    public Dictionary<string, long> UpdatedAt { get; } = new Dictionary<string, long>();
}
