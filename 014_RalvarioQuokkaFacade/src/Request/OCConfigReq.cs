/*
 * Internal request pairing an order number with a list of OCApproveItem lines.
 */
using System.Collections.Generic;
using Ralvario.Quokka.Order.Service.Domain.Enums;

namespace Ralvario.Quokka.Facade.Request
{
    class OCConfigReq
    {
        public string OrderNo { get; set; }
        public List<OCApproveItem> items { get; set; }
    }

    
}
