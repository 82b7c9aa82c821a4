/*
 * Builds a branch-facing view of a Profile: company details, trading hours, tax, surcharge and
 * order-type settings, filled by the static Map method. Map reads the matching Profile property
 * for every field except Iso3 and returns a new object. Each property keeps the same name and type
 * as its Profile source.
 */
using System;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Infrastructure.Common.DDD;


namespace Ralvario.Quokka.Data.Service.Domain.Entity
{
    /// <summary>
    /// 3.2 参数 - 分店资料
    /// </summary>
    public class ProfileBranch
    {
        /// <summary>
        /// The property list mirrors Map's initializer. A property added here without a matching
        /// line in Map stays at its default in every mapped result.
        /// </summary>
        public string CompanyName { get; set; }
        public string Telephone { get; set; }
        public string Fax { get; set; }
        public string ABN { get; set; }
        public string Address { get; set; }
        public string Initial { get; set; }
        public DateTime BeginTime { get; set; }
        public DateTime EndTime { get; set; }
        public bool PriceIncludesGST { get; set; }
        public decimal DefaultGSTRate { get; set; }
        public bool AutoSurcharge { get; set; }
        public decimal ServiceChargeRate { get; set; }
        public DateTime SurchargeStartTime { get; set; }
        public DateTime SurchargeEndTime { get; set; }
        public string SurchargeName { get; set; }
        public bool OtherCharge { get; set; }
        public string OtherChargeName { get; set; }
        public decimal OtherChargeRate { get; set; }
        public int CalculateOtherChargeKind { get; set; }
        public int RoundingFlag { get; set; }
        public bool SupportMultiLanguage { get; set; }
        public bool EnableDineIn { get; set; }
        public bool EnableTakeAway { get; set; }
        public bool EnableQuickService { get; set; }
        public bool DineInPriorityCheckout { get; set; }
        public bool EnableDelivery { get; set; }
        public bool EnablePickUp { get; set; }
        public bool OrderTypeFirstChoice { get; set; }
        public int TableTimeLimit { get; set; }
        public bool OrderItemNoteEnabled { get; set; }
        public bool OrderNoteEnabled { get; set; }
        public bool GiftCardEnabled { get; set; }
        /// <summary>
        /// Iso3 has no property of that name on Profile, so only a caller can set it after Map
        /// returns.
        /// </summary>
        public string Iso3 { get; set; }

        /// <summary>
        /// A null entity throws NullReferenceException on the first property read. Iso3 is not
        /// assigned, so it stays null.
        /// </summary>
        public static ProfileBranch Map(Profile entity)
        {
            // The initializer copies 32 values in one expression, taking a snapshot, so later
            // changes to the Profile do not reach the returned object. An untouched new Profile()
            // yields DefaultGSTRate 10, PriceIncludesGST true, EnableDineIn true, EnableDelivery
            // false and null strings, because those are Profile's own starting values.
            var model = new ProfileBranch()
            {
                CompanyName = entity.CompanyName,
                Telephone = entity.Telephone,
                Fax = entity.Fax,
                ABN = entity.ABN,
                Address = entity.Address,
                Initial = entity.Initial,
                BeginTime = entity.BeginTime,
                EndTime = entity.EndTime,
                PriceIncludesGST = entity.PriceIncludesGST,
                DefaultGSTRate = entity.DefaultGSTRate,
                AutoSurcharge = entity.AutoSurcharge,
                ServiceChargeRate = entity.ServiceChargeRate,
                SurchargeStartTime = entity.SurchargeStartTime,
                SurchargeEndTime = entity.SurchargeEndTime,
                SurchargeName = entity.SurchargeName,
                OtherCharge = entity.OtherCharge,
                OtherChargeName = entity.OtherChargeName,
                OtherChargeRate = entity.OtherChargeRate,
                CalculateOtherChargeKind = entity.CalculateOtherChargeKind,
                RoundingFlag = entity.RoundingFlag,
                SupportMultiLanguage = entity.SupportMultiLanguage,
                EnableDineIn = entity.EnableDineIn,
                EnableTakeAway = entity.EnableTakeAway,
                EnableQuickService = entity.EnableQuickService,
                DineInPriorityCheckout = entity.DineInPriorityCheckout,
                EnableDelivery = entity.EnableDelivery,
                EnablePickUp = entity.EnablePickUp,
                OrderTypeFirstChoice = entity.OrderTypeFirstChoice,
                TableTimeLimit = entity.TableTimeLimit,
                OrderItemNoteEnabled = entity.OrderItemNoteEnabled,
                OrderNoteEnabled = entity.OrderNoteEnabled,
                GiftCardEnabled = entity.GiftCardEnabled,
            };
            return model;
        }
    }
}
