/*
 * Queries sale orders between a start time and an end time.
 */
using System;

namespace Ralvario.Quokka.Facade.Request
{
    public class WmsSaleOrderQueryReq
    {
        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }
    }
}
