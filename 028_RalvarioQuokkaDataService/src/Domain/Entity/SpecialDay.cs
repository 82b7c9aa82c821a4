/*
 * Maps specialdaytable: the string start date is key and sort field, the end date is tagged as
 * parent id, and Active starts true.
 */
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Data.Service.Domain.Entity
{
    [TableName("specialdaytable")]
    public class SpecialDay : AbstractBaseEntity
    {
        [IdField]
        [OrderByField]
        public string SpecialStartDate { get; set; }
        [ParentIdField]
        public string SpecialEndDate { get; set; }
        public string Description1 { get; set; }
        public string Description2 { get; set; }
        public bool Active { get; set; } = true;
    }
}
