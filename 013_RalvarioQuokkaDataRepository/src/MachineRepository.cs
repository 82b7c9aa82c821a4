/*
 * Stores machine settings such as printers, drawer number and IP address. Callers can list the
 * machines using one drawer, move a set of machines to another drawer, or change one machine's IP
 * address. The updates go through the base class's partial update helpers.
 */
using Dapper;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;

namespace Ralvario.Quokka.Data.Repository
{
    public class MachineRepository : BaseRepository<Machine>, IMachineRepository
    {
        public override string[] ListColumns()
        {
            return new string[]
            {
                "MachineID",
                "DefaultPrinter",
                "DefaultCheckListPrinter",
                "FixedJobListPrinter",
                "DefaultDrawerNo",
                "Description",
                "ClientUniqueID",
                "IpAddress",
                "Disabled",
                "CreateAt",
                "BindAt",
                "DefaultKitchenScreen",
                "MachineType"
            };
        }

        public IEnumerable<Machine> ListByDrawerNo(string drawerNo)
        {
            using (IDbConnection conn = base.GetDbConnection())
            {
                // Rows with the given DefaultDrawerNo come back ordered by the base class's
                // GetOrderId column.
                var ret =  conn.Query<Machine>(string.Format("select {0} from {1} WHERE DefaultDrawerNo=@DefaultDrawerNo {2} ORDER BY {3}", GetColumns(),GetTableName(),GetMerSqlCon(),GetOrderId()), new
                {
                    DefaultDrawerNo = drawerNo
                });
                return ret;
            }
        }

        public void UpdateDrawerNo(IEnumerable<Machine> machineList, string newDrawerNo)
        {
           
            // Every listed machine is matched by MachineID and given the same DefaultDrawerNo in
            // one partial update. No other column changes.
            base.UpdatePartialByIds(machineList.Select(x=>x.MachineID), new string[] { "DefaultDrawerNo" }, new { DefaultDrawerNo= newDrawerNo });
        }

        public void UpdateIpAddress(string machineID, string ipAddress)
        {
            // Only the IpAddress column of the machine with this MachineID is written.
            base.UpdatePartialById(machineID, new string[] { "IpAddress" }, new { IpAddress = ipAddress });

        }
    }

}
