/*
 * Exposes promotion requests: lists the active promotions for a channel and saves a promotion
 * record. Each call goes to the injected PromotionFacade, and the result is wrapped in a success
 * RespMessage.
 */
using Ninject;
using Ralvario.Quokka.Facade.Promotion;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Handler;
using Ralvario.Infrastructure.Common.Entities;


namespace Ralvario.Quokka.Handler
{
    public class PromotionHandler : IRequestHandler
    {
        
        /// <summary>
        /// Ninject sets this through property injection, so both methods need the handler to come
        /// from the kernel, not from a plain constructor call.
        /// </summary>
        [Inject]
        public PromotionFacade PromotionFacade { get; set; }


        public RespMessage<PromotionListDTO> ListPromotions(string channel)
        {
            return RespMessage<PromotionListDTO>.Success(PromotionFacade.ListActivePromotions(channel));
        }
        public RespMessage<long> SaveRecord(PromotionRecordRequest req)
        {
            return RespMessage<long>.Success(PromotionFacade.SaveRecord(req));
        }
    }
}
