/*
 * Marker attribute with no members; TrackingSource places it on OperateAt.
 */
using System;

namespace Ralvario.Infrastructure.Common.DDD
{
    public class OrderByFieldAttribute:Attribute
    {
       
    }
}
