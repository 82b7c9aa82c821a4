/*
 * Holds one image URL; the property name is lowercase, unlike its neighbours.
 */
namespace Ralvario.Quokka.DataModel.Data
{
    public class MemberImageDTO
    {
        public string imageUrl { get; set; }
    }
}
