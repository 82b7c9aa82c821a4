/*
 * Holds the data shapes used by the print API. PrintReq is the incoming request, with BusinessNo
 * and MachineID marked Required. PrintJobDTO describes a job along with its result and timestamps.
 * PrintResp gathers one PrintJobResp per job, each holding items that pair a printer with its
 * command list and copy count, and ToResponse wraps the whole response as success or failure.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Data.Service.Domain.Enums;
using Ralvario.Quokka.Facade.Print.Common;
using Ralvario.Quokka.Hardware.Service;
using static Ralvario.Quokka.Facade.Print.PrintResp;

namespace Ralvario.Quokka.Facade.Print
{
    public class PrintJobDTO
    {
        public string JobId { get; set; }

        public PrintInvokeTypeEnum InvokeType { get; set; }
        public PrintJobKindEnum JobKind { get; set; }

        public string BusinessNo { get; set; }

        public string BusinessAttach { get; set; }

        /// <summary>
        /// The job DTO defaults PrintAll to false, while PrintReq defaults it to true.
        /// </summary>
        public bool PrintAll { get; set; } = false;

        public int Copies { get; set; } = 1;

        public bool IsReprint { get; set; } = false;

        public string MachineID { get; set; }

        public string OpName { get; set; }

        public DateTime CreateAt { get; set; }

        public PrintExecuteResult PrintResult { get; set; }

        public DateTime UpdateAt { get; set; }

        public string PrintMessage { get; set; }
    }

    public class PrintJobResp
    {
        public string PrintJobId { get; set; }

        public PrintJobKindEnum JobKind { get; set; }

        /// <summary>
        /// Derived on every read from JobKind's description, with no setter.
        /// </summary>
        public string JobKindName
        {
            get
            {
                return JobKind.ToDescription();
            }
        }

        /// <summary>
        /// Each item targets one printer with its own commands and copy count.
        /// </summary>
        public IList<PrintJobRespItem> Items { get; set; }
    }

    public class PrintJobRespItem
    {

        public PrinterResp Printer { get; set; }

        public IList<PrintResp.PrintCommand> Commands { get; set; }

        public int Copies { get; set; } = 1;
    }

    public class PrintReq
    {
        public PrintJobKindEnum JobKind { get; set; }

        /// <summary>
        /// Required is a data-annotation attribute; it only takes effect where the hosting
        /// framework runs annotation validation.
        /// </summary>
        [Required]
        public string BusinessNo { get; set; }

        public string BusinessAttach { get; set; }

        public bool PrintAll { get; set; } = true;

        public int Copies { get; set; } = 1;

        public bool IsReprint { get; set; } = false;

        [Required]
        public string MachineID { get; set; }

        public string OpName { get; set; }

    }

    public class PrintResp
    {
        public PrintProcessResultEnum Result { get; set; }


        public string PrintMessage { get; set; }

        public IList<PrintJobResp> Jobs { get; set; }

        /// <summary>
        /// Creates Jobs on first use, appends one job built from the arguments and returns this for
        /// chaining. The items list is stored as passed, without copying, and null is accepted.
        /// </summary>
        public PrintResp AddItem(string printJobId, PrintJobKindEnum jobKind, IList<PrintJobRespItem> items)
        {
            if (Jobs == null)
            {
                Jobs = new List<PrintJobResp>();
            }

            Jobs.Add(new PrintJobResp
            {
                PrintJobId = printJobId,
                JobKind = jobKind,
                Items = items
            });

            return this;
        }

        public RespMessage<PrintResp> ToResponse()
        {
            // Only a Failed result produces a failure, carrying PrintMessage and no payload; any
            // other result value returns this object as a success.
            if (Result == PrintProcessResultEnum.Failed)
            {
                return RespMessage<PrintResp>.Fail(null, this.PrintMessage);
            }
            else
            {
                return RespMessage<PrintResp>.Success(this);
            }
        }

        /// <summary>
        /// One printer instruction: its kind comes from the hardware command types and its text
        /// from CmdText.
        /// </summary>
        public class PrintCommand
        {
            public Hardware.Commands.CommandItem.CommandType CmdType { get; set; }

            public string CmdText { get; set; }

        }

    }
}
