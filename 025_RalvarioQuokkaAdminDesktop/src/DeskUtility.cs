using System.Drawing.Design;
using System.Windows.Forms;
using Ralvario.Quokka.Admin.Desktop;
using Ralvario.Quokka.Admin.Desktop.Employee;
using Ralvario.Quokka.Common.Data;

namespace Ralvario.Quokka.Admin.Desktop
{
    public class DeskUtility
    {
        /// <summary>
        /// Static, so one name is shared by the whole process; it stays null until a value is
        /// assigned.
        /// </summary>
        public static string LoginUserName;
    }
}
