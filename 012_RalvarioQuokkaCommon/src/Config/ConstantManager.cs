/*
 * Supplies a single fixed token key string through a static method.
 */
namespace Ralvario.Quokka.Common.Config
{
    public class ConstantManager
    {
        #region 公众号常量

        public static string GetTokenKey()
        {
            var type = QuokkaStaticConfig.DeployType;
            return "YOUR_TOKEN_KEY";

        }
        #endregion


    }
}
