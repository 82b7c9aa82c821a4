/*
 * Refers to a menu category by code; CourseDTO holds a list of these.
 */
namespace Ralvario.Quokka.DataModel.Data
{
    public class MenuCategoryReferDTO
    {
        public string CategoryCode { get; set; }
        
        /// <summary>
        /// These obsolete name fields raise compiler warnings wherever they are used.
        /// </summary>
        [Obsolete("暂保留兼容客户端")]
        public string CategoryName1 { get; set;}
        [Obsolete("暂保留兼容客户端")]
        public string CategoryName2 { get; set;}
        public string CultureCategory { get; set;}
    }
}
