using Ninject;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.DataModel.Employee;
using Ralvario.Infrastructure.Common.Entities;

using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.DataModel.Log;


namespace Ralvario.Quokka.Facade.Admin
{
    public class PaymentSetupFacade 
    {
        public  void Add()
        {

        }

        public void Update()
        {

        }

        public void Delete()
        {

        }

        public void List()
        {

        }

    }
}
