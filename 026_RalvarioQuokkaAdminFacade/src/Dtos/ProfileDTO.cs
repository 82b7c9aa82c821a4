/*
 * Holds a profile's printing settings as flat properties on top of ProfileSystemDTO. These are
 * integer format and description codes for job lists, bills, invoices and check lists, plus flags
 * for what each printout shows and when it prints automatically. Each per-printer setting exists
 * as twelve numbered properties, and three lookup methods turn a printer number into the matching
 * property. Printers are numbered 1 to 12, and any other number yields 0 from every lookup. The
 * class declares no parameter conversion of its own.
 */
namespace Ralvario.Quokka.Admin.Facade.Dtos;

public class ProfileDTO : ProfileSystemDTO
{
    public int PrintTableNumberChoice { get; set; }

    public int JobListRelateFormat { get; set; }

    public int JobListFormatForPrinter1 { get; set; }

    public int JobListFormatForPrinter2 { get; set; }

    public int JobListFormatForPrinter3 { get; set; }

    public int JobListFormatForPrinter4 { get; set; }

    public int JobListFormatForPrinter5 { get; set; }

    public int JobListFormatForPrinter6 { get; set; }

    public int JobListFormatForPrinter7 { get; set; }

    public int JobListFormatForPrinter8 { get; set; }

    public int JobListFormatForPrinter9 { get; set; }

    public int JobListFormatForPrinter10 { get; set; }

    public int JobListFormatForPrinter11 { get; set; }

    public int JobListFormatForPrinter12 { get; set; }

    public int TableServiceJobListFormat { get; set; }

    public int QuickServiceJobListFormat { get; set; }

    /// <summary>
    /// TableServiceJobListFormat, QuickServiceJobListFormat and PhoneOrderJobListFormat are
    /// separate from the per-printer formats, and no lookup method reads them.
    /// </summary>
    public int PhoneOrderJobListFormat { get; set; }

    /// <summary>
    /// Maps a printer number to its JobListFormatForPrinterN property, e.g. 3 returns
    /// JobListFormatForPrinter3. Numbers outside 1 to 12, including 0 and negatives, return 0. That
    /// is also the value of an unset property, so a caller cannot tell an unknown printer from a
    /// zero format. Adding a thirteenth printer needs a new property and a new case here and in
    /// both description lookups.
    /// </summary>
    public int GetJobListFormat(int PrinterNumber)
    {
        switch (PrinterNumber)
        {
            case 1:
                return JobListFormatForPrinter1;
            case 2:
                return JobListFormatForPrinter2;
            case 3:
                return JobListFormatForPrinter3;
            case 4:
                return JobListFormatForPrinter4;
            case 5:
                return JobListFormatForPrinter5;
            case 6:
                return JobListFormatForPrinter6;
            case 7:
                return JobListFormatForPrinter7;
            case 8:
                return JobListFormatForPrinter8;
            case 9:
                return JobListFormatForPrinter9;
            case 10:
                return JobListFormatForPrinter10;
            case 11:
                return JobListFormatForPrinter11;
            case 12:
                return JobListFormatForPrinter12;
            // Fallback for any number that has no property; no exception is thrown.
            default:
                return 0;
        }
    }

    /// <summary>
    /// The category settings for bills and invoices and the check-list format are single values
    /// shared by all printers, unlike the per-printer job-list settings.
    /// </summary>
    public int PrintBillCategory { get; set; }

    public int PrintInvoiceCategory { get; set; }

    public int CheckListFormat { get; set; }

    public bool PrintCreditCardPaymentOption { get; set; }

    /// <summary>
    /// ProfilePrintFormatDTO also persists a member of this name as
    /// PRINT_JOB_LIST_ESC_POS_UPSIDE_DOWN. This class declares no conversion for its own property.
    /// </summary>
    public bool PrintJobListEscPosUpsideDown { get; set; }

    public int OrderListDescription { get; set; }

    public int InvoiceDescription { get; set; }

    public int CheckListDescription { get; set; }

    /// <summary>
    /// Font size code, with no range check in this class.
    /// </summary>
    public int JobListFontSize { get; set; }

