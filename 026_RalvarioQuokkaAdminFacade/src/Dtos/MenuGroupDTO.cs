using System.Collections.Generic;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    /// <summary>
    /// A menu group. OrderIndex is the group's place within one category when the group is listed
    /// under that category; it is not stored on the group itself.
    /// </summary>
    public class MenuGroupDTO
    {
        public string Code { get; set; }

        public string Description { get; set; }

        public bool ApplyToRalvarioTO { get; set; }

        public bool ApplyToKiosk { get; set; }

        public bool ApplyToOnline { get; set; }

        public bool ApplyToQRCode { get; set; }

        public int OrderIndex { get; set; }

        public static IList<MenuGroupDTO> MapList(IEnumerable<MenuGroup> entities)
        {
            return entities.MapperList<MenuGroup, MenuGroupDTO>();
        }
    }
}
