using Ralvario.Quokka.Common.Enums;

namespace Ralvario.Quokka.Facade.Response
{
    /// <summary>
    /// One EFTPOS device linked to a terminal.
    /// </summary>
    public class TerminalEFTResp
    {
        /// <summary>
        /// EFTPOS类型
        /// </summary>
        public string? EFTName { get; set; }

        /// <summary>
        /// 连接方式
        /// </summary>
        public LinkToDeviceEnum LinkToDevice { get; set; }

        /// <summary>
        /// EFTID
        /// </summary>
        public string? BindNo { get; set; }

        /// <summary>
        /// EFTPOS描述
        /// </summary>
        public string? Description { get; set; }
    }
}
