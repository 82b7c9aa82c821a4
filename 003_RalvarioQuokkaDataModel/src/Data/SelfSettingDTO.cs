namespace Ralvario.Quokka.DataModel.Data;

/// <summary>
/// EnableBeginMessage is non-nullable here, unlike SelfSettingReq's, so it defaults to false.
/// </summary>
public class SelfSettingDTO
{
    /// <summary>
    /// 是否启用开启消息
    /// </summary>
    public bool EnableBeginMessage { get; set; }
    /// <summary>
    /// 开启消息
    /// </summary>
    public string BeginMessage { get; set; }
}
