/*
 * Returns a message count together with a single MessiDTO item.
 */
namespace Ralvario.Quokka.DataModel.Data;

public class MessiNumberDTO
{
    public int MessiCount { get; set; }
    public MessiDTO LasteastItem { get; set; }
}
