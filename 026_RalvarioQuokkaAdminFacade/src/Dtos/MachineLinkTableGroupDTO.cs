namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    /// <summary>
    /// A table page a machine shows; TablePageDesc is the page's description, filled when listed.
    /// </summary>
    public class MachineLinkTableGroupDTO
    {
        public string MachineID { get; set; }

        public int TablePageNo { get; set; }

        public string TablePageDesc { get; set; }
    }
}
