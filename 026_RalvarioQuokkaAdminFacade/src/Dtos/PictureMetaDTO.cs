/*
 * Carries a picture's metadata and shows its type three ways: as the MetaType enum, as an int
 * through MetaTypeIndex, and as display text through MetaTypeDesc.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Ralvario.Quokka.Admin.Facade.Dtos {
	public class PictureMetaDTO {
		public string MetaId { get; set; }
		public Data.Service.Domain.Entity.PictureMeta.PictureMetaType MetaType { get; set; }
		public string PicturePath { get; set; }
		[MaxLength(255)]
		public string PictureCloudAddr { get; set; }
		public bool Disabled { get; set; }
		public string SortCode { get; set; }
		public DateTime UpdateAt { get; set; }

		/// <summary>
		/// Reads and writes the same MetaType, so a numeric value such as a form field can bind to
		/// the enum; the cast stores an undefined int unchanged.
		/// </summary>
		public int MetaTypeIndex {
			get { return (int)MetaType; }
			set { this.MetaType = (Data.Service.Domain.Entity.PictureMeta.PictureMetaType)value; }
		}

		public string MetaTypeDesc {
			get {
				// Only these two types have text; any other type gives "".
				if(this.MetaType == Data.Service.Domain.Entity.PictureMeta.PictureMetaType.SecoundScreem)
					return "Second Screen Picture";
				if(this.MetaType == Data.Service.Domain.Entity.PictureMeta.PictureMetaType.SelfPadCover)
					return "SelfService Pad Cover Picture";
				return "";
			}
		}
		public string PictureUrl { get; set; }
	}
}
