using System.Collections.Generic;

namespace Ralvario.Infrastructure.Common.Entities;

/// <summary>
/// 带分页参数的记录
/// </summary>
public class PagerRecord<T>
{
    /// <summary>
    /// 记录列表
    /// </summary>
    public List<T> RecordList { get; set; }

    /// <summary>
    /// 记录数
    /// </summary>
    public int ItemCount { get; set; }

    /// <summary>
    /// 当前页。从0算起
    /// </summary>
    public int CurrentPage { get; set; }

    /// <summary>
    /// 总页数
    /// </summary>
    public int Pages { get; set; }
}
