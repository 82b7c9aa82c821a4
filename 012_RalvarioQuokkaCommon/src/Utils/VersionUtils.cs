/*
 * Returns the version of the assembly containing VersionUtils as a string.
 */
namespace Ralvario.Quokka.Common.Utils;

public class VersionUtils
{
    public static string GetVersion()
    {
        return typeof(VersionUtils).Assembly.GetName().Version!.ToString();
    }
}
