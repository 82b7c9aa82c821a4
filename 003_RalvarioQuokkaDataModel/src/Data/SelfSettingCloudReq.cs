/*
 * Carries the begin-message settings along with merchant and branch ids; unlike SelfSettingReq,
 * its flag is not nullable.
 */
namespace Ralvario.Quokka.DataModel.Data;

public class SelfSettingCloudReq
{
    public string MerchantId { get; set; }
    public string BranchId { get; set; }
    /// <summary>
    /// 是否启用开启消息
    /// </summary>
    public bool EnableBeginMessage { get; set; }
    /// <summary>
    /// 开启消息
    /// </summary>
    public string BeginMessage { get; set; }
}
