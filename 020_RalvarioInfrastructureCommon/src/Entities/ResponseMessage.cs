/*
 * Result object for operations. The factories build successes with code 1000 and failures with
 * 1001, and fill Message either from the caller or from a localized default text. isSuccess
 * accepts only 1000, while SyncSuccess also accepts 2000.
 */
namespace Ralvario.Infrastructure.Common.Entities;

public class ResponseMessage
{
    public string Code { get; set; }
    public string Message { get; set; }
    /// <summary>
    /// None of the factories set Msg; they fill only Message.
    /// </summary>
    public string Msg { get; set; }

    public bool isSuccess()
    {
        return this.Code == "1000" ;
    }
    /// <summary>
    /// No factory here produces 2000. That code arrives only through FailMessage(code, message) or
    /// a direct set of Code.
    /// </summary>
    public bool SyncSuccess()
    {
        return this.Code == "1000" || this.Code == "2000" ;
    }

    public static ResponseMessage BoolMessage(bool result)
    {
        if (result)
        {
            return ResponseMessage.SuccessMessage();
        }
        return ResponseMessage.FailMessage();
    }

    public static ResponseMessage BoolMessage(bool result, string message)
    {
        if (result)
        {
            return ResponseMessage.SuccessMessage(message);
        }
        return ResponseMessage.FailMessage(message);
    }

    /// <summary>
    /// Only the failure path uses booleanResult.Message. A success always gets the localized
    /// default text, and any message on the result is dropped.
    /// </summary>
    public static ResponseMessage BoolMessage(BooleanResult booleanResult)
    {
        if (booleanResult.Result)
        {
            return ResponseMessage.SuccessMessage();
        }
        return ResponseMessage.FailMessage(booleanResult.Message);
    }

    public static ResponseMessage SuccessMessage(string message)
    {
        return new ResponseMessage
        {
            Code = "1000",
            Message = message,
        };
    }

    public static ResponseMessage SuccessMessage()
    {
        return new ResponseMessage
        {
            Code = "1000",
            Message = Ralvario.Infrastructure.Common.Config.LocalizeMessage.GetMessage(Config.LocalizeMessageType.OperateSuccess),
        };

    }

    public static ResponseMessage FailMessage()
    {
        return new ResponseMessage
        {
            Code = "1001",
            Message = Ralvario.Infrastructure.Common.Config.LocalizeMessage.GetMessage(Config.LocalizeMessageType.OperateFail),
        };
    }

    public static ResponseMessage FailMessage(string message)
    {
        return new ResponseMessage
        {
            Code = "1001",
            Message = message
        };
    }

    /// <summary>
    /// This is the only factory that takes a code. Its result counts as a success only if the code
    /// is 1000, or 2000 for SyncSuccess.
    /// </summary>
    public static ResponseMessage FailMessage(string code, string message)
    {
        return new ResponseMessage
        {
            Code = code,
            Message = message
        };
    }
}
