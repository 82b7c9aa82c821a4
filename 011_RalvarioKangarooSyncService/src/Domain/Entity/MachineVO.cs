/*
 * Describes one PAD terminal and derives a display label from its numeric MachineType through
 * MachineTypeEnum.
 */
using Ralvario.Quokka.Common.Enums;

namespace Ralvario.Kangaroo.Sync.Service.Domain.Entity
{
    public class MachineVO
    {
        public string MachineID { get; set; }
        //电脑登录的唯一值
        public string ClientUniqueID { get; set; }
        //电脑IP
        public string IpAddress { get; set; }
        //是否禁用
        public bool Disabled { get; set; }
        //PAD终端类型 PAD(0)  PAD-ZKDS(1)  PAD-ZADS(2)  对应的描述 PAD-POS PAD-RalvarioKDS PAD-RalvarioADS
        public int MachineType { get; set; }

        //PAD终端Desc
        public string MachineTypeDesc
        {
            // The label is computed on each read, so it always follows the current MachineType.
            get
            {
                // POS, KDS and TV map to fixed labels; any other value, such as 7, yields
                // 'Unkown-7', so the property never returns null.
                if(MachineType == (int)MachineTypeEnum.POS)
                {
                    return "PAD-POS";
                }else if(MachineType == (int)MachineTypeEnum.KDS)
                {
                    return "PAD-RalvarioKDS";
                }else if(MachineType == (int)MachineTypeEnum.TV)
                {
                    return "PAD-RalvarioADS";
                }else
                {
                    return "Unkown-"+ MachineType;
                }
            }
        }
    }
}
