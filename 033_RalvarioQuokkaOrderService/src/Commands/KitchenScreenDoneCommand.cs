namespace Ralvario.Quokka.Order.Service.Commands
{
    /// <summary>
    /// Done的命令
    /// </summary>
    public class KitchenScreenDoneCommand
    {
        /// <summary>
        /// 垫底条码(注意：发送过去的和收回来的必须是一样的，不然会因为找不到记录而找不到商品)
        /// </summary>
        public int IDNo { get; set; }

        /// <summary>
        /// Done的数量
        /// </summary>
        public decimal DoneQty { get; set; }
    }
}
