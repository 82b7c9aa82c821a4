/*
 * Member code rule with rule type, prefix, suffix and length plus audit fields. Its members are
 * public fields rather than properties, and its timestamps are strings.
 */
namespace Ralvario.Quokka.Crm.Service.Dommain.Dtos
{
    public class MemberCodeRuleDTO
    {
        public long Id;
        public string MerchantId;
        public int RuleType;
        public string Prefix;
        public string Suffix;
        public int Length;
        public string Remark;
        public string CreatedBy;
        public string CreatedAt;
        public string UpdatedBy;
        public string UpdatedAt;
    }
}
