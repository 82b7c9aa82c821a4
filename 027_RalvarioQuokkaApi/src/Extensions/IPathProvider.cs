/*
 * Declares how callers map paths and reach the web host environment.
 */
using Microsoft.AspNetCore.Hosting;

namespace Ralvario.Quokka.Api.Extensions;

public interface IPathProvider
{
    string MapPath(string path);
    string MapPath(string path, bool rootPath);
    IWebHostEnvironment GetHostingEnvironment();
}
