/*
 * Maps relative paths to physical ones through Path.Combine against the hosting environment. By
 * default it uses the content root, and when rootPath is true it uses the web root. If the given
 * path is already rooted, Path.Combine returns it as is.
 */
using System.IO;

using Microsoft.AspNetCore.Hosting;

namespace Ralvario.Quokka.Api.Extensions
{
    public class PathProvider: IPathProvider
    {
        private IWebHostEnvironment _hostingEnvironment;

        public PathProvider(IWebHostEnvironment environment)
        {
            _hostingEnvironment = environment;
        }

        public IWebHostEnvironment GetHostingEnvironment()
        {
            return _hostingEnvironment;
        }

        public string MapPath(string path)
        {
            // This overload defaults to the content root.
            return MapPath(path, false);
        }

        public string MapPath(string path, bool rootPath)
        {
            if (rootPath)
            {
                return Path.Combine(_hostingEnvironment.WebRootPath, path);
            }
            else
            {
                return Path.Combine(_hostingEnvironment.ContentRootPath, path);
            }
        }
    }
}
