/*
 * Declares special-day operations: the base ones plus saving a list of SpecialDay entries in one
 * call.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Data.Service.Application;

public   interface  ISpecialDayService : IBaseService<SpecialDay>
{
    void SaveList(IList<SpecialDay> list);
}
