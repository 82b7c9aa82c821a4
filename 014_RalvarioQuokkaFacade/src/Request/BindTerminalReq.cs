/*
 * Carries what a POS terminal sends to bind itself: a required hardware ID of at most 15
 * characters, a required client ID of at most 100, and a product code.
 */
using Ralvario.Quokka.Common.Enums;
using System.ComponentModel.DataAnnotations;

namespace Ralvario.Quokka.Facade.Request
{
    public class BindTerminalReq 
    {
        /// <summary>
        /// POS终端硬件唯一标识
        /// </summary>
        [Required]
        [MaxLength(15)]
        public string MachineID { get; set; }

        /// <summary>
        /// 客户端唯一标识
        /// </summary>
        [Required]
        [MaxLength(100)]
        public string ClientUniqueID { get; set; }
        
        public string ProductCode { get; set; }

        /// <summary>
        /// The obsolete attribute points callers to ProductCode, and any use of this property
        /// raises a compiler warning.
        /// </summary>
        [System.Obsolete("添加了ProductCode，该字段作废")]
        public MachineTypeEnum MachineType { get; set; }
    }
}
