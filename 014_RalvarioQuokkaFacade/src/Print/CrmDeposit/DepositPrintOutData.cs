using System.Collections.Generic;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Facade.Print.Common;
using Ralvario.Quokka.Hardware.Commands;
using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Quokka.Order.Service.Domain.Entity;

namespace Ralvario.Quokka.Facade.Print.CrmDeposit
{
    /// <summary>
    /// print crm deposit
    /// </summary>
    public class DepositPrintOutData
    {
        /// <summary>
        /// crm deposit records 
        /// </summary>
        public IEnumerable<Deposit> Deposits { get; set; }
    }
}
