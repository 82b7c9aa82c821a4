/*
 * Extends IBaseRepository for SelfSetting with only a replaceAll that takes a list of SelfSetting
 * entries.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Data.Service.Domain.Repository;

public interface ISelfRepository : IBaseRepository<SelfSetting>
{
    void replaceAll(List<SelfSetting> selfSettings);
}
