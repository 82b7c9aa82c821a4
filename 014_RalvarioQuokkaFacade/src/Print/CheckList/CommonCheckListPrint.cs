/*
 * Plain data holders for a check list printout: one head record with order, table, store and
 * delivery details, and item records with code, quantity, descriptions, price and discount. Both
 * classes hold only settable properties with no logic or validation, so values arrive exactly as
 * the caller sets them.
 */
using Ninject;
using System;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Facade.Print.Common;
using Ralvario.Quokka.Hardware.Commands;
using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Query.Service.Application;

namespace Ralvario.Quokka.Facade.Print.CheckList
{
    public class CheckListHeadData
    {
        public string OrderNo { get; set; }

        public string TableNo { get; set; }

        public string ServicePerson { get; set; }

        public string OrderDate { get; set; }

        public string Telephone { get; set; }  // store telephone 

        public string CustomerName { get; set; }  // delivery 

        public string CustomerAddress { get; set; }  // delivery 

        public string CustomerTelephone { get; set; }  // delivery 

        /// <summary>
        /// Nullable, so a missing due time stays null instead of defaulting to DateTime.MinValue.
        /// </summary>
        public DateTime? DueTime { get; set; }  // delivery 

        public int OrderType { get; set; }  // delivery 

        public string Notes { get; set; }  // delivery 

        public string MachineID { get; set; }

        public string ChannelOrderDisplayId { get; set; }

        /// <summary>
        /// Channel name
        /// </summary>
        public string Channel { get; set; }
    }

    public class CheckListItemData
    {
        public string Code { get; set; }

        /// <summary>
        /// Decimal rather than int, so fractional quantities can be carried.
        /// </summary>
        public decimal Qty { get; set; }

        public string Description1 { get; set; }

        public string Description2 { get; set; }

        public string SpecialOrder { get; set; }

        public int IDNo { get; set; }

        public bool Instruction { get; set; }

        public decimal Price { get; set; }

        public decimal Discount { get; set; }
    }
}
