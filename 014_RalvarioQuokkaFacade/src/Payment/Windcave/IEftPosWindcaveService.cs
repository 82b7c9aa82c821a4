namespace Ralvario.Quokka.Facade.Payment.Windcave;

/// <summary>
/// Windcave terminal service: the shared terminal operations, reached through Windcave's remote
/// XML service rather than a local connection.
/// </summary>
public interface IEftPosWindcaveService : IEftPosService
{
}
