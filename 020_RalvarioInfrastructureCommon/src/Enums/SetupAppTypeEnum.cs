/*
 * Lists application host kinds, numbered 0 to 5, AdminExe through Core.
 */
namespace Ralvario.Infrastructure.Common.Enums
{
    public enum SetupAppTypeEnum
    {
        AdminExe = 0,

        NormalExe = 1,

        WinService = 2,

        WINFORM = 3,

        CONSOLE = 4,

        Core = 5
    }
}
