using Ralvario.Quokka.Common.Enums;

namespace Ralvario.Quokka.Data.Service.Domain.Service
{
    /// <summary>
    /// Maps between product code strings and MachineTypeEnum; the two directions are not symmetric.
    /// </summary>
    public class MachineProductConvert
    {
        /// <summary>
        /// Null, empty or unrecognised codes give UnKnown. Both "ralvario-kiosk" and
        /// "ralvario-pos_pad" map to KIOSK, so a round trip through ToProductCode turns
        /// "ralvario-pos_pad" into "ralvario-kiosk".
        /// </summary>
        public static MachineTypeEnum ToMachineType(string productCode)
        {
            var machineType = MachineTypeEnum.UnKnown;
            if (!string.IsNullOrEmpty(productCode))
            {
                switch (productCode)
                {
                    case "ralvario-pos":
                        machineType = MachineTypeEnum.POS;
                        break;
                    case "ralvario-kiosk":
                    case "ralvario-pos_pad":
                        machineType = MachineTypeEnum.KIOSK;
                        break;
                    case "ralvario-kds":
                        machineType = MachineTypeEnum.KDS;
                        break;
                    case "ralvario-to":
                        machineType = MachineTypeEnum.TO;
                        break;
                    case "ralvario-ads":
                        machineType = MachineTypeEnum.TV;
                        break;
                    default:
                        machineType = MachineTypeEnum.UnKnown;
                        break;
                }
            }
            return machineType;
        }

        /// <summary>
        /// 转换产品代号
        /// </summary>
        /// <param name="machineType"></param>
        /// <returns></returns>
        public static string ToProductCode(MachineTypeEnum machineType)
        {
            // Returns an empty string for UnKnown or any other unlisted type, never null.
            switch (machineType)
            {
                case MachineTypeEnum.POS: return "ralvario-pos";
                case MachineTypeEnum.KIOSK: return "ralvario-kiosk";
                case MachineTypeEnum.KDS: return "ralvario-kds";
                case MachineTypeEnum.TO: return "ralvario-to";
                case MachineTypeEnum.TV: return "ralvario-ads";
                default: return "";
            }
        }

        /// <summary>
        /// POS and KIOSK share the single licence code "ralvario-pos_pad", so licence counts for
        /// both are looked up under one key. Other types give an empty string.
        /// </summary>
        public static string ToLicenseProductCode(MachineTypeEnum machineType)
        {
            var productCode = string.Empty;
            if (machineType == MachineTypeEnum.POS || machineType == MachineTypeEnum.KIOSK)
            {
                productCode = "ralvario-pos_pad";
            }
            else if (machineType == MachineTypeEnum.KDS)
            {
                productCode = "ralvario-kds";
            }
            else if (machineType == MachineTypeEnum.TO)
            {
                productCode = "ralvario-to";
            }
            else if (machineType == MachineTypeEnum.TV)
            {
                productCode = "ralvario-ads";
            }
            return productCode;
        }

        /// <summary>
        /// 获取产品对应的固定名称
        /// </summary>
        /// <param name="productCode"></param>
        /// <returns></returns>
        public static string GetFixedUserName(string productCode)
        {
            // Codes "ralvario-wms" and "ralvario-local" have a fixed name here but no
            // MachineTypeEnum mapping above; "ralvario-pos" and unknown codes give an empty
            // string.
            switch (productCode)
            {
                case "ralvario-kiosk":
                case "ralvario-pos_pad":
                    return "S-kiosk";
                case "ralvario-kds":
                    return "S-kds";
                case "ralvario-ads":
                    return "S-ads";
                case "ralvario-to":
                    return "S-to";
                case "ralvario-wms":
                    return "S-wms";
                case "ralvario-local":
                    return "S-local";
                default:
                    return "";
            }
        }

    }
}
