using System;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Quokka.DataModel.Data;

namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    /// <summary>
    /// A kind of system parameter, for the admin parameter screens.
    /// </summary>
    public class SysParameterManifest
    {
        public SysParamTypeEnum ParamType { get; set; }

        public string ParamTypeName { get; set; }

        /// <summary>
        /// One row per parameter type but None.
        /// </summary>
        public static IList<SysParameterManifest> List()
        {
            return Enum.GetValues(typeof(SysParamTypeEnum)).Cast<SysParamTypeEnum>()
                .Where(x => x != SysParamTypeEnum.None)
                .Select(x => new SysParameterManifest { ParamType = x, ParamTypeName = x.ToString() })
                .ToList();
        }
    }
}
