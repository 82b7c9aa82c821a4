using Ralvario.Quokka.Common;

namespace Ralvario.Quokka.Facade.Dtos
{
    /// <summary>
    /// Online-portal details of an order that came in from an online channel: the portal's status
    /// and type with their texts, pickup time, address and courier. Empty strings are sent as null.
    /// </summary>
    public class OrderPortalInfoDTO
    {
        public int OnlineOrderStatus { get; set; }

        public string OnlineOrderStatusDesc { get; set; }

        public int OnlineOrderType { get; set; }

        public string OnlineOrderTypeDesc { get; set; }

        public string PickupTime { get; set; }

        public string Address { get; set; }

        public string DeliveryName { get; set; }

        public SourceKindEnum SourceKind { get; set; }
    }
}
