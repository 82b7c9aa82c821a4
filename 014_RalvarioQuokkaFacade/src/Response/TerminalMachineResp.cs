namespace Ralvario.Quokka.Facade.Response
{
    /// <summary>
    /// One cash register with its binding state.
    /// </summary>
    public class TerminalMachineResp
    {
        /// <summary>
        /// 收银机ID
        /// </summary>
        public string? MachineID { get; set; }

        /// <summary>
        /// 是否已绑定
        /// </summary>
        public bool Binded { get; set; }
    }
}
