using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Data.Service.Domain.Dtos;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Data.Service.Application;

/// <summary>
/// Machines (terminals) and their binding to client devices.
/// </summary>
public interface IMachineService : IBaseService<Machine>
{
    /// <summary>
    /// Moves every machine on one drawer to another drawer.
    /// </summary>
    void UpdateDrawerNo(string drawerNo, string newDrawerNo);

    /// <summary>
    /// Binds a terminal to one client device and checks that it may be used.
    /// </summary>
    BooleanResult BindAndValidateClientUniqueID(string machineID, string clientUniqueID, string ipAddress, MachineTypeEnum machineType);

    /// <summary>
    /// The active machine of this type bound to the device; throws when there is none.
    /// </summary>
    Machine GetMachineByClientUinqueID(string clientUniqueID, MachineTypeEnum machineType);

    /// <summary>
    /// Returns true when the default machines had to be seeded.
    /// </summary>
    bool CheckInitialData();

    /// <summary>
    /// Asks the licence server for failed licence payments of this branch.
    /// </summary>
    RespMessage<CheckPayFailProductResponse> GetCheckPayFailLicense();
}
