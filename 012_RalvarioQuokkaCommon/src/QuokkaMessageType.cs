/*
 * Names the user-facing messages the services raise: a member and any arguments go to the
 * MessageException constructor, which gets the exception's message text from
 * QuokkaMessage.GetMessage. No member has an explicit value, so each takes its position in
 * declaration order starting at 0, and there are 139 members. A member's name is used exactly as
 * written, so renaming one changes the text it resolves to unless the matching resource entry is
 * renamed too.
 */
namespace Ralvario.Quokka.Common
{
    /// <summary>
    /// Messages the services raise to the caller; each member's name is its key in
    /// Properties/Resource.resx (see QuokkaMessage).
    /// </summary>
    public enum QuokkaMessageType
    {
        /// <summary>
        /// StaffNameOrPasswordError is 0, and each later member counts up by one, so
        /// FParameterIsNull, the fourth member, is 3.
        /// </summary>
        StaffNameOrPasswordError,

        StaffEndLogStatusIsInvalid,

        TypeNotExist,

        FParameterIsNull,

        NotFound,

        FMachineNotExist,

        FMachineBindOtherClient,

        FMachineIsDisabled,

        RALVARIO_QR_CODE_PAY_ERROR,

        RALVARIO_QR_CODE_PAY_QUERY_ERROR,

        OrderNotExist,

        OrderUpdateConflict,

        OrderIsCheckOut,

        TransferToSameTable,

        FParameterIsInvalid,

        FOrderAmountError,

        FOverpayment,

        CommandAborted,

        ITEM_DONE_QTY_EXTENDS_MAX_VAL,

        ITEM_REDO_QTY_EXTENDS_MAX_VAL,

        PrinterNoConfig,

        OperateFail,

        FMachineNotConfigDrawer,

        FDrawerIsDisabled,

        DrawerIsNotConfig,

        PackageChargeName,

        DeliveryChargeName,

        OperateSuccess,

        RequestSignFail,

        NotAuthorise,

        FThirdPaymentNotSuccess,

        FThirdPaymentAmountNotCorrect,

        CLIENT_DISCONNECT,

        FTableNotExist,

        ParamIsNull,

        RefundAmountExceedOrderTotal,

        DeclarationClosed,

        EntityExist,

        EntityNotExist,

        MemberNotExist,

        ClientNotBindMachine,

        LicenseIsOutOfAuth,

        OrderPaidCannotCancel,

        FTableIsUsedByOther,

        BARCODE_DUPLICATE,

        BARCODE_EXIST,

        XERO_ACCOUNT_EXIST,

        MenuInstructionLinkSoNotDelete,

        BarcodeIsEmpty,

        Base_LackOfArgument,

        CANNOT_GENERATE_QR_CODE,

        /// <summary>
        /// Code-like names such as CM0027 and Data_11 are used as they stand. The digits belong to
        /// the name and are not the value: CM0027 is 51 and Data_11 is 63.
        /// </summary>
        CM0027,

        CM0033,

        CM0090,

        Common_Operation_Success_Msg,

        Common_Param_Empty_Msg,

        Common_Signature_Validate_Msg,

        Core_DDA_ORDER_DUPLICATE,

        Core_DDA_ORDER_EXIST,

        Core_DDA_ORDER_INVOICE_NO_EXIST,

        Core_DDA_ORDER_ONLINE_ORDERNO_NOTEXIST,

        Core_DDA_ORDER_REQUEST_NOT_NULL,

        DataNotFound,

        Data_11,

        DeclarationNotFound,

        DeliveryFeeName,

        DepositFailWithPaymentAmountNotEqual,

        DepositFailWithPaymentNotPaid,

        ENTITY_KEY_INVALID,

        ENTITY_KEY_NOT_EXIST,

        Exception_PrintAccountPrinterError,

        Exception_ProductNotExist,

        F_IsRequired,

        HardWareNotSetted,

        InvalidData,

        InvalidObject,

        Invoice_Transfer_VerifyOpName,

        IsNull,

        LOCK_TABLE_FAIL,

        Login_User_Rights_Msg,

        M_ClientUniqueIDIsRequired,

        M_LicenseCountExceed,

        MachineClientRepeat,

        MachineRegister,

        Machine_Not_Exists,

        MemberImageUploadFailedParaCode,

        Mi001,

        NoFoundPrimaryPrinter,

        NoItemsConfigToPrint,

        NoItemsToPrint,

        NoMachineOrPrinterForReport,

        NoOrderNotFind,

        NoPrinterIsconfigured,

        NotConfigPrinter,

        NotFoundOrderToPrint,

        ObjectNotExist,

        OrderAlreadyPaid,

        OrderConflict,

        OrderItemAmountNotMatch,

        Order_No_Found,

        PRINT_KITCHEN_REDO_IS_NOT_FROM_DONE_SCREEN,

        PRINT_NO_VOID_ITEM,

        PleaseAddPaymentTransaction,

        PleaseChangeTable,

        PrintJobProcessFailed,

        PrintOutDeviceNotExist,

        Print_45,

        PrinterNoneDefault,

        Printer_No_Found,

        Printer_NotSetting,

        QKM0056,

        QUOKKA_FIELD_NOTNULL,

        QUOKKA_FIELD_UNKONW,

        RELEASE_TABLE_FAIL,

        RecordNotExist,

        RequestArgError,

        Required,

        SERVER_MAINTAINING,

        SubLinkHeadAlreadyExists,

        SubLinkHeadNotExists,

        TABLE_LOCK_EXIST,

        TABLE_NOT_EXISTS,

        TableCombination_OrderNotTeam,

        TableNoNotValid,

        TeamsOrder_DataSyncfailed,

        ValidatePayBillNeedStaffPassword,

        ValueOutofRangeType,

        invalid_branch,

        /// <summary>
        /// Non-ASCII names are ordinary C# identifiers. They are kept exactly as written, because
        /// any change to the name changes the key that is looked up.
        /// </summary>
        不使用session无备注信息,

        未找到打印机,

        未设定打印机,

        机台不存在钱箱设备,

        税控设备打印失败,

        自助收款记录不存在,

        自助收款记录金额不一致,

        订单不能重复结账,

        订单繁忙,

        钱箱设备没有配置打印机,

        /// <summary>
        /// This is the last member, with value 138. Adding a member anywhere but after it shifts
        /// the value of every later member, which matters wherever these values are stored or
        /// compared as numbers.
        /// </summary>
        钱箱设备禁用
    }
}
