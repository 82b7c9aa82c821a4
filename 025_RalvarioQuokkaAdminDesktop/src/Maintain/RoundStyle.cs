/*
 * Declares an internal class that has no members, fields or methods.
 */
namespace Ralvario.Quokka.Admin.Desktop.Maintain
{
  class RoundStyle
  {
  }
}
