namespace Ralvario.Quokka.Common
{
    /// <summary>
    /// Messages the services raise to the caller; each member's name is its key in
    /// Properties/Resource.resx (see QuokkaMessage).
    /// </summary>
    public enum QuokkaMessageType
    {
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

        MenuInstructionLinkSoNotDelete
    }
}
