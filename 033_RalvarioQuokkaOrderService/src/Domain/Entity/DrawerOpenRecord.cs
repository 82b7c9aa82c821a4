/*
 * Persisted log entry for a cash drawer opening, holding time, machine, operator and reasons. Its
 * identity comes from the AbstractBuzIdEntity base rather than from an IdField here.
 */
using System;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Order.Service.Domain.Entity
{
    [TableName("draweropenrecords")]
    public class DrawerOpenRecord : AbstractBuzIdEntity
    {
        public DateTime OpenDateTime { get; set; }
        public string MachineID { get; set; }
        public string OpName { get; set; }

        public string Reasons { get; set; }

    }
}
