/*
 * Describes one table as laid out and tracked: its screen button (position, size, shape, font),
 * seats and minimum charge, plus live state such as status, service status, lock holders and
 * current order number. Most value types here are non-nullable, unlike the profile settings, so a
 * missing JSON key deserializes to 0, false or the enum's zero value rather than null. The two
 * timestamps are nullable and go through a custom date converter.
 */
using Newtonsoft.Json;
using System;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Enums;

namespace Ralvario.Quokka.Facade.Dtos
{
    public class LocalTableSetDTO : AbstractBaseEntity
    {
        public string TableNo { get; set; }

        public int Seats { get; set; }

        public string FontName { get; set; }

        public int FontSize { get; set; }

        public bool FontBold { get; set; }

        public bool FontItalic { get; set; }

        public bool FontUnderline { get; set; }

        public bool FontStrikeout { get; set; }

        public ButtonShapeEnum ButtonShape { get; set; }

        public int ButtonWidth { get; set; }

        public int ButtonHeight { get; set; }

        /// <summary>
        /// The button's size and position are plain integers. No bounds are checked, so negative or
        /// zero sizes pass through.
        /// </summary>
        public int ButtonX { get; set; }

        public int ButtonY { get; set; }

        public bool PropertyFlag { get; set; }

        public string Description { get; set; }

        public int PageFlag { get; set; }

        public int PDAPosition { get; set; }

        /// <summary>
        /// Non-nullable, so an absent value reads as 0 rather than "unset".
        /// </summary>
        public decimal MinimumChargePerTable { get; set; }

        public Ralvario.Quokka.Data.Service.Domain.Entity.TableStatusEnum Status { get; set; }

        public Ralvario.Quokka.Data.Service.Domain.Entity.TableServiceStatusEnum ServiceStatus { get; set; }

        public string IPAddress { get; set; }

        public bool SelfOrderStatus { get; set; }

        public bool TerminalConnected { get; set; }

        /// <summary>
        /// Two separate lock-holder names sit here. Nothing in this class keeps them consistent
        /// with each other or with LockUpdateTime.
        /// </summary>
        public string TableLockerName { get; set; }

        public bool OnlineOrderTable { get; set; }

        public string OrderNo { get; set; }

        public string RalvarioTOTableLockName { get; set; }

        /// <summary>
        /// Nullable, so a table that was never locked shows null rather than DateTime.MinValue. The
        /// converter decides the JSON text form.
        /// </summary>
        [JsonConverter(typeof(CustomIsoDateTimeConverter))]
        public DateTime? LockUpdateTime { get; set; }

        public string TeamNo { get; set; }
        /// <summary>
        /// Uses the same converter as LockUpdateTime. Null when no team time was sent.
        /// </summary>
        [JsonConverter(typeof(CustomIsoDateTimeConverter))]
        public DateTime? TeamLocalTime { get;  set; }
    }
}
