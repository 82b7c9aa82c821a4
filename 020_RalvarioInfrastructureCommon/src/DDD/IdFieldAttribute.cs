/*
 * Marker attribute for the property GetEntityId reads as an entity's key.
 */
using System;

namespace Ralvario.Infrastructure.Common.DDD
{
    public class IdFieldAttribute:Attribute
    {
    }
}
