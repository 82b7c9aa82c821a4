using System.ComponentModel.DataAnnotations;

namespace Ralvario.Quokka.Facade.Dtos.AccountOrder
{
    /// <summary>
    /// Payment of an account pay order. PaidAmount is what was tendered and OrderPaidAmount the
    /// part of it that settles the guest's unpaid sales; RoundingAmount is taken off both.
    /// </summary>
    public class PayAccountOrderReq
    {
        [Required]
        public string AccountPayOrderNo { get; set; }

        public string PayBy { get; set; }

        public decimal PaidAmount { get; set; }

        public decimal OrderPaidAmount { get; set; }

        public decimal ChangeAmount { get; set; }

        public decimal RoundingAmount { get; set; }

        public decimal Surcharge { get; set; }

        public decimal SpecialCharge { get; set; }

        public string Notes { get; set; }

        public string OpName { get; set; }

        public string MachineID { get; set; }
    }
}
