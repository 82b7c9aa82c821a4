using System;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Api.Models;
using Ralvario.Quokka.Common;
using Ralvario.Infrastructure.Common.Entities;

namespace Ralvario.Quokka.Api.Filters
{
    public class QuokkaExceptionFilterAttribute : ExceptionFilterAttribute
    {
        public override void OnException(ExceptionContext actionExecutedContext)
        {
            string message;
            if (actionExecutedContext.Exception is ConflictException)
            {
                LogHelper.Error(actionExecutedContext.Exception);
#if DEBUG
                message = actionExecutedContext.Exception.Message + "(" + actionExecutedContext.Exception.StackTrace + ")"; ;
#else
                message = actionExecutedContext.Exception.Message;
#endif
                ResponseMessage responseMessage = new ResponseMessage()
                {
                    Code = "1409",
                    Message = message
                };
                actionExecutedContext.Result = new JsonResult(responseMessage, new CustomJsonSerializerSettings());
            }
            else
            {
#if DEBUG
                message = actionExecutedContext.Exception.Message + "(" + actionExecutedContext.Exception.StackTrace + ")"; ;
#else
                message = actionExecutedContext.Exception.Message;
#endif
                ResponseMessage responseMessage = null;
                if (actionExecutedContext.Exception is MessageException)
                {

                    LogHelper.Info(message);
                    responseMessage = new ResponseMessage()
                    {
                        Code = "1001",
                        Message = message
                    };
                }
                else if (actionExecutedContext.Exception is MessageCodeException)
                {
                    LogHelper.Info(message);
                    responseMessage = new ResponseMessage()
                    {
                        Code = (actionExecutedContext.Exception as MessageCodeException).code,
                        Message = message
                    };
                }
                else if (actionExecutedContext.Exception is MessageDataException)
                {
                    LogHelper.Info(message);
                    responseMessage = new RespMessage<object>()
                    {
                        Code = (actionExecutedContext.Exception as MessageDataException).code,
                        Message = message,
                        Data = (actionExecutedContext.Exception as MessageDataException).data,
                    };
                }
                else
                {
                    LogHelper.Error(actionExecutedContext.Exception);
                    responseMessage = new ResponseMessage()
                    {
                        Code = "1001",
                        Message = message
                    };
                }
                actionExecutedContext.Result = new JsonResult(responseMessage, new CustomJsonSerializerSettings());
            }

            base.OnException(actionExecutedContext);
        }
    }
}
