namespace Ralvario.Quokka.Data.Service.Domain.Enums;

/// <summary>
/// Kinds of store config synced from the cloud, one sync log row each; stored by their number.
/// </summary>
public enum ConfigTypeEnum
{
    ACCESS_MENU = 1,
    DISCOUNT_SCHEMA = 2,
    PAY_METHODS = 3,
    PICTURES = 4,
    SHOP_LAYOUT = 5,
    SHOP_LAYOUT_PART = 6,
    USER_GROUP = 7,
    /// <summary>
    /// Charge scopes, special days and self-service settings.
    /// </summary>
    OTHER = 8
}
