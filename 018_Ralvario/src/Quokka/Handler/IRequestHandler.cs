namespace Ralvario.Quokka.Handler
{
    /// <summary>
    /// Marks the classes that the API controllers call to serve a request.
    /// </summary>
    public interface IRequestHandler
    {
    }
}
