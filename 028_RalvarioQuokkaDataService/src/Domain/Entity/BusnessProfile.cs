/*
 * Declares an empty class with only a parameterless constructor and no state.
 */
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Data.Service.Domain.Entity
{
    public class BusnessProfile
    {
        public BusnessProfile()
        {

        }
    }
}
