using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Common.Enums;

namespace Ralvario.Quokka.Data.Service.Domain.Entity
{
    /// <summary>
    /// 本地设备
    /// </summary>
    [TableName("machineid")]
    public class Machine : AbstractBaseEntity
    {
        /// <summary>
        /// 编号
        /// </summary>
        [IdField]
        public string MachineID { get; set; }

        /// <summary>
        /// 终端唯一标识
        /// </summary>
        public string ClientUniqueID { get; set; }

        /// <summary>
        /// 禁用
        /// </summary>
        public bool Disabled { get; set; }

        /// <summary>
        /// 默认编号
        /// </summary>
        public int DefaultPrinter { get; set; }

        /// <summary>
        /// 默认点菜单编号
        /// </summary>
        public int DefaultCheckListPrinter { get; set; }

        /// <summary>
        /// 默认固定工作单编号
        /// </summary>
        public int FixedJobListPrinter { get; set; }

        /// <summary>
        /// 钱箱
        /// </summary>
        public string DefaultDrawerNo { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 添加时间
        /// </summary>
        public DateTime CreateAt { get; set; }


        /// <summary>
        /// 绑定时间
        /// </summary>
        public DateTime? BindAt { get; set; }

        /// <summary>
        /// 默认KDS屏位置
        /// </summary>
        public int DefaultKitchenScreen { get; set; }

        /// <summary>
        /// 在线数据更新Ip;
        /// 用于某些服务自动下载菜品图片使用
        /// </summary>
        public string IpAddress { get; set; }

        /// <summary>
        /// 产品类型
        /// </summary>
        public MachineTypeEnum MachineType { set; get; }

        /// <summary>
        /// 初始化默认列表
        /// </summary>
        /// <returns></returns>
        public static IEnumerable<Machine> InitDefaultList()
        {
            // Seeds one device of each machine type. Only the TO entry sets FixedJobListPrinter
            // (1); the other numeric fields keep their zero defaults, and Disabled is false. A new
            // list is built on each call.
            return new List<Machine>()
            {
                new() { MachineID = "RalvarioPos1",MachineType = MachineTypeEnum.POS},
                new() { MachineID = "KDS1",MachineType = MachineTypeEnum.KDS},
                new() { MachineID = "Kiosk1", MachineType = MachineTypeEnum.KIOSK },
                new() { MachineID = "RalvarioTo1", MachineType = MachineTypeEnum.TO,FixedJobListPrinter = 1 },
                new() { MachineID = "ADS1", MachineType = MachineTypeEnum.TV },
            };
        }
    }
}
