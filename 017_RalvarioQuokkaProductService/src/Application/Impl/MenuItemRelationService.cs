/*
 * Reads an item's related menu items and replaces them as a whole. The current relations are
 * looked up and deleted by BuzId, then the given list is added, all inside one UnitOfWork.
 */
using Ninject;
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Domain.Repository;

namespace Ralvario.Quokka.Product.Service.Application.Impl
{
    public class MenuItemRelationService : BaseService<MenuItemRelation, IMenuItemRelationRepository>, IMenuItemRelationService
    {
        public IEnumerable<MenuItemRelation> ListMenuItemRelations(string itemCode)
        {
            return this.GetRepository().ListMenuItemRelations(itemCode);
        }

        public void UpdateMenuItemRelations(string itemCode, IList<MenuItemRelation> menuItemRelations)
        {
            using (var db = new UnitOfWork())
            {
                var relations = this.GetRepository().ListMenuItemRelations(itemCode);
                if (relations != null && relations.Count() != 0)
                {
                    // Each BuzId is turned into a string and boxed as object for RemoveByIds, and
                    // the second argument is passed as null.
                    this.GetRepository().RemoveByIds(relations.Select(x => (object)x.BuzId.ToString()), null);
                }
                // A null list leaves the item with no relations.
                if (menuItemRelations != null)
                {
                    foreach (var item in menuItemRelations)
                    {
                        this.GetRepository().Add(item);
                    }
                }
                db.Complete();
            }
        }
    }
}
