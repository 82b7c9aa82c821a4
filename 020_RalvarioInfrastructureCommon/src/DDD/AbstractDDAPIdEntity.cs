/*
 * Entity base with a long primary key that AutoSetupID fills from a snowflake generator while
 * still zero.
 */
using Ralvario.Infrastructure.Common.Utilities;

namespace Ralvario.Infrastructure.Common.DDD
{
    public class AbstractDDAPIdEntity : AbstractBaseEntity
    {
        /// <summary>
        /// bigint
        /// </summary>
        [IdField]
        public long PId { get; set; } //ID,主键 bigint 

        public override void AutoSetupID()
        {
            // Zero means unset, so any ID already assigned is kept.
            if (this.PId == 0)
            {
                this.PId = IdUtil.GetNextSnowflakeID();
            }
            base.AutoSetupID();
        }
    }
}
