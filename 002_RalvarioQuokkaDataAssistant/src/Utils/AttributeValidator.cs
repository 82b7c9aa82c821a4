/*
 * Checks an object's properties against their MaxLength, MinLength and Required data-annotation
 * attributes. It returns every failure as one comma-joined string, which is empty when all of them
 * pass.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace Ralvario.Quokka.DataAssistant.Utils
{
    /// <summary>
    /// 属性验证
    /// </summary>
    public class AttributeValidator
    {
        public static string Validate<T>(T t)
        {
            // Reflection uses the runtime type rather than T and includes non-public instance
            // properties, so private annotated properties are checked too. The argument t must not
            // be null, because GetType is called on it.
            PropertyInfo[] properties = t.GetType().GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);

            string result;
            List<string> validationResults = new List<string>();
            foreach (PropertyInfo prop in properties)
            {
                if (prop.IsDefined(typeof(Attribute)))
                {
                    // Each attribute is tested against all three types in turn. Attributes of any
                    // other type are enumerated but add nothing.
                    foreach (Attribute attr in prop.GetCustomAttributes(typeof(Attribute)))
                    {
                        if (attr is MaxLengthAttribute maxLengthAttribute)
                        {
                            if (!maxLengthAttribute.IsValid(prop.GetValue(t, null)))
                            {
                                // A message is the property name in brackets followed by the
                                // attribute's ErrorMessage. When ErrorMessage was never set it is
                                // null, so only the bracketed name, such as [Name], appears.
                                validationResults.Add("[" + prop.Name + "]" + maxLengthAttribute.ErrorMessage);
                            }
                        }
                        if (attr is MinLengthAttribute minLengthAttribute)
                        {
                            if (!minLengthAttribute.IsValid(prop.GetValue(t, null)))
                            {
                                validationResults.Add("[" + prop.Name + "]" + minLengthAttribute.ErrorMessage);
                            }
                        }
                        if (attr is RequiredAttribute required)
                        {
                            if (!required.IsValid(prop.GetValue(t, null)))
                            {
                                validationResults.Add("[" + prop.Name + "]" + required.ErrorMessage);
                            }
                        }
                    }
                }
            }
            // With no failures, Join returns an empty string, which the importer treats as valid
            // through IsNullOrWhiteSpace.
            result = String.Join(",", validationResults);
            return result;
        }
    }
}