    /// <summary>
    /// Defaults to 1 when the object is created, unlike the other numeric settings here, which
    /// start at 0.
    /// </summary>
    public long BuzId { get; set; } = 1;

    public bool PrintOrderNoOnTaxInvoice { get; set; }

    public bool PrintInvoiceNo { get; set; }

    public bool PrintTimeOnInvoice { get; set; }

    public bool PrintTableNo { get; set; }

    public bool PrintZeroPriceItemOnInvoice { get; set; }

    public bool PrintDiscountRateOnBill { get; set; }

    public bool PrintBillNo { get; set; }

    public bool PrintSpellInstructionOnBill { get; set; }

    public bool PrintServicePeopleNameOnInvoice { get; set; }

    public bool PrintCustomerDetailOnInvoice { get; set; }

    public bool DoNotPrintVoidItemOnInvoice { get; set; }

    public bool PrintOrderNumberOnInvoiceTop { get; set; }

    public bool PrintOrderNumberOnBillTop { get; set; }

    public bool PrintGratuityFillInSpaceOnBill { get; set; }

    public bool PrintPaymentDetail { get; set; }

    public bool PrintOrderNoOnJobList { get; set; }

    public bool PrintServiceOnJobList { get; set; }

    public bool PrintPersonsOnJobList { get; set; }

    public bool PrintPriceOnJobList { get; set; }

    public bool PrintIngredientsOnJobList { get; set; }

    public bool PrintOpNameOnJobList { get; set; }

    public bool PrintZeroQtyItemsOnJobList { get; set; }

    public bool PrintOrderDateOnJobList { get; set; }

    public bool PrintCustomerNameOnJobList { get; set; }

    public bool DoNotPrintVoidItemsOnJobList { get; set; }

    public bool InstructionItemsPrintToOwnPrinters { get; set; }

    public bool PrintReprintSymbolOnJobList { get; set; }

    public bool PrintSeatNumberOnJobList { get; set; }

    public bool PrintSmallFontForInstructionItemOnJobList { get; set; }

    /// <summary>
    /// Consolidation flags for items and instructions. The two NotConsolidate flags after them are
    /// separate booleans, and this class enforces no relation between any of them.
    /// </summary>
    public bool PrintConsolidatedItemsOnJobList { get; set; }

    public bool PrintConsolidatedInstructionsOnJobList { get; set; }

    public bool NotConsolidateForEachItemOnDifferentDockect { get; set; }

    public bool NotConsolidateForEachInsOnDifferentDockect { get; set; }

    /// <summary>
    /// Per-printer description codes, paired by number with JobListSecondDescription1 to 12 below.
    /// They are read through GetJobListDescription and GetSecondJobListDescription.
    /// </summary>
    public int JobListDescriptionforPrinter1 { get; set; }

    public int JobListDescriptionforPrinter2 { get; set; }

    public int JobListDescriptionforPrinter3 { get; set; }

    public int JobListDescriptionforPrinter4 { get; set; }

    public int JobListDescriptionforPrinter5 { get; set; }

    public int JobListDescriptionforPrinter6 { get; set; }

    public int JobListDescriptionforPrinter7 { get; set; }

    public int JobListDescriptionforPrinter8 { get; set; }

    public int JobListDescriptionforPrinter9 { get; set; }

    public int JobListDescriptionforPrinter10 { get; set; }

    public int JobListDescriptionforPrinter11 { get; set; }

    public int JobListDescriptionforPrinter12 { get; set; }

    public int JobListSecondDescription1 { get; set; }

    public int JobListSecondDescription2 { get; set; }

    public int JobListSecondDescription3 { get; set; }

    public int JobListSecondDescription4 { get; set; }

    public int JobListSecondDescription5 { get; set; }

    public int JobListSecondDescription6 { get; set; }

    public int JobListSecondDescription7 { get; set; }

    public int JobListSecondDescription8 { get; set; }

    public int JobListSecondDescription9 { get; set; }

    public int JobListSecondDescription10 { get; set; }

    public int JobListSecondDescription11 { get; set; }

    public int JobListSecondDescription12 { get; set; }

