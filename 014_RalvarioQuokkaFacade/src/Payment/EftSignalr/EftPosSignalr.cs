/*
 * Defines string constants for EFT command names and client message types. The Linkly TCP/IP
 * service passes the EftMSGConst values as the type of each message it sends through its result
 * observer.
 */
using Ralvario.Infrastructure.Common;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Common.PCEFTPOS.Model;
using Ralvario.Quokka.Facade.Dtos.LinklyTCPIP;
using Ralvario.Quokka.Facade.Payment.LinklyTCPIP;
using Ralvario.Quokka.Order.Service.Domain;
using Ralvario.Quokka.Payment.Service.Domain;
using Ralvario.Quokka.Payment.Service.Domain.Enums;
using Ralvario.Quokka.Payment.Service.Application;
using Ralvario.Infrastructure.Common.DDD;
using Ninject;
using Ralvario.Quokka.Common;
using System.Security.Cryptography;

namespace Ralvario.Quokka.Facade.Payment.EftSignalr
{
    /// <summary>
    /// Command names as const strings. C# inlines const values into every assembly that uses them,
    /// so changing a value here means rebuilding that code too.
    /// </summary>
    public class EftCommandConst
    {
        public const string CMD_SAVE = "SAVE";
        public const string CMD_PAIR = "PAIR";
        public const string CMD_LINKLY_PAIR = "LINKLY_PAIR";
        public const string CMD_UNPAIR = "UNPAIR";
        public const string CMD_PAIRING_CANCEL = "PAIRINT_CANCEL";
        public const string CMD_PAIRING_CONFIRM_CODE = "PAIRING_CONFIRM_CODE";
        public const string CMD_GET_PROFILE = "PROFILE";
        public const string CMD_GET_MACHINE = "MACHINE";
        public const string CMD_PURCHASE = "PURCHASE";
        public const string CMD_REFUND = "REFUND";
        public const string CMD_SIGN_ACCEPT = "SIGN_ACCEPT";
        public const string CMD_SIGN_DECLINE = "SIGN_DECLINE";
        public const string CMD_CANCEL_TRANSACTION = "CANCEL_TRANSACTION";
        public const string CMD_REPRINT = "REPRINT";
        public const string CMD_BUTTON_REQUEST = "BUTTON_REQUEST";

    }
    /// <summary>
    /// Message types sent to the client. The first group names the outcome of a whole operation,
    /// such as MSG_PURCHASE_FINISHED, MSG_REFUND_SUCCESS or MSG_REPRINT_FINISHED. The MSG_-prefixed
    /// group below labels progress and result messages.
    /// </summary>
    public class EftMSGConst
    {
        public const string MSG_COMMON_INFO = "COMMON_INFO";
        public const string MSG_COMMON_ERROR = "COMMON_ERROR";
        public const string MSG_PAIR_STATE_CHANGED = "PAIR_STATE_CHANGED";
        public const string MSG_UNPAIR_SUCCESS = "UNPAIR_SUCCESS";
        public const string MSG_GET_MACHINE_SUCCESS = "GET_MACHINE_SUCCESS";
        public const string MSG_GET_PROFILE_SUCCESS = "GET_PROFILE_SUCCESS";
        public const string MSG_PURCHASE_FINISHED = "PURCHASE_FINISHED";
        public const string MSG_REFUND_SUCCESS = "REFUND_SUCCESS";
        public const string MSG_REFUND_FAIL = "REFUND_FAIL";
        public const string MSG_REPRINT_FINISHED = "REPRINT_FINISHED";
        public const string MSG_TRAN_FINISHED = "MSG_TRAN_FINISHED";

        /// <summary>
        /// In the Linkly service, a terminal display asking for a signature is sent as MSG_SIGN on
        /// an MPOS machine and as MSG_SIGN_AT_COUNTER on any other type. A failed purchase whose
        /// response code is neither 00 nor 08 is sent as MSG_ERROR_RESULT.
        /// </summary>
        public const string MSG_SUCCESS = "MSG_SUCCESS";
        public const string MSG_FAILED = "MSG_FAILED";
        public const string MSG_UNKNOWN = "MSG_UNKNOWN";
        public const string MSG_SIGN = "MSG_SIGN";
        public const string MSG_PROCESS = "MSG_PROCESS";
        public const string MSG_SIGN_AT_COUNTER = "MSG_SIGN_AT_COUNTER";
        public const string MSG_ERROR_RESULT = "MSG_ERROR_RESULT";
        public const string MSG_BUTTON = "MSG_BUTTON";
        public const string API_KEY = "test";

    }
}
