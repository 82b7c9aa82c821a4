/*
 * Holds one system parameter: its code, value, extra value, type, notes, sort order and a
 * separately held converted value.
 */
using Ralvario.Quokka.DataModel.Data;

namespace Ralvario.Quokka.DataModel.Data
{
    public class SysParameterDTO
    {
        public string ParamCode { get; set; }
        public string ParamValue { get; set; }
        public string ParamValueEx { get; set; }
        public SysParamTypeEnum ParamType { get; set; }
        public string Notes { get; set; }
        /// <summary>
        /// Zero is also the int default, so an unset order and an explicit zero look the same.
        /// </summary>
        public int OrderIndex { get; set; } = 0;
        
        public string SpecialConvertValue { get; set; }
    }
}
