using System.Collections.Generic;

namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    /// <summary>
    /// 餐桌布局--单一餐桌页面信息 服务端专用
    /// </summary>
    public class TablePageLayoutDTO
    {
        /// <summary>
        /// 餐桌页面的构造方法
        /// </summary>
        public TablePageLayoutDTO()
        {
            // TableSets starts empty rather than null, so callers can enumerate a fresh page
            // directly.
            TableSets = new List<TableLayoutDTO>();
        }

        /// <summary>
        /// 当前页面的页码
        /// </summary>
        public int PageNo { get; set; }

        /// <summary>
        /// 当前页面的页名称
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 在当前页上显示的餐桌信息
        /// </summary>
        public IList<TableLayoutDTO> TableSets { get; set; }

        /// <summary>
        /// 将餐桌信息添加到集合中
        /// </summary>
        /// <param name="tableLayOutDTO">餐桌信息</param>
        public void AddTableSet(TableLayoutDTO tableLayOutDTO)
        {
            // TableSets has a public setter and may have been set to null, so the list is
            // recreated before adding. A null argument is still added as an entry.
            if (this.TableSets == null)
            {
                this.TableSets = new List<TableLayoutDTO>();
            }

            this.TableSets.Add(tableLayOutDTO);
        }
    }
}