    /// <summary>
    /// Same mapping as GetJobListFormat but over JobListDescriptionforPrinterN, e.g. 12 returns
    /// JobListDescriptionforPrinter12 and 13 returns 0.
    /// </summary>
    public int GetJobListDescription(int PrinterNumber)
    {
        switch (PrinterNumber)
        {
            case 1:
                return JobListDescriptionforPrinter1;
            case 2:
                return JobListDescriptionforPrinter2;
            case 3:
                return JobListDescriptionforPrinter3;
            case 4:
                return JobListDescriptionforPrinter4;
            case 5:
                return JobListDescriptionforPrinter5;
            case 6:
                return JobListDescriptionforPrinter6;
            case 7:
                return JobListDescriptionforPrinter7;
            case 8:
                return JobListDescriptionforPrinter8;
            case 9:
                return JobListDescriptionforPrinter9;
            case 10:
                return JobListDescriptionforPrinter10;
            case 11:
                return JobListDescriptionforPrinter11;
            case 12:
                return JobListDescriptionforPrinter12;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Reads JobListSecondDescriptionN for printer N in the same way. These property names do not
    /// contain "forPrinter", so a search for that pattern misses them.
    /// </summary>
    public int GetSecondJobListDescription(int PrinterNumber)
    {
        switch (PrinterNumber)
        {
            case 1:
                return JobListSecondDescription1;
            case 2:
                return JobListSecondDescription2;
            case 3:
                return JobListSecondDescription3;
            case 4:
                return JobListSecondDescription4;
            case 5:
                return JobListSecondDescription5;
            case 6:
                return JobListSecondDescription6;
            case 7:
                return JobListSecondDescription7;
            case 8:
                return JobListSecondDescription8;
            case 9:
                return JobListSecondDescription9;
            case 10:
                return JobListSecondDescription10;
            case 11:
                return JobListSecondDescription11;
            case 12:
                return JobListSecondDescription12;
            default:
                return 0;
        }
    }

    /// <summary>
    /// The job-list time format and notes position are integer codes whose values this class does
    /// not define.
    /// </summary>
    public int JobListTimeFormat { get; set; }

    public int NotesAtJobListPosition { get; set; }

    /// <summary>
    /// The remaining members are independent flags and one integer, and the class enforces no
    /// combination. For example, AutoPrintJobList and ManuallyPrintJobList may both be true.
    /// </summary>
    public bool POSJobList { get; set; }

    public bool PrintPickupSlip { get; set; }

    public bool POSInvoice { get; set; }

    public bool POSOrderList { get; set; }

    public bool AutoPrintInvoice { get; set; }

    public bool AutoPrintBill { get; set; }

    public bool AutoPrintJobList { get; set; }

    public bool ManuallyPrintJobList { get; set; }

    public bool AutoPrintMergedOrder { get; set; }

    public bool PrintTableMergeInformation { get; set; }

    public bool AutoPrintPhoneOrderJobList { get; set; }

    public bool AutoPrintCheckList { get; set; }

    public bool PrintPickNoOnCheckList { get; set; }

    public bool PrintDateOnDailyReport { get; set; }

    public bool PrintVoidItemOnDailyReport { get; set; }

    public bool PrintTotalOnCheckList { get; set; }

    public bool OnlyPrintNewItemOnCheckList { get; set; }

    /// <summary>
    /// OnlyPrintLastTwoDigitalOrderNo is only a flag here; nothing in this class shortens order
    /// numbers.
    /// </summary>
    public bool OnlyPrintLastTwoDigitalOrderNo { get; set; }
    public bool OnlyPrintSimpleFormatDailyReport { get; set; }

    public bool PrintNonSalesOpenDrawerOnDailyReport { get; set; }

    public bool PrintGroupSalesOnDailyReport { get; set; }

    public bool PrintAmountOnPickupSlip { get; set; }

    public bool PrintJobListAfterEachPayment { get; set; }

    public bool AutoPrintAttendanceSlip { get; set; }

    public bool PrintGoWithInstruction { get; set; }

    public bool AutoPrintParkingVoucher { get; set; }

    public bool AutoSendJobListToScreen { get; set; }

    /// <summary>
    /// Whole number with no range check here; this class does not state its unit.
    /// </summary>
    public int KitchenScreenReminderTime { get; set; }
}
