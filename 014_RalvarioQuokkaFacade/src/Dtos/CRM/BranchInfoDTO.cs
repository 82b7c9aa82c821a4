namespace Ralvario.Quokka.Facade.Dtos.CRM
{
    /// <summary>
    /// Branch profile. BranchZoneId names the time zone used for the branch's local times. Currency
    /// holds a symbol, not a code. Iso2 and Iso3 are two- and three-letter country codes.
    /// </summary>
    public class BranchInfoDTO
    {

      /// <summary>
      /// 集团ID
      /// </summary>    

        public string  MerchantId { get; set; }
      /// <summary>
      /// 集团名称
      /// </summary>    

        public string  MerchantName { get; set; }
      /// <summary>
      /// 门店ID
      /// </summary>    

        public string  BranchId { get; set; }
      /// <summary>
      /// 门店名称
      /// </summary>    

        public string  BranchName { get; set; }

      /// <summary>
      /// 门店邮箱
      /// </summary>    

        public string  Email { get; set; }
      /// <summary>
      /// 门店电话
      /// </summary>    

        public string  Phone { get; set; }

      /// <summary>
      /// 门店令牌
      /// </summary>    

        public string  SystemToken { get; set; }

      /// <summary>
      /// 门店时区
      /// </summary>    

        public string  BranchZoneId { get; set; }
      /// <summary>
      /// 门店模式
      /// </summary>    

        public int  LocalServerPattern { get; set; }

      /// <summary>
      /// 门店使用的币种符号
      /// </summary>    

        public string  Currency { get; set; }
      /// <summary>
      /// 国家代码 （2位）
      /// </summary>    

        public string  Iso2 { get; set; }
      /// <summary>
      /// 国家代码 （3位）
      /// </summary>    

        public string  Iso3 { get; set; }


    }
}
