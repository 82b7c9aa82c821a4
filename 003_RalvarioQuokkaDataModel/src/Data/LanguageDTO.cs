namespace Ralvario.Quokka.DataModel.Data;

/// <summary>
/// Both strings are reference types left null unless assigned.
/// </summary>
public class LanguageDTO
{
    /// <summary>
    /// 区域性名称，用于标识
    /// </summary>
    public string CultureName { get; set; }
    /// <summary>
    /// 语言名称
    /// </summary>
    public string LanguageName { get; set; }
}
