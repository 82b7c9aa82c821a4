/*
 * A flat form of one preset note that carries its group code, business id and order index; the
 * constructor sets Active so new notes start active.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Ralvario.Quokka.Admin.Facade.Dtos
{  	
	public class PresetNotesDTO
	{
		public PresetNotesDTO() {
			Active = true;
		}
		public long BuzId { get; set; }
		                
		[Required]
		[MaxLength(20)]
		public string NoteGroupCode { get; set; }

		[Required]
		[MaxLength(50)]
		public string Notes1 { get; set; }

		[MaxLength(50)]
		public string Notes2 { get; set; }

		[MaxLength(50)]
		public string Notes3 { get; set; }

		[MaxLength(50)]
		public string Notes4 { get; set; }

		public bool Active { get; set; }

		public int OrderIndex { get; set; }

		public string CultureNotes { get; set; }
	}
}
