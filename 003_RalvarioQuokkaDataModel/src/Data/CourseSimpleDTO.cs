/*
 * Holds the same course fields as CourseDTO, without its category list.
 */
namespace Ralvario.Quokka.DataModel.Data;

public class CourseSimpleDTO
{
    public string CourseCode { get; set; }
    
    /// <summary>
    /// These two fields are marked obsolete, so the compiler warns wherever they are used.
    /// </summary>
    [Obsolete("暂保留多语言兼容前端")]
    public string Description1 { get; set;}
    [Obsolete("暂保留多语言兼容前端")]
    public string Description2 { get; set;}
    public int OrderIndex { get; set; }
    public string CultureDescription { get; set;}
}
