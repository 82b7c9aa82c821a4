/*
 * Lists three states, NEW, UPDATE and BROWSER, with fixed values 0, 1 and 2.
 */
using System.Windows.Forms;

namespace Ralvario.Quokka.Admin.Desktop.Maintain
{
  public enum OpState2
  {
    NEW = 0,
    UPDATE = 1,
    BROWSER = 2,
  }
}
