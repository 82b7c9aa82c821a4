using Ninject;
using System.Windows.Forms;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;

namespace Ralvario.Quokka.Admin.Desktop
{
    public class DeskUtility
    {
        public static void ScreenSize(FormBorderStyle formBorderStyle, Form form)
        {
            form.FormBorderStyle = formBorderStyle;
        }

        /// <summary>
        /// Public set, private get: outside this class the value can be assigned but never read
        /// back.
        /// </summary>
        public static string ReceiptPrint
        {
            private get; set;
        }

        public static string PDFPrintPath { get; set; }

        public static string PointofSalesDesk
        {
            get; set;
        }

        public static string ECRInvoicePath
        {
            get; set;
        }

        public static string UbsPath
        {
            get; set;
        }

        public static string UbsPath2
        {
            get; set;
        }

		/// <summary>
		/// Must be set before FrmAdminDesk loads, because its rights lookup uses this name.
		/// Static, so one name is shared by the whole process; it stays null until a value is
		/// assigned.
		/// </summary>
		public static string LoginUserName
		{
			get;set;
		}
	}
}
