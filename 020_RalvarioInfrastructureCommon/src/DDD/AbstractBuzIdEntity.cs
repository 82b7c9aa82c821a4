/*
 * Adds a long BuzId key. AutoSetupID gives it the next snowflake ID only while it is 0, then lets
 * the base fill the merchant and branch ids.
 */
using NodaTime.Extensions;
using Ralvario.Infrastructure.Common.Utilities;

namespace Ralvario.Infrastructure.Common.DDD
{
    public class AbstractBuzIdEntity : AbstractBaseEntity
    { 
        [IdField]
        public long BuzId { get; set; }
        public override void AutoSetupID()
        {
            if(this.BuzId == 0)
            {
                this.BuzId = IdUtil.GetNextSnowflakeID();
            }
            base.AutoSetupID();
        }
        

    }
}
