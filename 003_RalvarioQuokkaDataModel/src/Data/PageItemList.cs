/*
 * One page of results of any type T, with its page size, page number and a record count.
 */
namespace Ralvario.Quokka.DataModel.Data
{
    public class PageItemList<T>
    {
        public int PageSize { get; set; }
        public int PageNo { get; set; }
        public int RecordCount { get; set; }
        public IList<T> RecordList { get; set; }
    }
}
