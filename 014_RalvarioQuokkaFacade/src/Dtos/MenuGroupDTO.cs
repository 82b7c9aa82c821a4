/*
 * Describes a menu group: its code, its time-active flag, its description for the current culture
 * and its time slots. The stored Description is excluded from Newtonsoft JSON. It reaches the
 * output only through the two read-only obsolete properties, which both return the same text.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Facade.Dtos
{
    /// <summary>
    /// 菜单组
    /// </summary>
    public class MenuGroupDTO
    {
        public string Code { get; set; }

        /// <summary>
        /// 菜单组描述
        /// </summary>
        [JsonIgnore]
        public string Description { get; set; }

        /// <summary>
        /// 菜单组描述1
        /// </summary>
        [Obsolete("暂保留多语言兼容前端")]
        public string Description1
        {
            // Both Description1 and Description2 echo Description, so they always serialize the
            // same value. They have no setter, so JSON input cannot fill Description through them.
            get { return Description; }
        }
        
        /// <summary>
        /// 菜单组描述2
        /// </summary>
        [Obsolete("暂保留多语言兼容前端")]
        public string Description2
        {
            get { return Description; }
        }

        public bool TimeActive { get; set; }

        /// <summary>
        /// 当前Culture的菜单组描述
        /// </summary>
        public string CultureDescription { get; set; }

        public List<MenuGroupTimeSampleDTO> MenuGroupTimeList { get; set; }
    }
}
