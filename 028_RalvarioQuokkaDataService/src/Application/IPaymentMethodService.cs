/*
 * Declares payment-method operations: the base ones, setting an order index by code, and a
 * bool-returning initial-data check.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Data.Service.Application;

public    interface IPaymentMethodService : IBaseService<PaymentMethod>
{
    void UpdateOrderIndex(string code, int orderIndex);
    bool CheckInitialData();
}
