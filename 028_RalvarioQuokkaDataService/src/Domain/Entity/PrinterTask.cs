/*
 * Records one printer-level print task in the printertask table. It carries the target printer's
 * model, port, name and number along with a command, copy count, retry count and result. The
 * constructor gives each task a new GUID id and sets CreateAt and UpdateAt to the same UTC time.
 */
using System;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Data.Service.Domain.Enums;

namespace Ralvario.Quokka.Data.Service.Domain.Entity
{
    [TableName("printertask")]
    public class PrinterTask : AbstractBaseEntity
    {
        public const int EXPIRE_MINUTE = 10;

        public const int MAX_RETRY_TIMES = 3;

        public PrinterTask()
        {
            this.TaskId = Guid.NewGuid().ToString();

            this.CreateAt = DateUtils.UtcTime;
            this.UpdateAt = DateUtils.UtcTime;
        }

        [IdField]
        public string TaskId { get; set; }

        public string ModelType { get; set; }

        public string PortType { get; set; }

        public string PortSetting { get; set; }

        public string PrinterName { get; set; }

        public int PrinterNo { get; set; }

        public string Command { get; set; }

        /// <summary>
        /// Defaults to one copy unless set otherwise.
        /// </summary>
        public int Copies { get; set; } = 1;

        public int RetryTimes { get; set; }

        public string JobId { get; set; }

        public string BusinessNo { get; set; }



        public DateTime CreateAt { get; set; }

        public PrinterTaskExecuteResult PrintResult { get; set; }

        public DateTime UpdateAt { get; set; }

        public string PrintMessage { get; set; }


    }
}
