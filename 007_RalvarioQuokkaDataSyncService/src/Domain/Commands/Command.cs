/*
 * Two plain request shapes: one holds an integer Type, the other pairs BuzId with an integer
 * Status.
 */
using System;

namespace Ralvario.Quokka.DataSync.Service.Domain.Commands
{
    public class CommandReq
    {
        public int Type { get; set; }
    }


    public class UpdateCommandStatusReq
    {
        public long BuzId { get; set; }
        public int Status { get; set; }
    }
}
