/*
 * Imports and exports menu categories through hooks overridden from AbstractImporter. A row with a
 * non-blank Code is matched to an existing category through the setup facade, or else gets a fresh
 * DTO. Validate checks the listed menu groups, the course and the category's uniqueness.
 * SaveEntity then expands the group text into MenuGroupList before it creates or updates. Export
 * writes every category the facade lists to one sheet.
 */
using System.Linq;

using Ralvario.Quokka.DataAssistant.Utils;
using Ralvario.Infrastructure.Common.Entities;

using Ninject;
using Npoi.Mapper;

using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Product.Service.Application;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.DataAssistant.Importer
{
    public class MenuCategoryImporter : AbstractImporter<MenuCategoryDTO>
    {
        /// <summary>
        /// Ninject fills these services by property injection, so they are null until the kernel
        /// injects the importer.
        /// </summary>
        [Inject]
        public MenuCategorySetupFacade MenuCategorySetupFacade { get; set; }
        [Inject]
        public IMenuGroupService MenuGroupService { get; set; }
        [Inject]
        public IMenuCategoryService MenuCategoryService { get; set; }
        [Inject]
        public ICourseService CourseService { get; set; }

        /// <summary>
        /// A missing, null or blank Code returns null without calling the facade.
        /// </summary>
        protected override MenuCategoryDTO GetExistEntity(dynamic data)
        {
            string key = "";
            if (DynamicUtils.IsPropertyExist(data, "Code"))
            {
                if (data.Code != null)
                {
                    key = data.Code.ToString();
                }
            }

            if (string.IsNullOrWhiteSpace(key))
            {
                return null;
            }

            return MenuCategorySetupFacade.Get(key);
        }

        /// <summary>
        /// This repeats the Code check of GetExistEntity, so a blank-Code row gets null here too.
        /// </summary>
        protected override MenuCategoryDTO GetNewEntity(dynamic data)
        {
            string key = "";
            if (DynamicUtils.IsPropertyExist(data, "Code"))
            {
                if (data.Code != null)
                {
                    key = data.Code.ToString();
                }
            }

            if (string.IsNullOrWhiteSpace(key))
            {
                return null;
            }

            return new MenuCategoryDTO();
        }

        protected override BooleanResult SaveEntity(MenuCategoryDTO entityDTO, bool isNew)
        {
            BooleanResult result;
            // CategoryGroupSort wins over MenuGroupCode when both have text.
            if(entityDTO.CategoryGroupSort != null && entityDTO.CategoryGroupSort.Length > 0)
            {
                // For example, "A,1;B,2;C" yields A with OrderIndex 1 and B with OrderIndex 2, and
                // C is dropped because it splits into one part. A non-numeric order makes
                // int.Parse throw.
                entityDTO.MenuGroupList = entityDTO.CategoryGroupSort.Split(new[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries).Select(e => e.Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries)).Where(e => e.Length == 2).Select(e => new Admin.Facade.Dtos.MenuGroupDTO
                {
                    Code = e[0],
                    OrderIndex = int.Parse(e[1])
                }).ToList();
            }
            else if(!string.IsNullOrEmpty(entityDTO.MenuGroupCode))
            {
                // Without sort text, each code becomes a group with no order set; if neither field
                // has text, MenuGroupList is left untouched.
                entityDTO.MenuGroupList = entityDTO.MenuGroupCode.Split(new[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries)
                    .Select(e => new Admin.Facade.Dtos.MenuGroupDTO
                    {
                        Code = e
                    }).ToList();
            }

            if (isNew)
            {
                result = MenuCategorySetupFacade.SaveCategory(entityDTO);
            }
            else
            {
                // An update is keyed on the DTO's own Code.
                result = MenuCategorySetupFacade.Update(entityDTO, entityDTO.Code);
            }

            return result;
        }

        protected override string Validate(MenuCategoryDTO entityDTO, int iRow)
        {
            // 檢查中類代碼
            if (!string.IsNullOrWhiteSpace(entityDTO.MenuGroupCode))
            {
                // Codes are not trimmed, so "A; B" looks up " B".
                var str = entityDTO.MenuGroupCode.Split(new[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);
                // A null result, or one with fewer groups than distinct codes listed, counts as
                // missing here.
                var result = MenuGroupService.ListByIds(str);
                // Distinct lets "A;A" pass with one group found.
                if (result == null || result.Count() < str.Distinct().Count())
                {
                    // iRow 0 is reported as Row:2.
                    return $"Row:{(iRow + 2).ToString()},MenuGroupCode [{entityDTO.MenuGroupCode}] is not exist";
                }
            }

            // 檢查課程代碼是否存在
            if (!string.IsNullOrWhiteSpace(entityDTO.CourseCode))
            {
                Course dc = CourseService.GetById(entityDTO.CourseCode);
                if (dc == null)
                {
                    return $"Row:{(iRow + 2).ToString()},CourseCode [{entityDTO.CourseCode}] is not exist";
                }
            }

            // A category found with the same Code is this row's own record and passes, so only
            // another code's use of the Category fails.
            var results = MenuCategoryService.GetById(entityDTO.Category);
            if (results != null && results.Code != entityDTO.Code)
            {
                return $"Row:{(iRow + 2).ToString()},Category [{entityDTO.Category}] is exist";
            }

            // An empty string means the row passed.
            return "";
        }

        public override int ExportData(string fileName, string sheetName, string attachSheetName = null)
        {
            var data = MenuCategorySetupFacade.List();
            var mapper = new Mapper();
            // Npoi.Mapper's Save writes the legacy xls format when the fourth argument is false,
            // and it overwrites an existing file when the fifth is true.
            mapper.Save(fileName, data, sheetName, false, true);
            return data.Count();
        }
    }
}
