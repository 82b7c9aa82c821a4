/*
 * Describes a stored picture or video entry of a given PictureMetaType, mapped to the picturemeta
 * table, and builds the URL a client uses to fetch it. PictureUrl chooses between local API
 * routes, which carry the merchant and branch from RequestContext, and a cloud address, based on
 * which of PicturePath and PictureCloudAddr are filled.
 */
using System;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;

namespace Ralvario.Quokka.Data.Service.Domain.Entity
{
    [TableName("picturemeta")]
    public class PictureMeta : AbstractBaseEntity
    {
        [IdField]
        public string MetaId { get; set; }

        public PictureMetaType MetaType { get; set; }

        public string PicturePath { get; set; }

        public string PictureCloudAddr { get; set; }

        public bool Disabled { get; set; }

        public string SortCode { get; set; }

        public DateTime UpdateAt { get; set; }

        /// <summary>
        /// Formats UpdateAt as year, month, day, hour, minute and second with no separators, giving
        /// 14 digits on a 24-hour clock. The empty setter accepts an assigned value and discards
        /// it.
        /// </summary>
        public string UpdateTimeStamp { get { return UpdateAt.ToString("yyyyMMddHHmmss"); } set { } }

        /// <summary>
        /// The order of checks matters. A KioskVideo with a non-blank PicturePath gets the video
        /// route even when it also has a cloud address. Other types prefer the cloud address, then
        /// the image route, and return an empty string when both are blank. The setter does
        /// nothing.
        /// </summary>
        public string PictureUrl
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(PicturePath))
                {

                    switch (this.MetaType)
                    {
                        case PictureMetaType.KioskVideo:
                            return "~/api/image/meta-videos/" + this.MetaId+"?merchantId="+ RequestContext.MerchantId+ "&branchId=" + RequestContext.BranchId;
                    }
                }

                if (!string.IsNullOrWhiteSpace(PictureCloudAddr))
                {
                    return "https://res.cloudstore.example/" + PictureCloudAddr;
                }

                if (!string.IsNullOrWhiteSpace(this.PicturePath))
                {
                    return "~/api/image/meta-images/" + this.MetaId + "?merchantId=" + RequestContext.MerchantId + "&branchId=" + RequestContext.BranchId;
                }
                return "";
            }
            set { }
        }

        public enum PictureMetaType
        {
            SecoundScreem,

            SelfPadCover,

            RalvarioToAppCover,

            Logo,

            LogoForTicket,

            ADS,
            LogoForLabel,
            KioskVideo,
        }



    }
}
