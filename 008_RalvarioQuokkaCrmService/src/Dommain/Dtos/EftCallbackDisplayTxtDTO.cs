using System.Collections.Generic;

namespace Ralvario.Quokka.Crm.Service.Dommain.Dtos
{
    /// <summary>
    /// EFT设备显示信息的内容格式
    /// </summary>
    public class EftCallbackDisplayTxtDTO
    {
        /// <summary>
        /// 显示屏行数量
        /// </summary>
        public int NumberOfLines { get; set; }
        /// <summary>
        /// 显示屏每行字符数量
        /// </summary>
        public int LineLength { get; set; }
        
        /// <summary>
        /// 显示内容
        /// </summary>
        public List<string> DisplayText { get; set; }

        /// <summary>
        /// 显示信息
        /// </summary>
        public string DisplayTextMsg { 
            // DisplayText must hold at least two entries, or this getter throws. With "APPROVED"
            // and "00" it gives "APPROVED-00"; with an empty or null second line it gives
            // "APPROVED" alone.
            get { 
                return DisplayText[0] + (!string.IsNullOrEmpty(DisplayText[1])  ? "-" + DisplayText[1] : ""); 
            }
            // The setter discards any value, so this text always comes from DisplayText.
            set {}
        }
    }
}
