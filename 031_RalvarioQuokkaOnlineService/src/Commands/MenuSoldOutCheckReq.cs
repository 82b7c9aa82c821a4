using System.Collections.Generic;

namespace Ralvario.Quokka.Online.Service.Commands {

    /// <summary>
    /// 菜品售罄查询
    /// </summary>
    public class MenuSoldOutCheckReq {

        /// <summary>
        /// 菜品集合
        /// </summary>
        public List<string> itemCodes { get; set; }
    }
}
