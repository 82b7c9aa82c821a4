/*
 * Checks an object's public properties against Required, MaxLength and MinLength annotations by
 * reflection, then throws one exception whose message joins every violation found. Other
 * validation attributes are read but skipped. An attribute matches only by exact type, so
 * subclasses of these three are not checked.
 */
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Entities;


namespace Ralvario.Infrastructure.Common.Helper
{
    /// <summary>
    /// 实体参数验证帮助类
    /// </summary>
    public class ParameterValidateHelper
    {
        /// <summary>
        /// 实体参数验证
        /// </summary>
        public static void Verify(object entity)
        {
            // Messages accumulate here across all properties, so one call reports every failure
            // rather than only the first.
            StringBuilder strb = new StringBuilder();
            try
            {
                foreach (PropertyInfo property in entity.GetType().GetProperties())
                {
                    var attrs = property.GetCustomAttributes(typeof(ValidationAttribute), false);
                    foreach (var attr in attrs)
                    {
                        // val is read once per attribute, so a property with several attributes
                        // calls its getter once for each.
                        object val = property.GetValue(entity);
                        if (attr.GetType() == typeof(RequiredAttribute))
                        {
                            var requiredAttribute = (RequiredAttribute)attr;
                            // ToString is used so that non-string values also count: null, empty
                            // or whitespace text fails Required.
                            if (val == null || string.IsNullOrWhiteSpace(val.ToString()))
                            {
                                // Default messages are appended without a line break, while custom
                                // ErrorMessage text goes through FormatErrorMessage and ends with
                                // one.
                                if (string.IsNullOrEmpty(requiredAttribute.ErrorMessage))
                                    strb.AppendFormat("The [{0}] field is required.", property.Name);
                                else
                                    strb.AppendLine(requiredAttribute.FormatErrorMessage(property.Name));
                            }
                        }
                        else if (attr.GetType() == typeof(MaxLengthAttribute))
                        {
                            var maxLengthAttribute = (MaxLengthAttribute)attr;
                            // Length is taken on the ToString text, so a non-string value is
                            // measured by its text form, and null fails this check too. Example:
                            // MaxLength(5) with "abcdef" gives 6 > 5 and adds a message.
                            if (val == null || val.ToString().Length > maxLengthAttribute.Length)
                            {
                                if (string.IsNullOrEmpty(maxLengthAttribute.ErrorMessage))
                                    strb.AppendFormat("The field [{0}] must be a string with a maximum length of '{1}'.", property.Name, maxLengthAttribute.Length.ToString());
                                else
                                    strb.AppendLine(maxLengthAttribute.FormatErrorMessage(property.Name));
                            }
                        }
                        else if (attr.GetType() == typeof(MinLengthAttribute))
                        {
                            var minLengthAttribute = (MinLengthAttribute)attr;
                            // Null fails here as well; MinLength(3) with "ab" gives 2 < 3.
                            if (val == null || val.ToString().Length < minLengthAttribute.Length)
                            {
                                if (string.IsNullOrEmpty(minLengthAttribute.ErrorMessage))
                                    strb.AppendFormat("The field [{0}] must be a string with a minimum length of '{1}'.", property.Name, minLengthAttribute.Length.ToString());
                                else
                                    strb.AppendLine(minLengthAttribute.FormatErrorMessage(property.Name));
                            }
                        }                       
                    }
                }
            }
            catch
            {
                // ignored
            }

            // Any exception while reflecting, including one from a null entity, was swallowed
            // above. Only the messages gathered before it decide whether this throws, so a null
            // entity returns without error.
            if (strb.Length > 0)
            {
                throw new System.Exception(strb.ToString());
            }
        }
    }
}
