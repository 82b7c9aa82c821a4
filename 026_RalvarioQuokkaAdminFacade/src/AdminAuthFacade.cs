/*
 * Admin login and user lookup against access-menu records, using the AccessMenuService property
 * injected by Ninject rather than a kernel lookup. A login succeeds only for an existing, enabled
 * account whose stored code matches the given password.
 */
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common.Config;
using System.Collections.Generic;
using Ralvario.Quokka.Admin.Facade;
using Ninject;
using Ralvario.Infrastructure.Common;
using Ralvario.Quokka.Employee.Service.Domain.Entity;
using Ralvario.Quokka.Employee.Service.Domain.Enums;
using Ralvario.Quokka.Employee.Service.Application;
using System.Linq;

namespace Ralvario.Quokka.Admin.Facade
{
    public class AdminAuthFacade
    {
        [Inject]
        public IAccessMenuService AccessMenuService { get; set; }

        /// <summary>
        /// The comparison is exact and case-sensitive, because it uses string equality. A missing
        /// user, a disabled account or a wrong password all return false.
        /// </summary>
        public bool Login(string userName, string password)
        {
            var user = AccessMenuService.GetById(userName);
            if (user != null && user.AccountEnabled && user.SecureCode == password)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Disabled accounts are filtered out before mapping, so they never appear in this list.
        /// </summary>
        public IEnumerable<AccessUserInfoDTO> ListAllUser()
        {
            return EntityUtils.MapperList<AccessMenu,AccessUserInfoDTO>(AccessMenuService.ListAll().Where(x => x.AccountEnabled));
        }

        public SetupAccessMenuDTO GetAccessMenu(string userName)
        {
            return EntityUtils.Mapper<AccessMenu,SetupAccessMenuDTO>(AccessMenuService.GetById(userName));
        }

    }
}
