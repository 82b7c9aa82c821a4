/*
 * Reads an entity's key and parent key by reflection, finding the public property marked with
 * IdFieldAttribute or ParentIdFieldAttribute, inherited attributes included.
 */
using Ralvario.Infrastructure.Common.Entities;
using System;
using System.Linq;
using System.Reflection;

namespace Ralvario.Infrastructure.Common.DDD
{
    public static class DbEntityExtensions
    {
        /// <summary>
        /// Throws NotSupportedException when no property is marked; with several marked, the first
        /// one GetProperties returns is used.
        /// </summary>
        public static object GetEntityId(this AbstractBaseEntity dbEntitty)
        {
            PropertyInfo propertyInfo = dbEntitty.GetType().GetProperties().Where(p => p.GetCustomAttributes(typeof(IdFieldAttribute), true).Any()).FirstOrDefault();
            if (propertyInfo != null)
            {
                return propertyInfo.GetValue(dbEntitty);
            }
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Returns null both when no property is marked and when the marked property holds null.
        /// </summary>
        public static object GetEntityParentId(this AbstractBaseEntity dbEntitty)
        {
            PropertyInfo propertyInfo = dbEntitty.GetType().GetProperties().Where(p => p.GetCustomAttributes(typeof(ParentIdFieldAttribute), true).Any()).FirstOrDefault();
            if (propertyInfo != null)
            {
                return propertyInfo.GetValue(dbEntitty);
            }
            return null;
        }
    }
}
