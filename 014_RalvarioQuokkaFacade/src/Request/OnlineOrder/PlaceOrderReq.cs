/*
 * Request types for online order actions and order contents. PickUpOrderReq and PreparedOrderReq
 * each require an online order ID and an operator. PlaceOrderCustomerReq holds member and contact
 * details. PlaceOrderItemReq describes one line with quantity, price, condition, price choice,
 * special note, tax rate and IDNo.
 */
using System.ComponentModel.DataAnnotations;


namespace Ralvario.Quokka.Facade.Request.OnlineOrder
{
    public class PickUpOrderReq
    {
        [Required]
        public string OnlineOrderId { set; get; }
        [Required]
        public string OperatedBy { set; get; }
    }
    public class PreparedOrderReq
    {
        [Required]
        public string OnlineOrderId { set; get; }
        [Required]
        public string OperatedBy { set; get; }
    }
    public class PlaceOrderCustomerReq
    {
        public string MemberID { set; get; }


        public string CustomerName { set; get; }


        public string CustomerAddress { set; get; }


        public string CustomerTelephone { get; set; }

    }
    public class PlaceOrderItemReq
    {
        /// <summary>
        /// 商品code
        /// </summary>
        public string ItemCode { set; get; }

        //数量
        public decimal Qty { set; get; }
        
        //价格
        public decimal Price { set; get; }

        /// <summary>
        /// 加减菜
        /// </summary>
        public int Condition { set; get; }
        /// <summary>
        /// 价格选择
        /// </summary>
        public int PriceSelect { set; get; }
        /// <summary>
        /// 特殊备注
        /// </summary>
        public string SpecialOrder { set; get; }
        /// <summary>
        /// 比率
        /// </summary>
        public decimal TaxRate { set; get; }
        /// <summary>
        /// 自增主键
        /// </summary>
        public int IDNo { set; get; }
        
    }
    /// <summary>
    /// Unlike the other action requests here, neither field is marked Required, so validation
    /// accepts null values.
    /// </summary>
    public class PlaceOrderReq
    {
        public string OnlineOrderId { set; get; }

        

        public string OperatedBy { set; get; }
    }
}
