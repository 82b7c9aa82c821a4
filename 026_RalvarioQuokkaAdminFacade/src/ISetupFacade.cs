/*
 * Generic facade over one setup DTO type. It gets an item by key with an optional parent id, lists
 * all items, and adds, updates or deletes them, returning a BooleanResult.
 */
using Ralvario.Infrastructure.Common.Entities;

namespace Ralvario.Quokka.Admin.Facade
{
    public interface ISetupFacade<D>
    {
        D Get(string entityKey, string parentId = null);
        BooleanResult Add(D setupDTO);
        BooleanResult AddOrUpdate(D setupDTO, string entityKey, string parentId = null);
        BooleanResult Update(D setupDTO, string entityKey, string parentId = null);
        BooleanResult Delete(D setupDTO);
        IEnumerable<D> List();
    }
}
