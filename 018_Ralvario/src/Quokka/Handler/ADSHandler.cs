/*
 * Serves client requests by forwarding each call straight to the injected AdsFacade and wrapping
 * whatever it returns in a success response. No method here checks or transforms the facade's
 * result.
 */
using Ninject;
using System;
using System.ComponentModel.DataAnnotations;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Quokka.Facade.Dtos.Kds;
using Ralvario.Quokka.Facade.Order;
using Ralvario.Quokka.Handler;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using Ralvario.Quokka.Order.Service.Domain.VO;

namespace Ralvario.Quokka.Handler
{
    public class ADSHandler:IRequestHandler
    {
        [Inject]
        public AdsFacade AdsFacade { get; set; }

        [Inject]
        public Ralvario.Quokka.Data.Service.Application.IMachineService MachineService { get; set; }

        [Inject]
        public Ralvario.Quokka.Data.Service.Application.IProfileService ProfileService { get; set; }

        /// <summary>
        /// Whatever the facade returns, including null, goes out as a success.
        /// </summary>
        public ResponseMessage GetProfile([Required] string machineId)
        {
            return RespMessage<ADSProfileDTO>.Success(AdsFacade.GetProfile(machineId));
        }

        public RespMessage<System.Collections.Generic.IEnumerable<ADSOrdersDTO>> ListOrdersAfterSpecialTime(DateTime? time)
        {
            return RespMessage<System.Collections.Generic.IEnumerable<ADSOrdersDTO>>.Success(AdsFacade.ListOrdersAfterSpecialTime(time));
        }
    
        /// <summary>
        /// A null time is passed through to the facade unchanged.
        /// </summary>
        public ResponseMessage GetKDSDoneOrders(DateTime? time)
        {
            return RespMessage<System.Collections.Generic.IEnumerable<KitchenDoneOrderVO>>.Success(AdsFacade.GetDoneOrders(time));
        }

        /// <summary>
        /// The facade's boolean outcome becomes the response status through BoolMessage.
        /// </summary>
        public ResponseMessage UpdateOrderNotifyStatus(string orderNo, OrderNotifyStatus status)
        {
            return ResponseMessage.BoolMessage(AdsFacade.UpdateOrderNotifyStatus(orderNo, status));
        }
    }
}
