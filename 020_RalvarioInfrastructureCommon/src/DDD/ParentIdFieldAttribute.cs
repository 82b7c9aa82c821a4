/*
 * Marker attribute for the property GetEntityParentId reads as the parent key.
 */
using System;

namespace Ralvario.Infrastructure.Common.DDD
{
    public class ParentIdFieldAttribute:Attribute
    {
    }
}
