/*
 * Copies property values between objects by reflection or a JSON round trip, and formats and
 * rounds money for the request's branch currency. The reflection copiers match properties by name
 * ignoring case, skip those named Error or Items, and write only to settable destination
 * properties. FormatCurrency and LocalSystemCurrency both read the branch currency from
 * RequestContext, so their results depend on the current request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace Ralvario.Infrastructure.Common.Utilities;

public static class EntityUtils
{

	/// <summary>
	/// Builds a new D with its parameterless constructor and copies each property whose name
	/// matches ignoring case and whose type is exactly equal. The source's runtime type is used, so
	/// properties of a derived type also count. A null source returns default(D) without creating
	/// anything.
	/// </summary>
	public static D Mapper<S, D>(this S s)
	{
		if (s == null)
		{
			return default(D);
		}
		D d = Activator.CreateInstance<D>();
		try
		{
			Type type = s.GetType();
			Type typeFromHandle = typeof(D);
			foreach (PropertyInfo property in type.GetProperties())
			{
				foreach (PropertyInfo property2 in typeFromHandle.GetProperties())
				{
					// Properties declared exactly as IEnumerable are skipped, but a List<T>
					// property still passes this check.
					if (property2.CanWrite && property2.Name.ToLower() == property.Name.ToLower() && property2.PropertyType == property.PropertyType && property2.Name != "Error" && property2.Name != "Items" && property2.PropertyType != typeof(IEnumerable))
					{
						property2.SetValue(d, property.GetValue(s, null), null);
					}
				}
			}
		}
		catch (Exception e)
		{
			throw e;
		}
		return d;
	}

	/// <summary>
	/// Each item goes through Mapper&lt;S, D&gt;, so order is kept and null items become
	/// default(D).
	/// </summary>
	public static IList<D> MapperList<S, D>(this IEnumerable<S> listSource)
	{
		if (listSource == null)
		{
			return null;
		}
		List<D> list = new List<D>();
		foreach (S item in listSource)
		{
			list.Add(Mapper<S, D>(item));
		}
		return list;
	}

	/// <summary>
	/// Maps through a JSON round trip, so properties match by name and values convert between
	/// types (int to int?, one enum to another by number); a null source gives default(D).
	/// </summary>
	public static D Mapper<D>(this object s)
	{
		return s == null ? default(D) : Newtonsoft.Json.JsonConvert.DeserializeObject<D>(Newtonsoft.Json.JsonConvert.SerializeObject(s));
	}

	/// <summary>
	/// Mapper&lt;D&gt; for each item; a null source list yields null.
	/// </summary>
	public static IList<D> MapperList<D>(this IEnumerable<object> listSource)
	{
		return listSource?.Select(Mapper<D>).ToList();
	}

	/// <summary>
	/// Writes into the given d and returns it. With ignoreNull false, a value is copied only when
	/// the property types are equal, nulls included. With ignoreNull true, only non-null values are
	/// copied and the type check is not applied.
	/// </summary>
	public static D CopySimplePropeties<S, D>(this S s, D d, bool ignoreNull = false)
	{
		if (s == null)
		{
			return d;
		}
		try
		{
			Type type = s.GetType();
			Type type2 = d.GetType();
			foreach (PropertyInfo property in type.GetProperties())
			{
				foreach (PropertyInfo property2 in type2.GetProperties())
				{
					if (property2.CanWrite && property2.Name.ToLower() == property.Name.ToLower() && property2.Name != "Error" && property2.Name != "Items" && property2.PropertyType != typeof(IEnumerable))
					{
						if (ignoreNull)
						{
							if (property.GetValue(s, null) != null)
							{
								property2.SetValue(d, property.GetValue(s, null), null);
							}
						}
						else if (property2.PropertyType == property.PropertyType)
						{
							property2.SetValue(d, property.GetValue(s, null), null);
						}
					}
				}
			}
		}
		catch (Exception e)
		{
			throw e;
		}
		return d;
	}

	/// <summary>
	/// Copies non-null source values into d and converts each through ChangeType. The break stops
	/// the inner loop at the first matching destination once a value is written.
	/// </summary>
	public static D CopyDynamicPropeties<D>(dynamic s, D d)
	{
		if (s == null)
		{
			return d;
		}
		try
		{
			dynamic type = s.GetType();
			Type type2 = d.GetType();
			foreach (PropertyInfo source in type.GetProperties())
			{
				foreach (PropertyInfo property in type2.GetProperties())
				{
					if (property.CanWrite && property.Name.ToLower() == source.Name.ToLower() && property.Name != "Error" && property.Name != "Items" && !property.PropertyType.IsEnumerable())
					{
						if (source.GetValue(s, null) != null)
						{
							if (property.PropertyType == typeof(bool))
							{
								dynamic val = source.GetValue(s, null);
								// A bool target is set to true from -1, 1 or TRUE in any case, and
								// to false from 0 or FALSE. Any other text leaves the property
								// unchanged.
								if (val.ToString() == "-1" || val.ToString() == "1" || val.ToString().ToUpper() == "TRUE")
								{
									property.SetValue(d, true, null);
								}
								else if (val.ToString() == "0" || val.ToString().ToUpper() == "FALSE")
								{
									property.SetValue(d, false, null);
								}
							}
							else
							{
								property.SetValue(d, ChangeType(source.GetValue(s, null), property.PropertyType), null);
							}
							break;
						}
					}
				}
			}
		}
		catch (Exception e)
		{
			throw e;
		}
		return d;
	}

	/// <summary>
	/// Strings count as not enumerable even though they implement IEnumerable, so string properties
	/// still get copied.
	/// </summary>
	public static bool IsEnumerable(this Type type)
	{
		if (type == typeof(string))
		{
			return false;
		}
		if (type.IsArray)
		{
			return true;
		}
		if (typeof(IEnumerable).IsAssignableFrom(type))
		{
			return true;
		}
		Type[] interfaces = type.GetInterfaces();
		foreach (Type type2 in interfaces)
		{
			if (type2.IsGenericType && typeof(IEnumerable<>) == type2.GetGenericTypeDefinition())
			{
				return true;
			}
		}
		return false;
	}

	public static object ChangeType(object value, Type type)
	{
		// A null value for a generic target type yields Activator.CreateInstance(type), for
		// example an empty list. For any other target, null is returned unchanged.
		if (value == null && type.IsGenericType)
		{
			return Activator.CreateInstance(type);
		}
		if (value == null)
		{
			return null;
		}
		if (type == value.GetType())
		{
			return value;
		}
		// Strings are parsed by name or by numeric text, and ints or doubles are parsed from their
		// text. Any other value goes through Enum.ToObject.
		if (type.IsEnum)
		{
			if (value is string)
			{
				return Enum.Parse(type, value as string);
			}
			if (value is double || value is int)
			{
				return Enum.Parse(type, value.ToString());
			}
			return Enum.ToObject(type, value);
		}
		// For int? and "5", the string is first converted to the argument type int as 5, then
		// passed to the constructor of int?.
		if (!type.IsInterface && type.IsGenericType)
		{
			Type type2 = type.GetGenericArguments()[0];
			object obj = ChangeType(value, type2);
			return Activator.CreateInstance(type, new object[] { obj });
		}
		if (value is string && type == typeof(Guid))
		{
			return new Guid(value as string);
		}
		if (value is string && type == typeof(Version))
		{
			return new Version(value as string);
		}
		if (!(value is IConvertible))
		{
			return value;
		}
		return Convert.ChangeType(value, type);
	}
}
public class FormatHelper
{


	public static string FormatCurrency(decimal amount)
	{
		string branchCurrency = Ralvario.Infrastructure.Common.Entities.RequestContext.GetBranchCurrency();
		string text = LocalSystemCurrency();
		if (!string.IsNullOrEmpty(branchCurrency) && branchCurrency == "VND")
		{
			// Adding or subtracting 0.500005 before truncating rounds half away from zero to whole
			// units: 1234.5 becomes 1235 and -1234.5 becomes -1235.
			decimal num = ((amount < decimal.Zero) ? Math.Truncate(amount - new decimal(500005, 0, 0, isNegative: false, 6)) : Math.Truncate(amount + new decimal(500005, 0, 0, isNegative: false, 6)));
			return text + num.ToString("F0");
		}
		return text + amount.ToString("f2");
	}

	/// <summary>
	/// BDT gives an empty symbol. With no branch currency, the installed UI culture's symbol is
	/// used, falling back to $.
	/// </summary>
	public static string LocalSystemCurrency()
	{
		string branchCurrency = Ralvario.Infrastructure.Common.Entities.RequestContext.GetBranchCurrency();
		if (!string.IsNullOrEmpty(branchCurrency))
		{
			if (branchCurrency == "BDT")
			{
				return "";
			}
			return TeixeiraSoftware.Finance.Currency.ByAlphabeticCode(branchCurrency).Sign;
		}
		string text = System.Globalization.CultureInfo.InstalledUICulture.NumberFormat.CurrencySymbol;
		if (string.IsNullOrEmpty(text))
		{
			text = "$";
		}
		return text;
	}

	public static decimal RoundToCurrency(decimal amount)
	{
		decimal num;
		if (amount < decimal.Zero)
		{
			// The same 0.500005 bias is applied at two decimals: 2.345 becomes 234.5, then
			// 235.000005, which truncates to 235 and divides back to 2.35. Likewise, -2.345 gives
			// -2.35.
			num = Math.Truncate(amount * new decimal(100) - new decimal(500005, 0, 0, isNegative: false, 6)) / new decimal(100);
		}
		else
		{
			num = Math.Truncate(amount * new decimal(100) + new decimal(500005, 0, 0, isNegative: false, 6)) / new decimal(100);
		}
		return num;
	}

	public static string AnsiStringFormat(string format, params object[] args)
	{
		return string.Format(format, args);
	}

	public static string PaddingStringFormat(string format, params object[] args)
	{
		return string.Format(format, args);
	}

	/// <summary>
	/// Clamps rather than overruns: "abc" from 1 for 5 gives "bc", a start past the length gives an
	/// empty string, and null or empty content is returned as is.
	/// </summary>
	public static string Substring(string content, int startIndex, int length)
	{
		if (string.IsNullOrEmpty(content))
		{
			return content;
		}
		if (content.Length < length + startIndex)
		{
			if (content.Length < startIndex)
			{
				return "";
			}
			return content.Substring(startIndex);
		}
		return content.Substring(startIndex, length);
	}
}
