/*
 * Builds typed response envelopes. Success sets code 1000 with the localized success message. The
 * Fail overloads default to code 1001 and the localized failure message unless the caller supplies
 * a code or message. Error returns code 1001 with only a message.
 */
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Entities;


namespace Ralvario.Infrastructure.Common.Entities
{
    /// <summary>
    /// Adds a typed Data payload to the Code and Message it sets on the inherited ResponseMessage.
    /// </summary>
    public class RespMessage<T> : ResponseMessage
    {
        /// <summary>
        /// 泛型数据
        /// </summary>
        public T Data { get; set; }

        /// <summary>
        /// 成功返回
        /// </summary>
        /// <param name="data">Result</param>
        /// <returns></returns>
        public static RespMessage<T> Success(T data)
        {
            return new RespMessage<T>
            {
                Data = data,
                Code = "1000",
                Message = LocalizeMessage.GetMessage(LocalizeMessageType.OperateSuccess)
            };
        }

        /// <summary>
        /// 失败返回，泛型带结果
        /// </summary>
        /// <param name="data">Result</param>
        /// <returns></returns>
        public static RespMessage<T> Fail(T data)
        {
            return new RespMessage<T>
            {
                Data = data,
                Code = "1001",
                Message = LocalizeMessage.GetMessage(LocalizeMessageType.OperateFail)
            };
        }

        /// <summary>错误码和数据返回
        /// 失败返回，泛型带结果
        /// </summary>
        /// <param name="data">Result</param>
        /// <returns></returns>
        public static RespMessage<T> Fail(T data, string code)
        {
            // Only the code is chosen by the caller here; the message is still the localized
            // generic failure text.
            return new RespMessage<T>
            {
                Data = data,
                Code = code,
                Message = LocalizeMessage.GetMessage(LocalizeMessageType.OperateFail)
            };
        }

        /// <summary>错误码和数据和消息返回
        /// 失败返回，泛型带结果
        /// </summary>
        /// <param name="data">Result</param>
        /// <returns></returns>
        public static RespMessage<T> Fail(T data, string code,string message)
        {
            // Code and message are taken as given, with no localization and no fallback for blank
            // text.
            return new RespMessage<T>
            {
                Data = data,
                Code = code,
                Message = message
            };
        }

        /// <summary>
        /// 失败返回，无结果
        /// </summary>
        /// <param name="message">Message</param>
        /// <returns></returns>
        public static RespMessage<T> Error(string message)
        {
            // Data is left at default(T), which is null for reference types.
            return new RespMessage<T> { Code = "1001", Message = message };
        }
    }
}
