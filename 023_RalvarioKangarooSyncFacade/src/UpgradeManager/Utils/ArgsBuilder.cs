using System.Collections.Generic;

namespace Ralvario.UpgradeManager.Utils
{
    /// <summary>
    /// Builds a command line: each argument is quoted, with its own quotes escaped, so empty
    /// values and values with spaces keep their place.
    /// </summary>
    public class ArgsBuilder
    {
        private readonly List<string> _args = new List<string>();

        public void Add(string arg)
        {
            _args.Add("\"" + (arg ?? "").Replace("\"", "\\\"") + "\"");
        }

        public override string ToString()
        {
            return string.Join(" ", _args);
        }
    }
}
