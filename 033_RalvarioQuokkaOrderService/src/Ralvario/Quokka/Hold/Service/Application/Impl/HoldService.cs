using System.Linq;
using Ninject;
using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Repository;

namespace Ralvario.Quokka.Hold.Service.Application.Impl
{
    /// <summary>
    /// Held orders: a head in IHoldHeadRepository with its items in IHoldItemRepository.
    /// </summary>
    public class HoldService : IHoldService
    {
        [Inject]
        public IHoldHeadRepository HoldHeadRepository { get; set; }

        [Inject]
        public IHoldItemRepository HoldItemRepository { get; set; }

        /// <summary>
        /// Returns the hold with its items, or null when no hold has that number.
        /// </summary>
        public HoldHead GetHoldByHoldNo(string holdNo)
        {
            var holdHead = HoldHeadRepository.GetById(holdNo);
            if (holdHead != null)
            {
                holdHead.HoldItems = HoldItemRepository.ListByParentId(holdNo).ToList();
            }
            return holdHead;
        }

        public bool UpdateCheckListPrinted(string holdNo)
        {
            return HoldItemRepository.UpdateCheckListPrinted(holdNo);
        }

        public bool UpdateItemPrinted(string holdNo)
        {
            return HoldItemRepository.UpdateItemPrinted(holdNo);
        }
    }
}
