/*
 * Holds the export time, as a string, for an export summary.
 */
namespace Ralvario.Quokka.DataAssistant.Models
{
    /// <summary>
    /// 导出概览
    /// </summary>
    public class ExportOverview
    {
        public string ExportTime { get; set; }
    }
}
