using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text;

namespace NumbatServer;

/// <summary>
/// The cloud's S3 storage, path-style: PUT /{bucket}/{key} keeps an object (the AWS SDK's
/// aws-chunked bodies are unwrapped), GET /{bucket}/{key} gives it back. Pictures land here from the
/// server's uploader and backups from the devices' upload links.
/// </summary>
public static class Storage
{
    private static readonly ConcurrentDictionary<string, (byte[] Data, string ContentType, DateTime At)> Objects = new();

    public static void Map(WebApplication app)
    {
        app.MapPut("/{bucket}/{**key}", async (HttpRequest request, HttpResponse response, string bucket, string key) =>
        {
            using var body = new MemoryStream();
            await request.Body.CopyToAsync(body);
            var data = body.ToArray();
            bool chunked = (request.Headers.ContentEncoding.ToString() ?? "").Contains("aws-chunked")
                           || request.Headers["x-amz-content-sha256"].ToString().StartsWith("STREAMING-");
            if (chunked) data = Unchunk(data);
            Objects[Path(bucket, key)] = (data, request.ContentType ?? "application/octet-stream", DateTime.Now);
            response.Headers.ETag = "\"" + Convert.ToHexString(MD5.HashData(data)).ToLowerInvariant() + "\"";
            return Results.Ok();
        });

        app.MapGet("/{bucket}/{**key}", (string bucket, string key) =>
            Objects.TryGetValue(Path(bucket, key), out var o) ? Results.File(o.Data, o.ContentType) : Results.NotFound("NoSuchKey: " + Path(bucket, key)));

        // What the storage holds.
        app.MapGet("/headoffice/storage", () => Reply.Ok(null, Objects.OrderBy(o => o.Key).Select(o => new { Key = o.Key, Size = o.Value.Data.Length, o.Value.ContentType, o.Value.At })));
    }

    /// <summary>The object's path, with escaped slashes (a bucket name carrying folders) unescaped.</summary>
    private static string Path(string bucket, string key) => Uri.UnescapeDataString(bucket + "/" + key);

    /// <summary>aws-chunked: "size-in-hex[;extensions]\r\n" then the bytes and "\r\n", until size 0; trailers are dropped.</summary>
    private static byte[] Unchunk(byte[] data)
    {
        var output = new MemoryStream();
        int at = 0;
        while (at < data.Length)
        {
            int eol = Array.IndexOf(data, (byte)'\n', at);
            if (eol < 0) break;
            var header = Encoding.ASCII.GetString(data, at, eol - at).TrimEnd('\r');
            int size = Convert.ToInt32(header.Split(';')[0], 16);
            if (size == 0) break;
            output.Write(data, eol + 1, size);
            at = eol + 1 + size + 2;
        }
        return output.ToArray();
    }
}
