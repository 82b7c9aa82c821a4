using System;
using Newtonsoft.Json;

namespace Ralvario.Quokka.Facade.Dtos
{
    /// <summary>
    /// Disabled is true when the picture is switched off, so the default false leaves it in use.
    /// SortCode is a string, so ordering by it is textual and "10" sorts before "9".
    /// </summary>
    public class LocalPictureMetaDTO
    {
        /// <summary>
        /// 门店ID
        /// </summary>
		public string MetaId { get; set; }

        /// <summary>
        /// 图片所属分类类型
        /// </summary>
		public PictureMetaType MetaType { get; set; }

        /// <summary>
        /// 图片路径
        /// </summary>
		public string PicturePath { get; set; }

        /// <summary>
        /// 云端图片路径
        /// </summary>
		public string PictureCloudAddr { get; set; }

        /// <summary>
        /// 启用或禁用
        /// </summary>
		public bool Disabled { get; set; }

        /// <summary>
        /// 排序代码
        /// </summary>
		public string SortCode { get; set; }

        /// <summary>
        /// 最后修改时间
        /// </summary>
		[JsonConverter(typeof(CustomIsoDateTimeConverter))]
        public DateTime UpdateAt { get; set; }


        /// <summary>
        /// Default Newtonsoft settings serialize this enum as its number. Renumbering a member
        /// therefore changes the meaning of data already stored or sent, and the member names must
        /// stay as spelled wherever they are parsed by name.
        /// </summary>
        public enum PictureMetaType
		{
			/// <summary>
			/// 次座背景图片
			/// </summary>
			SecoundScreem = 0,
			/// <summary>
			/// 封面图片
			/// </summary>
			SelfPadCover = 1,
			/// <summary>
			/// 首页背景图片
			/// </summary>
			RalvarioToAppCover = 2,
			/// <summary>
			/// Logo
			/// </summary>
			Logo = 3,
			/// <summary>
			/// LogoForTicket
			/// </summary>
			LogoForTicket = 4,
			/// <summary>
			/// 广告图片
			/// </summary>
			ADS = 5,
			/// <summary>
			/// LogoForLabel
			/// </summary>
			LogoForLabel = 6
		}
    }
}
