/*
 * Generic request wrapper that pairs a POS machine ID with a list of items of any type T.
 */
using System.Collections.Generic;


namespace Ralvario.Quokka.Facade.Request
{
    public class CommonRequestListDTO<T>
    {
        /// <summary>
        /// POS机唯一识别码
        /// </summary>
        public string MachineID { get; set; }
        public List<T> Data { get; set; }

    }
}
