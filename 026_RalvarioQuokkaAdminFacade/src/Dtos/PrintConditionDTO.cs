/*
 * Holds the bill, invoice and booking form condition texts, each capped at 255 characters; BuzId
 * defaults to 1.
 */
using System.ComponentModel.DataAnnotations;

namespace Ralvario.Quokka.Admin.Facade.Dtos {
	public class PrintConditionDTO {

		[Required]
		public long BuzId { get; set; } = 1;
		
		[MaxLength(255)]
		public string BillCondition { get; set; }

		[MaxLength(255)]
		public string InvoiceCondition { get; set; }

		[MaxLength(255)]
		public string BookingFormCondition { get; set; }
	}
}
