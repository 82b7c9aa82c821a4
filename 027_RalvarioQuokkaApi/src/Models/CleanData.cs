/*
 * Request models: BranchValidate holds the merchant id, branch id and token sent with a request,
 * and CleanDataType adds one boolean per kind of stored data a request can select.
 */
namespace Ralvario.Quokka.Api.Models;

public class BranchValidate
{
    public string MerchantId { get; set; }

    public string BranchId { get; set; }

    public string Token { get; set; }
}

public class CleanDataType : BranchValidate
{
    public bool Log { get; set; }

    public bool MenuGroup { get; set; }

    public bool ItemGroup { get; set; }

    public bool Category { get; set; }

    public bool PresetNote { get; set; }

    public bool MenuItem { get; set; }

    public bool SubMenuLink { get; set; }

    public bool SubItemGroup { get; set; }

    public bool InstructionLink { get; set; }

    public bool PreAndBack { get; set; }
}
