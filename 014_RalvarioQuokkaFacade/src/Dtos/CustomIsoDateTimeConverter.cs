/*
 * Fixes Json.NET dates to a 24-hour year-month-day hour:minute:second text form.
 */
using Newtonsoft.Json.Converters;

namespace Ralvario.Quokka.Facade.Dtos
{
    public class CustomIsoDateTimeConverter : IsoDateTimeConverter
    {
        public CustomIsoDateTimeConverter()
        {
            DateTimeFormat = "yyyy-MM-dd HH:mm:ss";
        }
    }
}
