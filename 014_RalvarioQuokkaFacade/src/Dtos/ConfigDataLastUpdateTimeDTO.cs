/*
 * Pairs a configuration type number with its last update time, held as a long.
 */
namespace Ralvario.Quokka.Facade.Dtos
{
    /// <summary>
    /// 门店配置信息模型 （用于云端配置信息返回）
    /// </summary>
	public class ConfigDataLastUpdateTimeDTO
	{
        public int ConfigType { get; set; }
        public long LastUpdatedAt { get; set; }
    }
}
