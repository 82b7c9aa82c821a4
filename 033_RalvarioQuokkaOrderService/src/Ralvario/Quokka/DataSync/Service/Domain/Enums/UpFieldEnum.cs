namespace Ralvario.Quokka.DataSync.Service.Domain.Enums
{
    /// <summary>
    /// 上传时更新本地订单的字段
    /// </summary>
    public enum UpFieldEnum
    {
        /// <summary>
        /// 用于更新订单上的客户标志
        /// 标志包括：0：未上传   1：上传成功    2:上传失败
        /// </summary>
        XeroCustomerFlag = 0,

        /// <summary>
        /// 用于更新订单上的账号标志
        /// 标志包括：0：未上传   1：上传成功    2:上传失败
        /// </summary>
        XeroAccountFlag = 1,

        /// <summary>
        /// 用于更新订单上的invoice标志
        /// 标志包括：0：未上传   1：上传成功    2:上传失败
        /// </summary>
        XeroInvoiceFlag = 2,

        /// <summary>
        /// 退单(退菜)的情况下，XeroInvoice的上传状态
        /// </summary>
        XeroCreditNoteFlag = 3,
        /// <summary>
        /// 推送状态  0：未推送  1：推送成功  2:推送失败
        /// </summary>
        PushStatus = 4,

        /// <summary>
        /// Set once customer, account, invoice and credit note have all been pushed
        /// </summary>
        XeroPushFlag = 5
    }
}
