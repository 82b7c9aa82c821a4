/*
 * Identifies message kinds to localize; None is 0, the rest count up.
 */
namespace Ralvario.Infrastructure.Common.Config
{
    public enum LocalizeMessageType
    {
        None = 0,

        NotFound,

        FNotFound,

        ParameterNotNull,

        OperateSuccess,

        OperateFail
    }
}
