using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Common.DomainPattern;

namespace Ralvario.Quokka.Data.Service.Domain.Entity;

/// <summary>
/// Table occupancy state, stored as a number.
/// </summary>
public enum TableStatusEnum {
    UnAvailable = 0,
    Ready = 1,
    PayAsYouGo = 2,
    Occupied = 3,
}

/// <summary>
/// Service stage of a table. The course names reuse the enum identifiers as written.
/// </summary>
public enum TableServiceStatusEnum
{
    Occupied = 0,
    Entree = 1,
    MainCourse = 2,
    Desert = 3,
    Others = 4
}
