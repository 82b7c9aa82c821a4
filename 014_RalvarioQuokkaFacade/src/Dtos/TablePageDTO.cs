/*
 * Represents one page of the table layout together with its tables. Description is left out of
 * JSON, while Description1 and Description2 both return its value, so serialized output shows the
 * same text under two names.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Ralvario.Quokka.Facade.Dtos
{
    public class TablePageDTO
    {
        public int PageNo { get; set; }
        [JsonIgnore]
        [System.Obsolete("暂保留多语言兼容前端")]
        public string Description { get; set; }
        [System.Obsolete("暂保留多语言兼容前端")]
        public string Description1 => Description;
        [System.Obsolete("暂保留多语言兼容前端")]
        public string Description2 => Description;
        public string CultureDescription { get; set; }

        public IList<TableSetDTO> TableSets { get; set; }

        /// <summary>
        /// Creates TableSets on first use, so a page built without a list can still take tables. An
        /// existing list, including one the caller supplied, is added to.
        /// </summary>
        public void AddTableSet(TableSetDTO tableSetDTO)
        {
            if (TableSets == null)
            {
                TableSets = new List<TableSetDTO>();
            }

            TableSets.Add(tableSetDTO);
        }
    }
}
