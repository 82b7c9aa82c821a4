using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    /// <summary>
    /// 员工管理请求数据处理对象
    /// </summary>
    public class UserAccessReq
    {
        /// <summary>
        /// 名字连起来栏位--Lastname(Firstname) 作废
        /// </summary>
        [Required]
        public string StaffName { get; set; }

        /// <summary>
        /// 名 PDF打印后需要使用
        /// </summary>
        [Required]
        public string FirstName { get; set; }

        /// <summary>
        /// 姓 PDF打印后需要使用
        /// </summary>
        public string LastName { get; set; }

        /// <summary>
        /// 密码
        /// </summary>
        [Required]
        public string SecureCode { get; set; }

        /// <summary>
        /// 生日
        /// </summary>
        public DateTime Birthday { get; set; }

        /// <summary>
        /// 固定电话
        /// </summary>
        public string Telephone { get; set; }

        /// <summary>
        /// 移动电话
        /// </summary>
        public string Mobile { get; set; }

        /// <summary>
        /// 传真
        /// </summary>
        public string Fax { get; set; }

        /// <summary>
        /// 地址
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// 最大作废控制比例(0.00 - 100.00) 作用：控制服务员作废品项的最大限制金额
        /// </summary>
        public decimal MaxPercentageDiscount { get; set; }

        /// <summary>
        /// 最大作废控制金额(数值大于0)作用：主要国家币种为越南盾使用
        /// </summary>
        public decimal MaxCashDiscount { get; set; }

        /// <summary>
        /// 该账户状态是否为启用状态
        /// </summary>
        public bool AccountEnabled { get; set; } = true;

        /// <summary>
        /// 权限集合
        /// </summary>
        [Required]
        public IEnumerable<AccessRightReq> Rights { get; set; }
    }
}
