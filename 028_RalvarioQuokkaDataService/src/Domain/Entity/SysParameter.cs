/*
 * Maps a sysparameter row: a setting keyed by code, with a type, a value, an extra value and
 * notes, ordered by OrderIndex. The option classes take lists of these rows and pick them by
 * ParamCode. The helper members here turn the value text into a bool, an int or an image link.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.DataModel.Data;

namespace Ralvario.Quokka.Data.Service.Domain.Entity
{
    [TableName("sysparameter")]
    public class SysParameter : AbstractBaseEntity
    {
        [IdField]
        public string ParamCode { get; set; }

        public SysParamTypeEnum ParamType { get; set; }

        public string ParamValue { get; set; }

        public string ParamValueEx { get; set; }

        public string Notes { get; set; }

        [OrderByField]
        public int OrderIndex { get; set; }


        /// <summary>
        /// For types R and S, a ParamValueEx that is present and not the text NULL wins, giving an
        /// absolute asset URL. Failing that, ParamValue is encoded with
        /// Base64Helper.Base64EncodeNoEqual into an image API path. Any other case yields an empty
        /// string.
        /// </summary>
        public string SpecialConvertValue
        {
            get
            {
                if (this.ParamType == SysParamTypeEnum.R || this.ParamType == SysParamTypeEnum.S)
                {
                    if (!string.IsNullOrEmpty(this.ParamValueEx) && this.ParamValueEx != "NULL")
                    {
                        return "https://res.assets-host.example/" + ParamValueEx;
                    }
                    else if ( !string.IsNullOrEmpty(this.ParamValue) && this.ParamValue != "NULL")
                    {
                        return "~/api/image/menu-item-images?path=" + Base64Helper.Base64EncodeNoEqual(ParamValue);
                    }
                    else
                    {
                        return "";
                    }
                }
                else
                {
                    return "";
                }
            }
            // Assignments are ignored, so the value is always derived from the fields above.
            set
            {
            }
        }

        /// <summary>
        /// Only "1" or "true" in any letter case counts as true; null, "0", " true" with spaces or
        /// any other text gives false.
        /// </summary>
        public bool GetBooleanValue()
        {
            if (ParamValue != null)
            {
                if (ParamValue == "1" || ParamValue.ToLower() == "true")
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns 0 when ParamValue is null or not a valid int, so a stored "0" and an unreadable
        /// value look the same.
        /// </summary>
        public int GetIntValue()
        {
            if (int.TryParse(ParamValue, out int value))
            {
                return value;
            }
            return 0;
        }

    }




}
