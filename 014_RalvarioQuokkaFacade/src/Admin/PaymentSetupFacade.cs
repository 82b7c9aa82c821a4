/*
 * Declares an admin facade with four parameterless entry points, Add, Update, Delete and List,
 * whose bodies are empty, so each call returns without any effect.
 */
using Ninject;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Common;
using Ralvario.Infrastructure.Common.Entities;

using Ralvario.Infrastructure.Common.Utilities;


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
