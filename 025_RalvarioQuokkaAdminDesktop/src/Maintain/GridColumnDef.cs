/*
 * Holds settings for one grid column: caption, bound field name, text-box or check-box type,
 * editability and minimum width.
 */
namespace Ralvario.Quokka.Admin.Desktop.Maintain
{
  public class GridColumnDef
  {
    public enum ColumnTypeEnum
    {
      TextBox, CheckBox
    }
    public string Caption { get; set; }
    public string FieldName { get; set; }
    public ColumnTypeEnum ColumnType { get; set; }
    public bool AllowEdit { get; set; }
    public int MinWidth { get; set; }
  }
}
