/*
 * Extends the profile settings with a nullable system unique identifier.
 */
using Ralvario.Quokka.Common.Config;

namespace Ralvario.Quokka.Api.core.Models;

public class ProfileSettingModel : ProfileSetting
{

    /// <summary>
    /// 系统唯一识别码
    /// </summary>
    public string? SystemUniqueId
    {
        get;set;
    }

}
