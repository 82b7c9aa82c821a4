/*
 * Application service for Messi records; search and count pass through to the repository, and the
 * command-based Add maps a create command onto a new entity.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;
using Ralvario.Quokka.DataModel.Data;
namespace Ralvario.Quokka.Data.Service.Application.Impl
{
    public class MessiService : BaseService<Messi, IMessiRepository>, IMessiService
    {
        public IEnumerable<MessiDTO> Search(MessiQuery query)
        {
            return GetRepository().Search(query);
        }
        public MessiNumberDTO SearchCount(MessiQuery query)
        {
            return GetRepository().SearchCount(query);
        }

        public BooleanResult Add(MessiCreateCmd cmd)
        {
            var messi = EntityUtils.Mapper<MessiCreateCmd, Messi>(cmd);
            messi.ReadFlag = false;//创建默认未读
            // Both timestamps come from the command's OperateAt, so the created and updated times
            // start equal.
            messi.CreateAt = cmd.OperateAt;
            messi.UpdateAt = cmd.OperateAt;
            // Marks the mapped entity as new, then passes it to the Add overload that takes a
            // Messi.
            messi.MarkNew();
            return Add(messi);
        }
    }
}
