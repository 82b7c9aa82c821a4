/*
 * Course setup facade that extends the generic CRUD path with links between courses and menu
 * categories, which are keyed by course code. Reads attach each course's categories through
 * MenuCategoryService. Add, Update and Delete each wrap the base call and the category changes in
 * a UnitOfWork. Complete is called whether or not the base call succeeded.
 */
using System;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common.Config;
using System.Collections.Generic;
using Ralvario.Quokka.Admin.Facade;
using Ninject;
using Ralvario.Infrastructure.Common;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Product.Service.Application;
using System.Linq;
using Ralvario.Quokka.DataModel.Data;

namespace Ralvario.Quokka.Admin.Facade
{
    public class CourseSetupFacade : BaseSetupFacade<ICourseService, CourseDTO, Course>, ISetupFacade<CourseDTO>
    {
        [Inject]
        public IMenuCategoryService MenuCategoryService { get; set; }

        /// <summary>
        /// Makes one ListByCourseCode call per course and sets MenuCategories on the DTOs that
        /// base.List returned.
        /// </summary>
        public override IEnumerable<CourseDTO> List()
        {
            var list = base.List();
            foreach(var item in list)
            {
                var categories = this.MenuCategoryService.ListByCourseCode(item.CourseCode);
                item.MenuCategories = categories.Select(x => new MenuCategoryReferDTO()
                {
                    CategoryCode = x.Code,
                    CategoryName1 = x.Category,
                    CategoryName2 = x.Category1,
                    CultureCategory = x.CultureCategory
                }).ToList();
            }
            return list;
        }

        /// <summary>
        /// A key with no course returns null, and in that case no category lookup is made.
        /// </summary>
        public override CourseDTO Get(string entityKey, string parentId = null)
        {
            var courseDTO = base.Get(entityKey, parentId);
            if(courseDTO != null)
            {
                var categories = this.MenuCategoryService.ListByCourseCode(courseDTO.CourseCode);
                courseDTO.MenuCategories=categories.Select(x => new MenuCategoryReferDTO()
                {
                    CategoryCode = x.Code,
                    CategoryName1 = x.Category,
                    CategoryName2 = x.Category1,
                    CultureCategory = x.CultureCategory
                }).ToList();
            }
            return courseDTO;
        }

        /// <summary>
        /// Categories are linked to setupDTO.CourseCode only when the add succeeded and the DTO
        /// lists at least one category.
        /// </summary>
        public override Ralvario.Infrastructure.Common.Entities.BooleanResult Add(CourseDTO setupDTO)
        {
            using (UnitOfWork uw = new UnitOfWork())
            {
                var boolResult= base.Add(setupDTO);
                if (boolResult.Result && setupDTO.MenuCategories != null && setupDTO.MenuCategories.Count() > 0)
                {
                    this.MenuCategoryService.UpdateMenuCategoryCourse(setupDTO.MenuCategories.Select(x => x.CategoryCode), setupDTO.CourseCode);
                }
                uw.Complete();
                return boolResult;
            }
        }

        /// <summary>
        /// Links are cleared by the old key and then set by the DTO's code. For example, with
        /// entityKey "C1", CourseCode "C2" and categories A and B, the C1 links are cleared and
        /// then A and B are assigned to C2. An empty or null category list leaves the course with
        /// no links.
        /// </summary>
        public override Ralvario.Infrastructure.Common.Entities.BooleanResult Update(CourseDTO setupDTO, string entityKey, string parentId = null)
        {
            using (UnitOfWork uw = new UnitOfWork())
            {
                var result = base.Update(setupDTO, entityKey, parentId);
                if (result.Result)
                {
                    this.MenuCategoryService.ClearMenuCategoryCourse(entityKey);
                    if (setupDTO.MenuCategories != null && setupDTO.MenuCategories.Count() > 0)
                    {
                        this.MenuCategoryService.UpdateMenuCategoryCourse(setupDTO.MenuCategories.Select(x => x.CategoryCode), setupDTO.CourseCode);
                    }
                }
                
                uw.Complete();
                return result;
            }
            
        }


        /// <summary>
        /// Category links are cleared only after a successful delete.
        /// </summary>
        public override Ralvario.Infrastructure.Common.Entities.BooleanResult Delete(string entityKey, string parentId = null)
        {
            using (UnitOfWork uw = new UnitOfWork())
            {
                var result = base.Delete(entityKey, parentId);
                if (result.Result)
                {
                    this.MenuCategoryService.ClearMenuCategoryCourse(entityKey);
                }
                uw.Complete();
                return result;
            }
        }

        /// <summary>
        /// Resolves the service once and makes one UpdateOrderIndex call per item, outside any
        /// UnitOfWork.
        /// </summary>
        public void RefreshArrange(IEnumerable<ArrangeItemDTO> items)
        {
            var service = GetService();
            foreach (var item in items)
            {
                service.UpdateOrderIndex(item.KeyCode, item.OrderIndex);
            }
        }
    }
}
