/*
 * Plain data holders for submitted login credentials and for a user's id and name.
 */
namespace Ralvario.Quokka.Api.Models
{
    public class LoginViewModel
    {
        public string UserName { get; set; }
        public string Password { get; set; }
    }
    public class UserIdentity
    {
        public string Id { get; set; }
        public string UserName { get; set; }
    }
}
