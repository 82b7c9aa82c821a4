/*
 * Serves print-format settings assembled from two stores: the profile's print-format record and
 * the first print-condition record, which holds the bill and invoice condition texts. GET reads
 * the format and overlays the conditions whenever a condition row exists. PUT saves the format
 * first and, only after that succeeds, writes the conditions into the first condition row or
 * creates one.
 */
using System;
using System.Linq;
using Microsoft.AspNetCore.Mvc;
using Ralvario.Quokka.Admin.Facade;
using Microsoft.AspNetCore.Authorization;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ninject;

namespace Ralvario.Quokka.Api.core.Areas.Admin;

[Route("admin/api/profile-print-format")]
[ApiController]
[AllowAnonymous]
public class ProfilePrintFormatController : AdminControllerBase
{

    public ProfilePatialSetupFacade<ProfilePrintFormatDTO> ProfilePatialSetupFacade
     => StaticUtility.Kernel.Get<ProfilePatialSetupFacade<ProfilePrintFormatDTO>>();

    public PrintConditionSetupFacade PrintConditionSetupFacade
     => StaticUtility.Kernel.Get<PrintConditionSetupFacade>();

    [HttpGet]
    public RespMessage<ProfilePrintFormatDTO> GetOne()
    {


        var format = ProfilePatialSetupFacade.GetOne();

        var condition = PrintConditionSetupFacade.List();

        // Only the first condition row is read; with none, the format keeps the condition values
        // the partial-setup facade returned.
        if (condition != null && condition.Count() > 0)
        {
            format.BillCondition = condition.First().BillCondition;
            format.InvoiceCondition = condition.First().InvoiceCondition;
        }



        return RespMessage<ProfilePrintFormatDTO>.Success(format);
    }


    [HttpPut]
    public ResponseMessage UpdateOne(
        [FromBody] ProfilePrintFormatDTO setupDTO
    )
    {

        var result = ProfilePatialSetupFacade.UpdateOne(setupDTO);

        // If the format update fails, the condition step is skipped, and the response reports only
        // the format update's result.
        if (result.Result)
        {
            var resCon = PrintConditionSetupFacade.List();
            if (resCon == null || resCon.Count() == 0)
            {
                var add = new PrintConditionDTO
                {
                    BillCondition = setupDTO.BillCondition,

                    InvoiceCondition = setupDTO.InvoiceCondition
                };
                PrintConditionSetupFacade.Add(add);
            }
            else
            {
                var first = resCon.First();
                first.BillCondition = setupDTO.BillCondition;

                first.InvoiceCondition = setupDTO.InvoiceCondition;

                // The row's own BuzId is passed as the key, so the update targets the same row
                // that was just read.
                PrintConditionSetupFacade.Update(first, first.BuzId.ToString());
            }

        }



        return ResponseMessage.BoolMessage(result);
    }

}
