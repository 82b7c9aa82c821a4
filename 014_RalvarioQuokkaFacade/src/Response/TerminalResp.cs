/*
 * Gathers terminal setup data: the machine list with bind flags, EFTPOS descriptions for the
 * machine and terminal sides, and menu groups.
 */
using Ralvario.Quokka.Facade.Dtos;

namespace Ralvario.Quokka.Facade.Response
{
    /// <summary>
    /// Every member is nullable, so callers must handle an absent machine list or menu list.
    /// </summary>
    public class TerminalResp
    {
        /// <summary>
        /// 收银机信息
        /// </summary>
        public IList<TerminalMachineResp>? MachineList { get; set; }

        /// <summary>
        /// 收银机对应的EFTPOS类型
        /// </summary>
        public string? EFTPOSDescription { get; set; }

        /// <summary>
        /// 终端对应的EFTPOS类型
        /// </summary>
        public string? EFTPOSDescription2 { get; set; }

        public string? LinkEFTPOSTypeDesc1 { get; set; }

        public string? LinkEFTPOSTypeDesc2 { get; set; }

        /// <summary>
        /// Menu List
        /// </summary>
        public IList<MenuGroupDTO>? MenuGroups { get; set; }
    }
}
