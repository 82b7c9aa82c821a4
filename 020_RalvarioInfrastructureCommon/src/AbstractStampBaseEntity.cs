/*
 * Stamps entities with creation and modification times taken from DateUtils.NowTime. Because both
 * methods hide the base ones with `new`, calls made through an AbstractBaseEntity reference skip
 * the stamping.
 */
using System;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Utilities;

public class AbstractStampBaseEntity : AbstractBaseEntity
{
    /// <summary>
    /// 创建时间
    /// </summary>
    public DateTime CreatedAt { get; set; }

    /// <summary>
    /// 修改时间
    /// </summary>
    public DateTime UpdatedAt { set; get; }

    public new void MarkNew()
    {
        base.MarkNew();
        CreatedAt = DateUtils.NowTime;
        UpdatedAt = DateUtils.NowTime;
    }

    public new void MarkDirty()
    {
        // A new entity's modification time was already set by MarkNew, so only entities that
        // already exist are marked dirty and restamped.
        if (!IsNew())
        {
            base.MarkDirty();
            UpdatedAt = DateUtils.NowTime;
        }
    }
}
