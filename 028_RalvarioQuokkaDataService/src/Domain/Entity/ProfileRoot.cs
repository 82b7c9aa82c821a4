/*
 * Groups the profile sections (branch, general, special time, print format, print option, printer)
 * with three system option objects into one aggregate.
 */
namespace Ralvario.Quokka.Data.Service.Domain.Entity
{
    public class ProfileRoot
    {
        public ProfileBranch BranchInfo { get; set; }
        public ProfileGeneral GeneralInfo { get; set; }
        public ProfileSpecialTime SpecialTimeInfo { get; set; }
        public ProfilePrintFormat PrintFormatInfo { get; set; }
        public ProfilePrintOption PrintOptionInfo { get; set; }
        public ProfilePrinter PrinterInfo { get; set; }

        public SysPrintOption SysPrintOption { get; set; }
        public SysPaymentOption SysPaymentOption { get; set; }
        public SysPrintFormat SysPrintFormat { get; set; }
        

        /// <summary>
        /// Creates a root whose sections are all freshly constructed, except SysPaymentOption,
        /// which stays null, so callers reading it must assign it first or check for null.
        /// </summary>
        public static ProfileRoot NewInstance()
        {
            return new ProfileRoot()
            {
                GeneralInfo = new ProfileGeneral(),
                BranchInfo = new ProfileBranch(),
                SpecialTimeInfo = new ProfileSpecialTime(),
                PrintFormatInfo = new ProfilePrintFormat(),
                PrintOptionInfo = new ProfilePrintOption(),
                PrinterInfo = new ProfilePrinter(),
                SysPrintOption = new SysPrintOption(),
                SysPrintFormat = new SysPrintFormat(),
            };
        }

        
    }
}
