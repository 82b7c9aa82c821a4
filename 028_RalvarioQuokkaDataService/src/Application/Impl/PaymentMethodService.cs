/*
 * Seeds and maintains payment methods through the generic BaseService. CheckInitialData adds three
 * built-in methods only when the store is empty, and UpdateOrderIndex passes a code and its new
 * position straight to the repository.
 */
using System.Collections.Generic;
using System.Linq;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Data.Service.Application.Impl;
public class PaymentMethodService : BaseService<PaymentMethod, IPaymentMethodRepository>, IPaymentMethodService
{
    public void UpdateOrderIndex(string code, int orderIndex)
    {
        GetRepository().UpdateOrderIndex(code, orderIndex);
    }

    public bool CheckInitialData()
    {
        IEnumerable<PaymentMethod> paymentMethods = ListAll();
        // If ListAll returns null or an empty set, the defaults are added and true is returned.
        // Otherwise nothing is added and false is returned, so repeated calls never duplicate the
        // defaults.
        if (paymentMethods == null || paymentMethods.Count() == 0)
        {
            IList<PaymentMethod> addLst = ListAllInitMachine();
            foreach (PaymentMethod paymentMethod in addLst)
            {
               this.Add(paymentMethod);
            }
            return true;
        }
        return false;
    }

    private IList<PaymentMethod> ListAllInitMachine()
    {
        // The codes 001 to 003 are fixed. CASH and ROUNDING share OrderIndex 0, and ShowOnList
        // false keeps ROUNDING off the list.
        var resultList = new List<PaymentMethod>
        {
            new PaymentMethod { Code = "001", Payment = "CASH", ShowOnList = true, SupportCasher = true, SupportSelfPad = false, OrderIndex = 0, SupportOrderingTerminal = false },
            new PaymentMethod { Code = "002", Payment = "EFTPOS", ShowOnList = true, SupportCasher = true, SupportSelfPad = true, OrderIndex = 1, SupportOrderingTerminal = true },
            new PaymentMethod { Code = "003", Payment = "ROUNDING", ShowOnList = false, SupportCasher = true, SupportSelfPad = true, OrderIndex = 0, SupportOrderingTerminal = true }
        };
        return resultList;
    }
}
