/*
 * Wraps a single DateTime so the opening time travels as an object.
 */
using System;

namespace Ralvario.Quokka.Facade.Dtos.Kds
{
    public class ADSProfileDTO
    {
        /// <summary>
        /// 打开印尼独立进程的时间
        /// </summary>
        public DateTime OpeningTime { get; set; }
    }
}
