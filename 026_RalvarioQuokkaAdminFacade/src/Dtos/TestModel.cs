namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    /// <summary>
    /// 测试用，与该项目无关
    /// </summary>
    public class TestModel
    {
        /// <summary>
        /// Name
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Code
        /// </summary>
        public string UserCode { get; set; }
    }
}
