/*
 * Carries an order-notify flag together with a LastTime timestamp.
 */
namespace Ralvario.Quokka.Facade.Response
{
    public class OCOrder
    {
        public bool OrderNotify { get; set; }

        public DateTime LastTime { get; set; }
    }
}
