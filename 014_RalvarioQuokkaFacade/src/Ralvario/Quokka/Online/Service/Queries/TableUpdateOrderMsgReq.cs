/*
 * Carries a table reservation update, identified by reservationId and ddaBusinessId. Unlike
 * TableBookingReq, mealTimeId and tagId stay text, and tableCode is never split, since no
 * conversion method exists here.
 */
namespace Ralvario.Quokka.Online.Service.Queries
{
    public  class TableUpdateOrderMsgReq
    {
        public string mealTimeId { get; set; }

        public string reservationId { get; set; }

        public string ddaBusinessId { get; set; }

        public string mealDate { get; set; }

        public string tableCode { get; set; }

        public string tagId { get; set; }

        public string customerName { get; set; }

        public int numberOfPeople { get; set; }

        public string phone { get; set; }

        public string email { get; set; }

        public string note { get; set; }

        public string operateBy { get; set; }
    }

}
