/*
 * Returns the integer ID of a newly added declaration.
 */
namespace Ralvario.Quokka.Facade.Response
{
    public class DeclarationAddedResp
    {
        public int DeclarationID { get; set; }
    }
}
