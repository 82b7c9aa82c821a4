/*
 * Gift card endpoints under api/gift-card/{action name}. They cover card lookup by code,
 * activation, paged activity history, payment verification, a list of gift card sales, and
 * reprinting a sale. Every action forwards its arguments to the gift card handler, which is
 * resolved from the kernel. The handler's response is returned unchanged, so status and error
 * content come entirely from the handler.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Authorization;
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Api.Controllers;
using Ralvario.Quokka.Facade.Dtos.GiftCard;
using Ralvario.Quokka.Facade.Request.GiftCard;
using Ralvario.Quokka.Handler;

namespace Ralvario.Quokka.Api.core.Areas.Api;

[Route("api/gift-card/[action]")]
[ApiController]
[AllowAnonymous]
public class GiftCardController : AbstractController
{
    private GiftCardHandler giftCardHandler =>
        StaticUtility.Kernel.Get<GiftCardHandler>();


    [HttpGet]
    [ActionName("card-info")]
    public RespMessage<PosGiftCardInfoPosDTO> GiftCardInfo(string CardCode)
    {
        return giftCardHandler.GiftCardInfo(CardCode);
    }

    [HttpPost]
    [ActionName("card-activation")]
    public ResponseMessage GiftCardActivation([FromBody] PosGiftCardActivationPosReq req)
    {
        return giftCardHandler.GiftCardActivation(req);
    }

    [HttpGet]
    [ActionName("card-page")]
    public RespMessage<PagerRecord<PosGiftCardActivityPosDTO>> GiftCardActivity(string CardCode, string StartDate,
        string EndDate, int? Page = 1, int? PageSize = 50)
    {
        // Dates arrive as strings and are handed over unparsed. Page and PageSize default to 1 and
        // 50 when the query omits them.
        return giftCardHandler.GiftCardActivity(CardCode, StartDate, EndDate, Page, PageSize);
    }

    [HttpPost]
    [ActionName("verify")]
    public ResponseMessage GiftCardPaymentVerification(
        [FromBody] PosGiftCardPaymentVerificationPosReq req)
    {
        return giftCardHandler.GiftCardPaymentVerification(req);
     }


    [HttpGet]
    [ActionName("sales-page")]
    public RespMessage<List<GiftCardSaleDTO>> GiftCardSalesList(string CardId, string StartDate,
        string EndDate, string MachineId)
    {
        // Unlike card-page, this list takes no paging parameters, and the handler returns a plain
        // list.
        return giftCardHandler.GiftCardSalesList(CardId, StartDate, EndDate, MachineId);
    }

    [HttpPost]
    [ActionName("reprint-sales")]
    public ResponseMessage reprintSales(
        [FromBody] ReprintGiftCardSalesReq req)
    {
        // Only CardId and MachineId are taken from the body and passed on.
        return giftCardHandler.reprintSales(req.CardId, req.MachineId);
    }

}
