/*
 * Branch and merchant details for one branch, including its system token, zone, server mode code,
 * currency, and Iso2 and Iso3 codes. Most names are PascalCase, but branchUniqueId is camelCase,
 * which matters to case-sensitive serializers.
 */
namespace Ralvario.Quokka.Crm.Service.Dommain.Dtos
{
    public class BranchInfoResp
    {
        public string MerchantId { get; set; }//商户 ID
        public string MerchantName { get; set; }//商户名称
        public string BranchId { get; set; }//门店号
        public string BranchName { get; set; }//门店名称
        public string Email { get; set; }//邮箱地址
        public string Phone { get; set; }//电话号码
        public string SystemToken { get; set; }//系统 TOKEN
        public string BranchZoneId { get; set; }//门店所在区
        public int LocalServerPattern { get; set; }//门店服务器模式
        public long branchUniqueId { get; set; }//门店唯一编号
        public string Currency { get; set; }//商户币种：AUD,NZD,USD
        public string Iso2 { get; set; }
        public string Iso3 { get; set; }
    }
}
