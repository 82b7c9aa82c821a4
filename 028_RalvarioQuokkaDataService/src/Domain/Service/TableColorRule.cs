/*
 * Maps a table's state to a display colour string using fixed precedence. A base colour comes from
 * PropertyFlag, Status and TableLockerName. A reservation then overrides the base colour, and an
 * order overrides both. Within the order case, multiple orders take precedence over the
 * service-status colours.
 */
using System;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Data.Service.Domain.Service
{
    public  class TableColorRule
    {
        /// <summary>
        /// Each later check overwrites tableColor, so the last matching rule wins.
        /// </summary>
        public static string GetTableColor(TableSet tableSet, bool reserved, bool hasOrder,decimal orderBalance, bool checkTableStatus, bool multiOrder)
        {
            string tableColor;
            // Anything whose PropertyFlag is false gets the non-table colour and skips all status
            // checks.
            if (tableSet.PropertyFlag)
            {
                // UnAvailable is shown only when checkTableStatus is true; otherwise such a table
                // falls to the later branches.
                if (checkTableStatus && tableSet.Status == TableStatusEnum.UnAvailable)
                {
                    tableColor = cTableUnAvailableColor;
                }
                else if (tableSet.Status == TableStatusEnum.PayAsYouGo)
                {
                    tableColor = cTablePayAsYouGoColor;
                }
                else if (!string.IsNullOrWhiteSpace(tableSet.TableLockerName))
                {
                    tableColor = cLockTableColor;
                }
                else
                {
                    tableColor = cTableReadyColor;
                }
            }
            else
            {
                tableColor = cNonTableColor;
            }
            // A reservation replaces whichever base colour was chosen.
            if (reserved)
            {
                tableColor = cTableReservedColor;
            }
            // An order replaces both the base and reservation colours.
            if (hasOrder)
            {
                if (multiOrder)
                {
                    tableColor = cOrderStatusMultiOrdersColor;
                }
                else
                {
                    // A pay-as-you-go table whose absolute balance is below 0.009 keeps the
                    // pay-as-you-go colour. For example, a balance of 0.005 on an unreserved
                    // PayAsYouGo table stays "#000080". If the table is reserved, tableColor has
                    // already changed, so the service-status colour applies instead.
                    if (Math.Abs(orderBalance) < (decimal)0.009 && tableColor == cTablePayAsYouGoColor)
                    {
                    }
                    else
                    {
                        switch (tableSet.ServiceStatus)
                        {
                            case TableServiceStatusEnum.Entree:
                                tableColor = cOrderStatusEntreeColor;
                                break;
                            case TableServiceStatusEnum.MainCourse:
                                tableColor = cOrderStatusMainCourseColor;
                                break;
                            case TableServiceStatusEnum.Desert:
                                tableColor = cOrderStatusDesertColor;
                                break;
                            case TableServiceStatusEnum.Others:
                                tableColor = cOrderStatusOthersColor;
                                break;
                            // Service statuses not listed above show the plain occupied colour.
                            default:
                                tableColor = cTableOccupiedColor;
                                break;
                        }
                    }
                }
            }
            return tableColor;
        }

        /// <summary>
        /// For a table that holds at most one order.
        /// </summary>
        public static string GetTableColor(TableSet tableSet, bool reserved, bool hasOrder, decimal orderBalance, bool checkTableStatus)
        {
            // Passes false for multiOrder, so the multi-order colour is never chosen.
            return GetTableColor(tableSet, reserved, hasOrder, orderBalance, checkTableStatus, false);
        }

        #region 预设颜色

        /// <summary>
        /// Base table colours, given as six-digit hex strings.
        /// </summary>
        private static string cTableUnAvailableColor = "#FF00FF";
        private static string cTableReadyColor = "#F3F5F6";
        private static string cTableOccupiedColor = "#FF3701";
        private static string cTablePayAsYouGoColor = "#000080";
        private static string cTableReservedColor = "#0000FF";
        private static string cNonTableColor = "#BAECD4";
        private static string cLockTableColor = "#FF5BC1";

        /// <summary>
        /// Order-status colours; these four have eight hex digits, while the multi-order colour has
        /// six.
        /// </summary>
        private static string cOrderStatusEntreeColor = "#ff7f0080";
        private static string cOrderStatusMainCourseColor = "#ff6e6e01";
        private static string cOrderStatusDesertColor = "#ff000080";
        private static string cOrderStatusOthersColor = "#ff005ab6";
        private static string cOrderStatusMultiOrdersColor = "#660099";

        #endregion

    }
}
