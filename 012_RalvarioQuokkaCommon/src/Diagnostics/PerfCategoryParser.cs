/*
 * Turns a list of category names into one combined PerfCategory flags value, normalizes a session
 * time-to-live in seconds, and maps a single category back to the lowercase token used in log
 * lines. The six names accepted by TryParseCategories are the same six strings ToCategoryToken
 * returns, so each single category parses from and prints as the same token.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Common.Diagnostics
{
    public static class PerfCategoryParser
    {
        /// <summary>
        /// Used when no TTL or a non-positive one is given; MaxTtlSeconds caps any larger request.
        /// </summary>
        public const int DefaultTtlSeconds = 600;
        public const int MaxTtlSeconds = 3600;

        /// <summary>
        /// Returns false with a message when the list is null, holds an unknown name, or yields no
        /// category at all. Blank entries are skipped, and repeated names are harmless because the
        /// flags are OR-ed together. Example: { "Order", " menu ", "" } gives Order | Menu.
        /// </summary>
        public static bool TryParseCategories(IEnumerable<string> names, out PerfCategory flags, out string error)
        {
            flags = PerfCategory.None;
            error = null;

            if (names == null)
            {
                error = "categories is required";
                return false;
            }

            foreach (var name in names)
            {
                if (string.IsNullOrWhiteSpace(name))
                {
                    continue;
                }

                // Matching ignores case and surrounding spaces, but the error message quotes the
                // name as it was given.
                switch (name.Trim().ToLowerInvariant())
                {
                    case "order":
                        flags |= PerfCategory.Order;
                        break;
                    case "checkout":
                        flags |= PerfCategory.Checkout;
                        break;
                    case "menu":
                        flags |= PerfCategory.Menu;
                        break;
                    case "print":
                        flags |= PerfCategory.Print;
                        break;
                    case "booking":
                        flags |= PerfCategory.Booking;
                        break;
                    case "online_order":
                        flags |= PerfCategory.OnlineOrder;
                        break;
                    default:
                        error = "unsupported category: " + name;
                        return false;
                }
            }

            // Reached by an empty list or a list made only of blank entries.
            if (flags == PerfCategory.None)
            {
                error = "categories is empty";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Example: null, 0 or -5 give 600; 90 stays 90; 7200 is capped to 3600.
        /// </summary>
        public static int NormalizeTtlSeconds(int? ttlSeconds)
        {
            if (!ttlSeconds.HasValue || ttlSeconds.Value <= 0)
            {
                return DefaultTtlSeconds;
            }

            return System.Math.Min(ttlSeconds.Value, MaxTtlSeconds);
        }

        public static string ToCategoryToken(PerfCategory category)
        {
            // Only the six listed members map to a token; any other value yields unknown.
            switch (category)
            {
                case PerfCategory.Order:
                    return "order";
                case PerfCategory.Checkout:
                    return "checkout";
                case PerfCategory.Menu:
                    return "menu";
                case PerfCategory.Print:
                    return "print";
                case PerfCategory.Booking:
                    return "booking";
                case PerfCategory.OnlineOrder:
                    return "online_order";
                default:
                    return "unknown";
            }
        }
    }
}
