/*
 * Plain data holders for default menu deals. MenuDealContainer groups the deal DTOs into audit and
 * kids lists, which DefaultMenuDealFacade reads and writes as a whole.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Ralvario.Quokka.Data.Service.Domain.Enums;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.DataModel.Data
{
    public class DefaultMenuDealDTO
    {
        public DefaultMenuDealTypeEnum DealType { get; set; }

        public string MenuItemCode { get; set; }

        /// <summary>
        /// GetContainer fills this from the matching menu item's CultureDescription.
        /// UpdateContainer does not save it.
        /// </summary>
        public string ItemDescription { get; set; }

        public DateTime CreatedAt { get; set; }

        public DateTime UpdatedAt { get; set; }
    }

    public class MenuDealContainer
    {
        public List<DefaultMenuDealDTO> AuditDefaultMenus { get; set; }

        public List<DefaultMenuDealDTO> KidsDefaultMenus { get; set; }
    }
}
