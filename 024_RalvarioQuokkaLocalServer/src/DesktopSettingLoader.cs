/*
 * Copies a loaded profile into shared static configuration: database type, a built connection
 * string, listener prefixes, merchant, branch and token. If the profile or its inner setting is
 * null, the only change is creating an empty AppSetting when none exists.
 */
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Common.Config;

namespace Ralvario.Quokka.LocalServer
{
    public class DesktopSettingLoader
    {
        public static void InitSettingFromXmlConfig()
        {
            var profileSetting = QuokkaProfileSetting.Load();

            if (StaticConfig.Settings == null)
            {
                // An existing settings object is kept, so any field the profile does not overwrite
                // keeps its earlier value.
                StaticConfig.Settings = new AppSetting();
            }

            if (profileSetting is not null && profileSetting.ProfileSetting is not null)
            {
                StaticConfig.Settings.DatabaseType = profileSetting.ProfileSetting.DatabaseType;
                StaticConfig.Settings.ConnectionString = profileSetting.ProfileSetting.BuildConnectionString();
                StaticConfig.Settings.EncryptFields();

                // The request context is set only when both ids hold non-whitespace text, but the
                // static copies below are assigned either way, even when null or blank.
                if (!string.IsNullOrWhiteSpace(profileSetting.ProfileSetting.MerchantId) && !string.IsNullOrWhiteSpace(profileSetting.ProfileSetting.BranchId))
                {
                    RequestContext.SetValue(profileSetting.ProfileSetting.MerchantId,
                        profileSetting.ProfileSetting.BranchId);
                }

                QuokkaStaticConfig.HttplistenPrefixes = profileSetting.ProfileSetting.HttplistenPrefixes;
                QuokkaStaticConfig.MerchantId = profileSetting.ProfileSetting.MerchantId;
                QuokkaStaticConfig.BranchId = profileSetting.ProfileSetting.BranchId;
                QuokkaStaticConfig.SystemToken = profileSetting.ProfileSetting.SystemToken;
            }
        }
    }
}
