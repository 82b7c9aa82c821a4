/*
 * Initial tracking status: zero is Init and one is Success.
 */
namespace Ralvario.Quokka.Data.Service.Domain.Enums;

public enum InitialTrackingStatusEnum
{
    Init = 0,
    Success = 1
}
