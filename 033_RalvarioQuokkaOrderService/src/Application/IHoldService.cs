using Ralvario.Quokka.Order.Service.Domain.Entity;

namespace Ralvario.Quokka.Order.Service.Application
{
    /// <summary>
    /// 订单暂存
    /// </summary>
    public interface IHoldService
    {
        /// <summary>
        /// 查询暂存信息
        /// </summary>
        /// <param name="holdNo"></param>
        /// <returns></returns>
        HoldHead GetHoldByHoldNo(string holdNo);

        /// <summary>
        /// 更改厨显  点单打印 状态
        /// </summary>
        /// <param name="holdNo"></param>
        /// <returns></returns>
        bool UpdateCheckListPrinted(string holdNo);

        /// <summary>
        /// 更改 厨显 点单 状态
        /// </summary>
        /// <param name="holdNo"></param>
        /// <returns></returns>
        bool UpdateItemPrinted(string holdNo);
    }
}
