/*
 * Shapes preset notes grouped under a note group. PresetNoteGroupDTO holds the group code, up to
 * four name variants and its items. PresetNoteGroupSimpleDTO holds only the code and culture name.
 * PresetNoteDTO holds one note's four text variants. Validation requires the first name or text
 * and caps each length.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Ralvario.Quokka.Admin.Facade.Dtos
{  
	public class PresetNoteGroupDTO
	{	
		[Required]
		[MaxLength(20)]
		public string NoteGroupCode { get; set; }
                       
		[Required]
		[MaxLength(50)]
		public string NoteGroupName1 { get; set; }

		[MaxLength(50)]
		public string NoteGroupName2 { get; set; }

		[MaxLength(50)]
		public string NoteGroupName3 { get; set; }

		[MaxLength(50)]
		public string NoteGroupName4 { get; set; }

		public string CultureNoteGroupName { get; set; }

		public IList<PresetNoteDTO> Items { get; set; }
	}

	public class PresetNoteGroupSimpleDTO
	{	

		public string NoteGroupCode { get; set; }

		public string CultureNoteGroupName { get; set; }

	}

	public class PresetNoteDTO
	{
		[Required]
		[MaxLength(50)]
		public string Notes1 { get; set; }

		[MaxLength(50)]
		public string Notes2 { get; set; }

		[MaxLength(50)]
		public string Notes3 { get; set; }

		[MaxLength(50)]
		public string Notes4 { get; set; }

		/// <summary>
		/// Defaults to true, so a note built without this field counts as active.
		/// </summary>
		public bool Active { get; set; } = true;

		public string CultureNotes { get; set; }
	}
}
