/*
 * Marks an item sold out or back on sale, with an optional time to resume.
 */
using System;

namespace Ralvario.Quokka.Facade.Request
{
    public class ItemSoldOutReq
    {
        public string ItemCode { get; set; }
        public bool IsSoldOut { get; set; }
        public DateTime? ResumeTime { set; get; }
    }
}
