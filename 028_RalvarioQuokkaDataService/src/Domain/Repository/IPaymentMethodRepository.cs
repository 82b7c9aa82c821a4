using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Data.Service.Domain.Repository;

/// <summary>
/// Repository for payment methods, keyed by code.
/// </summary>
public interface IPaymentMethodRepository : IBaseRepository<PaymentMethod>
{
    void UpdateOrderIndex(string code, int orderIndex);

    /// <summary>
    /// Methods with a Xero account code but no Xero account id yet.
    /// </summary>
    IEnumerable<PaymentMethod> getNoSyncData();

    PaymentMethod GetByName(string payBy);

    /// <summary>
    /// Clears the Xero account id of the methods with these codes.
    /// </summary>
    void CleanXeroIdByCodes(IEnumerable<string> codes);

    /// <summary>
    /// Replaces all stored payment methods with the given list.
    /// </summary>
    void replaceAll(List<PaymentMethod> paymentMethods);
}
