/*
 * Wraps a list of last update times, one entry per configuration type number.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Facade.Dtos
{
    /// <summary>
    /// 门店配置信息模型 （用于云端配置信息返回）
    /// </summary>
	public class CloudConfigSyncReq
	{
        public List<ConfigDataLastUpdateTimeDTO> ConfigDataLastUpdateTimes { get; set; }
    }
}
