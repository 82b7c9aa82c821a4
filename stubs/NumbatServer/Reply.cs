namespace NumbatServer;

/// <summary>The cloud's envelope, as the local server's HttpHelper reads it: Code "1000" is success.</summary>
public static class Reply
{
    public static object Ok(string message, object data) => new { Code = "1000", Message = message, Data = data };

    public static object Fail(string message) => new { Code = "1001", Message = message, Data = (object)null };
}
