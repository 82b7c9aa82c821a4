/*
 * Admin facade for table pages that keeps table sets consistent with page numbers. A page
 * renumbering is pushed onto the table sets' page flags, and a page that is still referenced by a
 * table set cannot be deleted.
 */
using Ninject;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Admin.Facade
{
    public class TablePageSetupFacade : BaseSetupFacade<ITablePageService, TablePageDTO, TablePage>, ISetupFacade<TablePageDTO>
    {
        [Inject]
        public ITableSetService TableSetService { get; set; }

        public IEnumerable<TablePageReferDTO> ListRefer()
        {
            return GetService().ListAll().MapperList<TablePage, TablePageReferDTO>();
        }

        /// <summary>
        /// The base update and the page flag change run inside one `UnitOfWork`. `Complete` is
        /// reached only if neither step throws, and it is called even when the update result is
        /// false. For example, key "3" with `PageNo` 5 calls `UpdatePageFlag("3", "5")`.
        /// </summary>
        public override BooleanResult Update(TablePageDTO setupDTO, string entityKey, string parentId = null)
        {
            using (var unitOfWork = new UnitOfWork())
            {
                var result = base.Update(setupDTO, entityKey, true, parentId);
                if (result.Result)
                {

                    if (entityKey != setupDTO.PageNo.ToString())
                    {
                        TableSetService.UpdatePageFlag(entityKey, setupDTO.PageNo.ToString());
                    }
                }
                unitOfWork.Complete();
                return result;
            }
        }

        /// <summary>
        /// Loads every table set and blocks the delete if any of them has a `PageFlag` equal to
        /// this page's `PageNo`.
        /// </summary>
        public override BooleanResult DeleteEntity(TablePage entity)
        {
            if (TableSetService.ListAll().Where(x => x.PageFlag == entity.PageNo).Count() > 0)
            {
                throw new MessageException("This item can not be delete that is used for table set database.");
            }
            return base.DeleteEntity(entity);
        }
    }
}
