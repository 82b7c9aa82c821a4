namespace Ralvario.Quokka.Facade.Dtos
{
    /// <summary>
    /// Pairs a main item code with one related instruction item code, one instance per pair.
    /// </summary>
    public class InstructionRelationDTO
    {
        /// <summary>
        /// 指示主菜品的代码
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 指示菜品的代码
        /// </summary>
		public string RelateCode { get; set; }
    }
}
