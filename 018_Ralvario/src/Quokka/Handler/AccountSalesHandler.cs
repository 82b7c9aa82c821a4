/*
 * Exposes account-sales operations as request-handler methods, each forwarding its arguments to
 * the injected AccountSalesFacade. The facade's response is returned unchanged, except in the
 * bulk-statement method, which wraps a fixed result. The handler keeps no state of its own beyond
 * the facade reference.
 */
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Facade;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Quokka.Facade.Dtos.AccountOrder;
using Ralvario.Quokka.Facade.Order;
using Ralvario.Quokka.Facade.Payment.Mx51;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Employee.Service.Application;
using Ralvario.Quokka.Payment.Service.Domain.Entity;
using Ralvario.Quokka.Facade.Settings;
using Ralvario.Infrastructure.Common.Utilities;    
using System.Collections;
using Ralvario.Quokka.Handler;

namespace Ralvario.Quokka.Handler
{
    public class AccountSalesHandler : IRequestHandler
    {
        /// <summary>
        /// Ninject sets the facade through this property after construction, so an instance created
        /// outside the container has a null facade and every method would fail.
        /// </summary>
        [Ninject.Inject]
        public AccountSalesFacade AccountSalesFacade { get; set; }

        public RespMessage<System.Collections.Generic.IEnumerable<GuestHoldAccountSalesDTO>> GetNotPaySalesByGuest()
        {
            // Any error status in the reply comes from the facade, since this handler adds no
            // checks.
            return AccountSalesFacade.GetNotPaySalesByGuest();
        }
        
        /// <summary>
        /// api 的接口只是给我们的使用，不作为业务定制接口
        /// </summary>
        /// <param name="guestId"></param>
        /// <returns></returns>
        public ResponseMessage sendStatement(long guestId)
        {
            // The second argument is passed as 0 for every request from this endpoint.
            return AccountSalesFacade.sendStatement(guestId, 0);
        }
        
        /// <summary>
        /// The request object goes to the facade untouched, so validation of its fields happens
        /// there, if at all.
        /// </summary>
        public RespMessage<AccountPayOrder> createPayOrder(CreateAccountPayOrderReq req)
        {
            return AccountSalesFacade.createPayOrder(req);
        }
        
        public RespMessage<AccountPayOrder> payAccountOrder(PayAccountOrderReq req)
        {
            return AccountSalesFacade.payAccountOrder(req);
        }

        /// <summary>
        /// Unlike GetNotPaySalesByGuest, this handles one guest and returns a single DTO rather
        /// than a collection.
        /// </summary>
        public RespMessage<GuestHoldAccountSalesDTO> GetNotPaySales(long guestId)
        {
            return AccountSalesFacade.GetNotPaySales(guestId);
        }

        /// <summary>
        /// Sends statements to every account in one call and always answers true, whatever the
        /// facade did.
        /// </summary>
        public ResponseMessage sendStatementFrequency()
        {
            AccountSalesFacade.sendAllStatement();
            return ResponseMessage.BoolMessage(true);
        
        }
    }
}
