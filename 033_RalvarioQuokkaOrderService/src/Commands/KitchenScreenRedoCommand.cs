namespace Ralvario.Quokka.Order.Service.Commands
{
    /// <summary>
    /// 记录Redo的命令
    /// </summary>
    public class KitchenScreenRedoCommand
    {
        /// <summary>
        /// 主键ID
        /// </summary>
        public int IDNo { get; set; }

        /// <summary>
        /// Redo的数量
        /// </summary>
        public decimal RedoQty { get; set; }
    }
}
