/*
 * Declares initial-tracking operations: check and save a table list for a version, list versions,
 * and mark one table and business id as initialized.
 */
using System.Collections.Generic;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Data.Service.Application;

public   interface  IInitialTrackingVersionService
{
    void CheckAndSaveInitTable(IEnumerable<string> tableList,string version);
    IEnumerable<InitialTrackingVersion> ListWatiInitVersion();

    void UpdateAllInitSuccess( string table, long buzId);
}
