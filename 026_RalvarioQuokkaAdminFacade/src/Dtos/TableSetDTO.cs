using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Enums;

namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    /// <summary>
    /// 餐桌布局--单一餐桌信息 服务端专用
    /// </summary>
    public class TableSetDTO
    {
        /// <summary>
        /// 餐桌信息的构造方法
        /// </summary>
        public TableSetDTO()
        {
            // Default button size is 140 by 100. Any layout that does not set a size gets these
            // values.
            this.ButtonWidth = 140;
            this.ButtonHeight = 100;
            // New tables default to a physical table, so PropertyFlagDesc reads "Table" until this
            // is changed.
            this.PropertyFlag = true;
        }

        /// <summary>
        /// 餐桌号
        /// </summary>
        public string TableNo { get; set; }

        /// <summary>
        /// 显示字符
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 座位数
        /// </summary>
        public int Seats { get; set; }

        //common part
        /// <summary>
        /// 显示形状的枚举
        /// </summary>
        public ButtonShapeEnum ButtonShape { get; set; }

        /// <summary>
        /// 显示形状的索引，用于客户端显示及操作
        /// </summary>
        public int ButtonShapeIndex
        {
            get
            {
                // Exposes the enum's underlying number so clients can work with an index.
                return (int)ButtonShape;
            }
            set
            {
                // Any int is accepted without a range check. A value with no named ButtonShapeEnum
                // member is stored as is.
                this.ButtonShape = (ButtonShapeEnum)value;
            }
        }

        /// <summary>
        /// 餐桌状态
        /// </summary>
        public TableStatusEnum Status { get; set; }

        /// <summary>
        /// 服务状态
        /// </summary>
        public TableServiceStatusEnum ServiceStatus { get; set; }

        /// <summary>
        /// 显示宽度
        /// </summary>
        public int ButtonWidth { get; set; }

        /// <summary>
        /// 显示高度
        /// </summary>
        public int ButtonHeight { get; set; }

        /// <summary>
        /// 当前桌位关于X轴的坐标信息
        /// </summary>
        public int ButtonX { get; set; }

        /// <summary>
        /// 当前桌位关于Y轴的坐标信息
        /// </summary>
        public int ButtonY { get; set; }

        /// <summary>
        /// 是否为有实物桌子 界面客户端专用
        /// </summary>
        public bool PropertyFlag { get; set; }

        /// <summary>
        /// 页面页码 界面客户端专用
        /// </summary>
        public int PageFlag { get; set; }

        /// <summary>
        /// 显示形状的描述 界面客户端专用
        /// </summary>
        public string PageFlagDesc { get; set; }

        /// <summary>
        /// 是否为有实物桌子的描述 界面客户端专用
        /// </summary>
        public string PropertyFlagDesc
        {
            get
            {
                // The text is derived only from PropertyFlag and is never stored separately.
                if (this.PropertyFlag)
                {
                    return "Table";
                }
                else
                {
                    return "No Table";
                }
            }
            // The incoming text is discarded, so a posted description can never change
            // PropertyFlag. Only PropertyFlag itself decides the text.
            set
            {
                // need do nothing,用于接受界面反馈数据使用
            }
        }

    }
}
