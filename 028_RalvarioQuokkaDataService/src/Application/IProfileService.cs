/*
 * Declares profile operations: a cached profile root, filling its extended properties from
 * optional system print options, reading the database's current time, and an initial-data check.
 */
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Data.Service.Application;

public   interface  IProfileService : IBaseService<Profile>
{
    ProfileRoot GetProfileRootCache();
    ProfileRoot FillExtProperties(ProfileRoot? profileRoot, IEnumerable<SysParameter>? sysPrintOptions);

    DateTime GetDBCurrentTime();

    bool CheckInitialData();

}
