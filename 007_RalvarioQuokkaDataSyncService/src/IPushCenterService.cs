using System.Collections.Generic;
using Ralvario.Quokka.Order.Service.Domain.Entity;

namespace Ralvario.Quokka.DataSync.Service;

/// <summary>
/// push center service extracted from entire pos to push remote service
/// from local system to remote system
/// </summary>
public interface IPushCenterService
{
    /// <summary>
    /// push customer invoice and payment method to remote system
    /// </summary>
    void Process();

    /// <summary>
    /// Takes orders, not customers; the customers to push are drawn from the order heads.
    /// </summary>
    bool PushCustomerLists(List<OrderHead> orders);

    bool PushXeroAccount(List<OrderHead> accounts);

    bool PushPosInoutMain(List<OrderHead> invoiceMains);
}
