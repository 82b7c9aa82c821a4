using System.Collections;

namespace Ralvario.Quokka.Hardware.Commands
{
    /// <summary>
    /// 位图数组类
    /// </summary>
    public class RalvarioBitmapData
    {
        /// <summary>
        /// 获取或设置一个值，该值表示位图数组
        /// </summary>
        public BitArray Dots { get; set; }

        /// <summary>
        /// 高度
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// 宽度
        /// </summary>
        public int Width { get; set; }
    }
}
