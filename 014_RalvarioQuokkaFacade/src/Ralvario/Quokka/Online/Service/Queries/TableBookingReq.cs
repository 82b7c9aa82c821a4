/*
 * Holds a table booking request and copies it into a TableOrderPlaceReq, turning the text tagId
 * into a number and the comma-separated tableCode into a list.
 */
using System;
using System.Collections.Generic;

namespace Ralvario.Quokka.Online.Service.Queries
{
    public class TableBookingReq
    {
        public int numberOfPeople { get; set; }

        public string mealDate { get; set; }

        public long mealTimeId { get; set; }

        public string email { get; set; }

        public string customerName { get; set; }

        public string phone { get; set; }

        public string tagId { get; set; }

        public string note { get; set; }

        public string tableCode { get; set; }

        public string operateBy { get; set; }

        public void copyTo(TableOrderPlaceReq placeReq)
        {
            placeReq.numberOfPeople = numberOfPeople;
            placeReq.mealDate = mealDate;
            placeReq.mealTimeId = mealTimeId;
            placeReq.email = email;
            placeReq.customerName = customerName;
            placeReq.phone = phone;
            placeReq.operateBy = operateBy;
            // A null or empty tagId leaves placeReq.tagId unchanged, and a non-numeric tagId makes
            // long.Parse throw.
            if(!string.IsNullOrEmpty(tagId))
            {
                placeReq.tagId =long.Parse(tagId);
            }
            // Split keeps empty entries and spaces, so "A1,,B2" gives "A1", "" and "B2". A null
            // tableCode throws.
            List<string>  codelist = new List<string>();
            foreach(string tableItem in tableCode.Split(','))
            {
                codelist.Add(tableItem);
            }
            placeReq.tableCodeList = codelist;
        }
    }
}
