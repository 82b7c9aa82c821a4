/*
 * Command types: zero is None and one is InitData, passed as the filter to GetInitCommands.
 */
namespace Ralvario.Quokka.Data.Service.Domain.Enums;

public enum CommandTypeEnum
{
    None = 0,
    InitData = 1
}
