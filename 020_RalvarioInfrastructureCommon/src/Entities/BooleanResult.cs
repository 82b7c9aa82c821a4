/*
 * Pairs a success flag with a message. The two factory overloads build that message either from a
 * localized message type or from caller text. Both fall back to the localized generic success or
 * failure message when the message would be blank.
 */
using Ralvario.Infrastructure.Common.Config;

namespace Ralvario.Infrastructure.Common.Entities
{
    public class BooleanResult
    {
        public bool Result { get; set; }

        public string Message { get; set; }

        /// <summary>
        /// The info argument is passed as the single format argument to the localized lookup, even
        /// when it is null.
        /// </summary>
        public static BooleanResult Value(bool result, LocalizeMessageType msgType = LocalizeMessageType.None, string info = null)
        {
            var entity = new BooleanResult
            {
                Result = result,
                Message = LocalizeMessage.GetMessage(msgType, new object[] { info })
            };
            if (string.IsNullOrWhiteSpace(entity.Message))
            {
                if (result)
                    entity.Message = LocalizeMessage.GetMessage(LocalizeMessageType.OperateSuccess);
                else
                    entity.Message = LocalizeMessage.GetMessage(LocalizeMessageType.OperateFail);
            }
            return entity;
        }

        /// <summary>
        /// Here info becomes the message verbatim; null, empty or whitespace info takes the generic
        /// fallback instead.
        /// </summary>
        public static BooleanResult Value(bool result, string info)
        {
            var entity = new BooleanResult
            {
                Result = result,
                Message = info
            };
            if (string.IsNullOrWhiteSpace(entity.Message))
            {
                if (result)
                    entity.Message = LocalizeMessage.GetMessage(LocalizeMessageType.OperateSuccess);
                else
                    entity.Message = LocalizeMessage.GetMessage(LocalizeMessageType.OperateFail);
            }
            return entity;
        }
    }
}
