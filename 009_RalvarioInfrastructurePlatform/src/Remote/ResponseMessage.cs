/*
 * Generic envelope for remote replies, with a string code, a message and typed data, plus a
 * success test, an error factory and a copy from RespMessage.
 */
using System;
using Ralvario.Infrastructure.Common.Entities;

namespace Ralvario.Infrastructure.Platform.Remote
{
    public class ResponseMessage<T>
    {
        public String Code { get; set; }

        public string Message { get; set; }

        public T Data { get; set; }

        public bool IsSuccess()
        {
            return Code == "2000" || Code == "1000";
        }

        public ResponseMessage<T> Error(String message)
        {
            // Builds a new envelope with code 4000 and leaves the instance it is called on
            // unchanged.
            return new ResponseMessage<T>()
            {
                Code = "4000",
                Message = message
            };
        }

        public void RespMessageConvert(RespMessage<T> respMessage)
        {
            Code = respMessage.Code;
            Data = respMessage.Data;
            Message = respMessage.Message;
        }
    }
}
