/*
 * Internal static key and initialization-vector material for DES, readable only inside this
 * assembly.
 */
using System.Text;

namespace Ralvario.Infrastructure.Common.Config
{
    class PrivateConstants
    {
        public static readonly string DesKey = "CHANGE_ME_DESKEY";
        public static readonly byte[] RgbKey = Encoding.Default.GetBytes("CHANGEME");
        public static readonly byte[] RgbIV = Encoding.Default.GetBytes("CHANGEIV");
    }
}
