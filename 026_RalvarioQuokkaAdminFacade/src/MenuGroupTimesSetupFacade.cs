/*
 * Serves admin setup for menu group times by mapping service entities to DTOs and back. List and
 * GetOne copy each entity into a DTO and write BuzId into the DTO as a string. Add gives the
 * mapped entity a new snowflake id and fresh timestamps before handing it to the service.
 */
using Newtonsoft.Json.Linq;

using Ninject;

using System;
using System.Collections.Generic;

using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Quokka.Employee.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Application;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Admin.Facade
{
    public class MenuGroupTimesSetupFacade : BaseSetupFacade<IMenuGroupTimesService, MenuGroupTimesDTO, MenuGroupTimes>, ISetupFacade<MenuGroupTimesDTO>
    {

        /// <summary>
        /// Set by Ninject property injection. All three methods call it, so it must be set before
        /// any of them runs.
        /// </summary>
        [Inject]
        public IMenuGroupTimesService MenuGroupTimesService { get; set; }

        public override IEnumerable<MenuGroupTimesDTO> List()
        {
            var datas = this.MenuGroupTimesService.ListAll(false);

            List<MenuGroupTimesDTO> menuDatas = new List<MenuGroupTimesDTO>();
            foreach (var data in datas)
            {
                var menuData = data.Mapper<MenuGroupTimes,MenuGroupTimesDTO>();
                // BuzId is set after mapping so the DTO always carries the entity's id as a
                // string.
                menuData.BuzId = data.BuzId.ToString();
                menuDatas.Add(menuData);
            }

            return menuDatas;
        }

        public override Infrastructure.Common.Entities.BooleanResult Add(MenuGroupTimesDTO setupDTO)
        {
            var entity = setupDTO.Mapper<MenuGroupTimesDTO, MenuGroupTimes>();
            // The id and both timestamps set here replace whatever the mapper copied from the
            // incoming DTO.
            entity.BuzId = IdUtil.GetNextSnowflakeID();
            entity.CreatedAt = DateTime.Now;
            entity.UpdatedAt = DateTime.Now;

            return this.MenuGroupTimesService.Add(entity);
        }

        public MenuGroupTimesDTO GetOne(string buzId)
        {
            var  entity = this.MenuGroupTimesService.GetById(buzId);

            var menuData = entity.Mapper<MenuGroupTimes, MenuGroupTimesDTO>();
            // Uses the same string conversion as List, so both return ids in one form.
            menuData.BuzId = entity.BuzId.ToString();

            return menuData;
        }
    }
}
