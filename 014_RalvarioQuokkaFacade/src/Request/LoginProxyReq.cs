/*
 * Carries required login credentials and a proxy flag.
 */
using System.ComponentModel.DataAnnotations;

namespace Ralvario.Quokka.Facade.Request
{
    public class LoginProxyReq
    {
        [Required]
        public string UserName { get; set; }

        [Required]
        public string Password { get; set; }

        public bool proxy { get; set; }
    }
}
