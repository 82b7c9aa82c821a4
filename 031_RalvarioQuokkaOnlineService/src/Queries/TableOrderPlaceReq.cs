/*
 * Carries a table-order placement request, with table codes held as a list. GetTableCodeList
 * splits a comma-separated string into a list, and GetTableCodeStr joins a list back with commas.
 * Both helpers work only on their argument and leave the tableCodeList property untouched.
 */
using System;
using System.Collections.Generic;

namespace Ralvario.Quokka.Online.Service.Queries
{
    public class TableOrderPlaceReq
    {
        public string merchantId { get; set; }
        public string branchId { get; set; }
        public long reservationId { get; set; }
        public int source { get; set; }
        public int numberOfPeople { get; set; }
        public string mealDate { get; set; }
        public long mealTimeId { get; set; }
        public long? customerId { get; set; }
        public string email { get; set; }
        public string customerName { get; set; }
        public string phoneRegion { get; set; }
        public string phone { get; set; }
        public long tagId { get; set; }
        public string note { get; set; }
        public string operateBy { get; set; }
        /// <summary>
        /// dda更新时间
        /// </summary>
        public long latestDdaUpdateTime { get; set; }

        public List<string> tableCodeList { get; set; }

        public List<string> GetTableCodeList(string tableNoStr)
        {
            List<string> strings = new List<string>();
            // Split keeps empty entries and does not trim, so "A1,,B2" yields three items, the
            // middle one empty. A null tableNoStr throws NullReferenceException.
            var tabocodes = tableNoStr.Split(',');
            foreach (var item in tabocodes)
            {
                strings.Add(item);
            }
            return strings;
        }

        public string GetTableCodeStr(List<string> tableCodeList)
        {
            var result = "";
            foreach (var item in tableCodeList)
            {
                // Each code is followed by a comma and the final comma is cut afterwards, so
                // ["A1","B2"] builds "A1,B2," and returns "A1,B2".
                result = result + item + ",";
            }
            // An empty list builds no text. Returning early avoids Substring(0, -1), which would
            // throw ArgumentOutOfRangeException.
            if (result.Length == 0)
            {
                return result;
            }
            return result.Substring(0, result.Length - 1);
        }
    }
}
