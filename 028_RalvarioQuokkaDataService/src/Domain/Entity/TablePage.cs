/*
 * Maps tablepage rows keyed by page number; CultureDescription returns Description unchanged and
 * cannot be set.
 */
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Data.Service.Domain.Entity
{
    [TableName("tablepage")]
    public class TablePage : AbstractBaseEntity
    {
        [IdField]
        public int PageNo { get; set; }
        public string Description { get; set; }

        public string CultureDescription { get
            {
                return this.Description;
            } }
    }
}
