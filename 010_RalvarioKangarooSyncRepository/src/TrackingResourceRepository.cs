/*
 * Column list for the base repository's tracking resource reads and writes, plus two plain reads
 * of the machineid and printerdeviceitem tables, each on its own connection.
 */
using Dapper;
using System;
using System.Collections.Generic;
using System.Data;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Kangaroo.Sync.Service.Domain.Entity;
using Ralvario.Kangaroo.Sync.Service.Domain.Repository;

namespace Ralvario.Kangaroo.Sync.Repository
{
    /// <summary>
    /// Reads and writes rows of the trackingresource table created by UpgradeRepository, and lists
    /// the machines and printers that become monitored resources.
    /// </summary>
    public class TrackingResourceRepository : BaseRepository<TrackingResource>, ITrackingResourceRepository
    {
        public override string[] ListColumns()
        {
            return new string[] { "BuzId", "ResourceName", "ResourceType", "ResourceLabel", "AutoCreate", "IpAddress", "IsDeleted", "LastTrackingResult", "LastTrackingAt", "CreateAt" };
        }

        /// <summary>
        /// 返回POS
        /// </summary>
        public IEnumerable<MachineVO> ListMachines()
        {
            using (IDbConnection conn = GetDbConnection())
            {
                // WHERE 1=1 makes a complete condition, so whatever GetMerSqlCon returns can be
                // appended after it, whether or not it adds a filter.
                return conn.Query<MachineVO>(String.Format("select MachineID,ClientUniqueID,IpAddress,Disabled,MachineType from machineid WHERE 1=1 {0}", GetMerSqlCon()));
            }
        }

        /// <summary>
        /// 返回打印机清单
        /// </summary>
        public IEnumerable<PrinterDeviceItemVO> ListPrinterDeviceItems()
        {
            using (IDbConnection conn = GetDbConnection())
            {
                // Same filter as ListMachines; rows come ordered by PrinterNo.
                return conn.Query<PrinterDeviceItemVO>(String.Format("select PrinterNo,Thermal,ModelType,PortType,PortSetting from printerdeviceitem WHERE 1=1 {0} ORDER BY PrinterNo", GetMerSqlCon()));
            }
        }
    }
}
