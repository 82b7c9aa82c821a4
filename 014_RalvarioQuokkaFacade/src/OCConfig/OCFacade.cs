/*
 * Exposes OC configuration calls by passing each one straight to an injected dependency, adding no
 * logic of its own. Ninject fills the properties, so they stay null if the object is built without
 * the container.
 */
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Online.Service.Application;
using Ralvario.Quokka.Online.Service.Dommain.OC;
using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Quokka.Facade.Order;

namespace Ralvario.Quokka.Facade.OCConfig
{
    public class OCFacade
    {
        [Inject]
        public IOCService OCService { get; set; }
        [Inject]
        public IOrderService OrderService { get; set; }
        [Inject]
        public OrderQueryFacade OrderQueryFacade { get; set; }
        public RespMessage<GlobalConfigDTO> GlobalConfig() {
            return this.OCService.GlobalConfig();
        }
        public RespMessage<bool> GetRecommended()
        {
            return this.OCService.GetRecommended();
        }
        /// <summary>
        /// Overtime handling goes through OrderQueryFacade, not OCService.
        /// </summary>
        public void OvertimeOrderTodo() {
            OrderQueryFacade.OvertimeOrderTodo();
        }
    }
}
