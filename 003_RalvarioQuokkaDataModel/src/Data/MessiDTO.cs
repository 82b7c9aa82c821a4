/*
 * Stored form of a message: the create command's fields minus OperateAt, plus a business id, a
 * read flag and create and update stamps; MessiNumberDTO nests one.
 */
namespace Ralvario.Quokka.DataModel.Data;

public class MessiDTO
    {
        public long BuzId { get; set; }
        public MessiTypeEnum MessiType { get; set; }
        public string TableNo { get; set; }
        public string OrderNo { get; set; }
        public string Message { get; set; }
        public bool ReadFlag { get; set; }
        public string MachineID { get; set; }
        public DateTime CreateAt { get; set; }

        public DateTime UpdateAt { get; set; }
    }
