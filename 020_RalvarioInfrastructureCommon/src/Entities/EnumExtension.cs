/*
 * Adds ToDescription to enums, returning the text of the value's DescriptionAttribute, or the
 * member name when none applies.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace Ralvario.Infrastructure.Common.Entities
{
    public static class EnumExtension
    {
        public static string ToDescription(this Enum val)
        {
            var attribute = val.GetType().GetMember(val.ToString())[0].GetCustomAttributes(typeof(DescriptionAttribute), false);
            // Falls back to the name when the member has no DescriptionAttribute; inherited
            // attributes are not searched.
            if (attribute == null || attribute.Length != 1)
            {
                return val.ToString();
            }
            else
            {
                return (attribute.Single() as DescriptionAttribute).Description;
            }
        }
    }
}
