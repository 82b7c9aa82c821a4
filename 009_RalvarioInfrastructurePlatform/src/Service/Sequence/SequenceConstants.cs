namespace Ralvario.Infrastructure.Platform.Service.Sequence
{
    /// <summary>
    /// Each value, paired with an item code, names one counter row. Renaming a value would start a
    /// fresh counter at 1, because a missing row is created from zero.
    /// </summary>
    public class SequenceConstants
    {
        public const string SEQ_PAY_OUT = "PAY_OUT";
        public const string SEQ_CASH_DECLARATION = "CASH_DECLARATION";
        public const string SEQ_CASH_FLOAT = "CASH_FLOAT";
        public const string SEQ_DEPOSIT = "DEPOSIT";
        public const string SEQ_BOOKING = "BOOKING";
        public const string SEQ_ORDER_HEAD = "ORDER_HEAD";
        public const string SEQ_MENU_ITEM_SUB = "MENU_ITEM_SUB";
        public const string SEQ_MENU_ITEM_INS = "MENU_ITEM_INS";
        public const string SEQ_TAKING_RECORD = "TAKING_RECORD";
        public const string SEQ_TAKING_DETAIL = "TAKING_DETAIL";
        public const string SEQ_COMMEN_01 = "COMMEN_01";        
        public const string SEQ_COMMEN_02 = "COMMEN_02";
        public const string SEQ_COMMEN_03 = "COMMEN_03";        
        public const string SEQ_COMMEN_04 = "COMMEN_04";
        public const string SEQ_COMMEN_05 = "COMMEN_05";
        public const string SEQ_COMMEN_06 = "COMMEN_06";        
    }
}
