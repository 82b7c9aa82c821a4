/*
 * Stores printer device rows through the generic repository and adds cash drawer handling:
 * ListByDrawerNo finds the devices tied to one drawer, and UpdateDrawerNo moves a set of devices
 * to another drawer in one partial update, so the result of the first can be passed straight to
 * the second.
 */
using Dapper;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;
using Ralvario.Infrastructure.Common.DDD;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Ralvario.Quokka.Data.Repository
{
    public class PrinterDeviceRepository : BaseRepository<PrinterDevice>, IPrinterDeviceRepository
    {
        public override string[] ListColumns()
        {
            return new string[] {
                "BuzId",//打印机ID（从1开始）
                "DefaultPrinterIDNo",//默认工单票据打印机打印机号
                "MobileDefaultPrinterIDNo",//便携点菜打印机打印机号
                "CheckListPrinterIDNo",//默认厨房票据打印机打印机号
                "DefaultDrawerNo",//默认打印机对应钱箱号
                "SupportChinese",
                "PrintLogoOnPOSPrinter",
                "FeedLinesBeforeCut",
                "FeedLinesBeforePringJob"
            };
        }

        public IEnumerable<PrinterDevice> ListByDrawerNo(string drawerNo)
        {
            using (var cnn = this.GetDbConnection())
            {
                // The fragment from GetMerSqlCon(null) sits between the drawer filter and ORDER
                // BY, and the sort column comes from GetOrderId.
                var sql = $"select {this.GetColumns()} from {this.GetTableName()} WHERE DefaultDrawerNo=@DefaultDrawerNo {this.GetMerSqlCon(null)} ORDER BY {this.GetOrderId()}";
                return cnn.Query<PrinterDevice>(sql, new { DefaultDrawerNo= drawerNo }, null, true, null, CommandType.Text);
            }
        }

        /// <summary>
        /// update printDevice DefaultDrawerNo
        /// </summary>
        /// <param name="printerDevice"></param>
        /// <param name="newDrawerNo"></param>
        public void UpdateDrawerNo(IEnumerable<PrinterDevice> printerDevice,string newDrawerNo)
        {
            // Numeric BuzId values become strings for the base call; a null collection throws in
            // Select before any update, and every listed device gets the same drawer number.
            this.UpdatePartialByIds(printerDevice.Select(x => x.BuzId + ""), new string[] { "DefaultDrawerNo" }, new { DefaultDrawerNo = newDrawerNo },null);
        }
    }
}
