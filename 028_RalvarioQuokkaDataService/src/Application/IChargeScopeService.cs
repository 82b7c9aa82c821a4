/*
 * Declares the charge-scope service: the base ChargeScope operations plus a bulk save of
 * ChargeScopeDTO items.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.DataModel.Data;

namespace Ralvario.Quokka.Data.Service.Application;

public interface IChargeScopeService : IBaseService<ChargeScope>
{
	
	void SaveScope(IEnumerable<ChargeScopeDTO> chargeScope);
}
