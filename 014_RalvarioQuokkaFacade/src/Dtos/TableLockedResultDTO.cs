/*
 * Returns one flag telling whether the queried table is locked.
 */
namespace Ralvario.Quokka.Facade.Dtos
{
    public class TableLockedResultDTO
    {
        /// <summary>
        /// 桌位被锁定状态，true为被锁定
        /// </summary>
        public bool Locked { get; set; }
    }
}
