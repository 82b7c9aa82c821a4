/*
 * JsonIgnore keeps MerchantId and BranchId out of the record's JSON.
 */
using System.Text.Json.Serialization;

namespace NumbatServer;

/// <summary>One pushed item as the push centre lists it (007 PushRecordDTO).</summary>
public class PushRecord
{
    [JsonIgnore] public string MerchantId { get; set; }
    [JsonIgnore] public string BranchId { get; set; }
    public long Id { get; set; }
    public int SourceType { get; set; }
    public int OptionType { get; set; }
    public int PushType { get; set; }
    public int BuzType { get; set; }
    public string BuzDate { get; set; }
    public long DataMainId { get; set; }
    public string BatchNo { get; set; }
    public string ThirdStatus { get; set; }
    public string ReceivedData { get; set; }
    public string RequestJson { get; set; }
    public string PushDate { get; set; }
    public string Msg { get; set; }
}
