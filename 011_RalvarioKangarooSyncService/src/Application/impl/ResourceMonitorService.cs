/*
 * Gathers one round of health samples for a server and its network devices, then saves them.
 * Monitor first merges stored tracking resources with the enabled machines and network printers
 * from settings. It then pings each undeleted resource that has a valid IP, and records database
 * file sizes, which also yields the drive roots for the disk free space samples. It then records
 * CPU temperature, CPU rate, available memory and local server availability, each guarded so one
 * failed reading does not stop the rest. All steps share one resource list: new resources are
 * marked and appended to it, samples are queued on its entries as events, and SaveResources writes
 * the list and its events in one unit of work at the end.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Linq;
using System.Threading;
using Ninject;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Kangaroo.Sync.Service.Domain.Entity;
using Ralvario.Kangaroo.Sync.Service.Domain.Enums;
using Ralvario.Kangaroo.Sync.Service.Domain.Repository;
using System.Collections.Generic;
using System.Management;
using System.IO;
using Ralvario.Infrastructure.Common.Helper;
using System.Diagnostics;
using System.Text.RegularExpressions;
using Ralvario.Quokka.Common.Enums;

namespace Ralvario.Kangaroo.Sync.Service.Application.impl
{
    public class ResourceMonitorService:IResourceMonitorService
    {
        /// <summary>
        /// Ninject sets these three repositories through property injection, so the service has to
        /// be resolved from the kernel; an instance built with new leaves them null and Monitor
        /// fails on its first repository call.
        /// </summary>
        [Inject]
        public ITrackingResourceRepository TrackingResourceRepository { get; set; }


        [Inject]
        public ITrackingEventRepository TrackingEventRepository { get; set; }

        [Inject]
        public IDataBaseSpaceRepository DataBaseSpaceRepository { get; set; }

        /// <summary>
        /// Returns the stored resources plus any configured device not yet stored; the stored list
        /// is copied with ToList so this and the later steps of Monitor can append to the same list
        /// that SaveResources finally walks.
        /// </summary>
        private IList<TrackingResource> ListNetworkResources()
        {

            var resources = TrackingResourceRepository.ListAll().ToList();

            var settingResources = ReloadSettingNetworkResources();


            // Only POSPAD and PRINTER resources are pruned here: an auto-created one that no
            // longer matches any configured device is soft-deleted by setting IsDeleted and
            // marking it dirty, so SaveResources updates its row rather than removing it.
            // Resources with AutoCreate false are kept.
            foreach (TrackingResource resource in resources.Where(t => t.ResourceType == TrackingResourceTypeEnum.POSPAD || t.ResourceType == TrackingResourceTypeEnum.PRINTER))
            {
                if (resource.AutoCreate && !settingResources.Any(x => x.IsSameResource(resource)))
                {
                    resource.IsDeleted = true;
                    resource.MarkDirty();
                }
            }


            foreach (TrackingResource resource in settingResources)
            {
                // For a configured device that is already stored, the stored entity is kept with
                // its own BuzId and the freshly built one, with its new snowflake ID, is dropped;
                // a soft-deleted match is revived.
                var matchedResource = resources.FirstOrDefault(x => x.IsSameResource(resource));
                if (matchedResource != null)
                {
                    if (matchedResource.IsDeleted)
                    {
                        matchedResource.IsDeleted = false;
                        matchedResource.MarkDirty();
                    }
                    // Configured resources always carry AutoCreate true, so this turns a manually
                    // created match into an auto-created one, which the loop above can later
                    // soft-delete once its device leaves the settings.
                    if (!matchedResource.AutoCreate && matchedResource.AutoCreate != resource.AutoCreate)
                    {
                        matchedResource.AutoCreate = resource.AutoCreate;
                        matchedResource.MarkDirty();
                    }
                }
                else
                {
                    // With no stored match, the configured resource itself is marked new and
                    // appended, so SaveResources inserts it.
                    resource.MarkNew();
                    resources.Add(resource);
                }
            }
            return resources;
        }
        /// <summary>
        /// Builds candidate resources from settings without writing anything; each gets a new
        /// snowflake ID and AutoCreate true, and only the caller compares them with stored rows.
        /// </summary>
        private IEnumerable<TrackingResource> ReloadSettingNetworkResources()
        {
            var trackingNetworkResources = new List<TrackingResource>();

            // Disabled machines and machines whose IpAddress is empty or does not parse are left
            // out, so their auto-created POSPAD entries are soft-deleted by the caller.
            foreach (var machine in TrackingResourceRepository.ListMachines().Where(x=>!x.Disabled))
            {
                IPAddress ip;
                if (!String.IsNullOrEmpty(machine.IpAddress) && IPAddress.TryParse(machine.IpAddress, out ip))
                {
                    // The type defaults to POSPAD and becomes KDSPAD for KDS machines or ADSPAD
                    // for TV machines; any other machine type stays POSPAD.
                    var resourceType = TrackingResourceTypeEnum.POSPAD;
                    if(machine.MachineType == (int)MachineTypeEnum.KDS)
                    {
                        resourceType = TrackingResourceTypeEnum.KDSPAD;
                    }
                    if (machine.MachineType == (int)MachineTypeEnum.TV)
                    {
                        resourceType = TrackingResourceTypeEnum.ADSPAD;
                    }
                    
                    trackingNetworkResources.Add(new TrackingResource()
                    {
                        BuzId = IdUtil.GetNextSnowflakeID(),
                        CreateAt = DateTime.Now,
                        IpAddress = machine.IpAddress,
                        ResourceLabel = machine.ClientUniqueID,
                        ResourceName = machine.MachineID,
                        ResourceType = resourceType,
                        AutoCreate = true,
                    });
                }
            }

            foreach (var printerDevice in TrackingResourceRepository.ListPrinterDeviceItems())
            {
                IPAddress ip;
                // Only printers with PortType "NET" whose PortSetting parses as an IP address are
                // tracked; the address is stored in parsed form from ip.ToString(), whereas
                // machine addresses above are stored as written.
                if (printerDevice.PortType == "NET" && IPAddress.TryParse(printerDevice.PortSetting, out ip))
                {
                    trackingNetworkResources.Add(new TrackingResource()
                    {
                        BuzId = IdUtil.GetNextSnowflakeID(),
                        CreateAt = DateTime.Now,
                        IpAddress = ip.ToString(),
                        ResourceLabel = "NetPrinter",
                        ResourceName = "Printer" + printerDevice.PrinterNo.ToString(),
                        ResourceType = TrackingResourceTypeEnum.PRINTER,
                        AutoCreate = true
                    });
                }
            }
            return trackingNetworkResources;
        }
        public void Monitor()
        {
            // Order matters: every later step looks up and appends to this list, and MonitorDBInfo
            // must run before the disk loop because it supplies the drive roots.
            var resources = ListNetworkResources();
            MonitorNetworkTerminals(resources);

            var dbDriveStarts= MonitorDBInfo(resources);
            

            // One disk free space sample is taken per distinct drive root holding a database file,
            // named "DiskFreeSpace" and labelled with the root, so each drive gets its own
            // resource. These calls sit outside a try block, so an exception here leaves Monitor
            // before SaveResources runs.
            foreach (string drive in dbDriveStarts)
            {
                MonitorServerResource(resources, TrackingResourceTypeEnum.HARD_DISK_FREE_SPACE, TrackingEventTypeEnum.DISK_FREE_SPACE, "DiskFreeSpace", drive, GetHardDiskFreeSpace(drive));
            }
           

            // Each reading has its own try block: a failed WMI or performance counter read is
            // logged and skipped, and the later readings and the final save still happen.
            try
            {
                MonitorServerResource(resources, TrackingResourceTypeEnum.CPU, TrackingEventTypeEnum.CPU_TEMP, "CpuTemp", "CpuTemp", (decimal)GetCPUTemperature());
            }
            catch(Exception ex)
            {
                LogHelper.Error("获取CPU温度失败", ex);
            }
            
            try
            {
                MonitorServerResource(resources, TrackingResourceTypeEnum.CPU, TrackingEventTypeEnum.CPU_RATE, "CpuRate", "CpuRate", GetCpuRate());
            }
            catch (Exception ex)
            {
                LogHelper.Error("获取CPU使用率失败", ex);
            }
           
            try
            {
                MonitorServerResource(resources, TrackingResourceTypeEnum.MEMORY, TrackingEventTypeEnum.MEMORY_FREE, "MemoryAvailable", "MemoryAvailable", (decimal)GetMemoryAvailable());
            }
            catch (Exception ex)
            {
                LogHelper.Error("获取可用内存数失败", ex);
            }
           

            try
            {
                CheckLocalServerAvailable(resources);
            }
            catch (Exception ex)
            {
                LogHelper.Error("检查localserver是否可用", ex);
            }
            // Saving comes last so the resources created and events queued by every step above are
            // written together.
            SaveResources(resources);
        }

        public void ClearTrackingData(DateTime endTime)
        {
            TrackingEventRepository.ClearTrackingData(endTime);
        }

        /// <summary>
        /// Deleted resources are not pinged. PingTerminal returns null for resources without a
        /// parsable IpAddress, such as the server and database file resources created with an empty
        /// one, so these get no PING event.
        /// </summary>
        private void MonitorNetworkTerminals(IEnumerable<TrackingResource> resources)
        {
            foreach (var resource in resources)
            {
                if (!resource.IsDeleted)
                {
                    var trackingEvent = PingTerminal(resource);
                    if (trackingEvent != null)
                    {
                        resource.EnqueueEvent(trackingEvent);
                    }
                }
            }
        }

        private TrackingEvent PingTerminal(TrackingResource resource)
        {
            IPAddress ip;
            if (!String.IsNullOrWhiteSpace(resource.IpAddress) && IPAddress.TryParse(resource.IpAddress, out ip))
            {
                TrackingEvent trackingEvent = new TrackingEvent()
                {
                    EventType = TrackingEventTypeEnum.PING
                };
                // Ping raises runTimes on each failure and stops once it exceeds 3: a failure at 1
                // becomes 2 and retries, at 2 becomes 3 and retries, at 3 becomes 4 and returns,
                // so there are at most three sends. EventStatus records the final status;
                // TrackingResult holds the round-trip time only on success.
                int runTimes = 1;
                var result = Ping(ip.ToString(), ref runTimes);
                trackingEvent.EventStatus = result.Status.ToString();
                if (result.Status == IPStatus.Success)
                {
                    trackingEvent.TrackingResult = result.RoundtripTime;
                }
                trackingEvent.CreateAt = DateTime.Now;
                return trackingEvent;
            }
            return null;
        }

        private PingReply Ping(string ip,ref int runTimes)
        {
            //检测ip短线是否连通
            Ping pingSender = new Ping();
            // Sends one echo request with a 1200 ms timeout; any non-success status leads to a
            // recursive retry governed by runTimes.
            PingReply reply = pingSender.Send(ip, 1200);
            if (reply.Status == IPStatus.Success)
                return reply; //ping成功
            else //可能不成功只是网络状况不佳
            {
                runTimes++;
                if (runTimes > 3)
                    return reply;  //超过重试次数返回失败
                return Ping(ip, ref runTimes);
            }
        }


        /// <summary>
        /// Records one DB_FILE_SPACE event per database file from the repository and returns the
        /// distinct path roots of those files. Resources are keyed by extension: a path ending in
        /// ".mdf" gives the name "mdf_Db_File_Name", so files sharing an extension share one
        /// resource and each adds its own event to it.
        /// </summary>
        private IList<string> MonitorDBInfo(IList<TrackingResource> resources)
        {
            IList<string> driveStarts = new List<string>();

            var dbSpaces = DataBaseSpaceRepository.ListDBFileSpace();
            foreach (var dbSpace in dbSpaces)
            {
                string extension = Path.GetExtension(dbSpace.FilePath);
                string resourceName=extension.Replace(".", "") + "_Db_File_Name";

                // For a path such as "D:\data\a.mdf" the root is "D:\"; duplicates are skipped so
                // Monitor samples each drive once.
                string driveStart = Path.GetPathRoot(dbSpace.FilePath);
                if (!driveStarts.Any(x => x == driveStart))
                {
                    driveStarts.Add(driveStart);
                }

                var resource=resources.FirstOrDefault(x => x.ResourceName == resourceName && x.ResourceType == TrackingResourceTypeEnum.DATABASE_FILE);
                if (resource == null)
                {
                    // A new resource takes its label from the LogFileName of the file that created
                    // it; later files with the same extension match only by name and type and
                    // leave the label unchanged.
                    resource = new TrackingResource()
                    {
                        BuzId = IdUtil.GetNextSnowflakeID(),
                        CreateAt = DateTime.Now,
                        ResourceLabel = dbSpace.LogFileName,
                        ResourceName = resourceName,
                        ResourceType = TrackingResourceTypeEnum.DATABASE_FILE,
                        IpAddress = "",
                        AutoCreate = true
                    };
                    resource.MarkNew();
                    resources.Add(resource);
                }
                // CanMonitor is checked even for a resource created just above, unlike
                // MonitorServerResource, which samples new resources without asking.
                if (resource.CanMonitor())
                {
                    var trackingEvent = new TrackingEvent()
                    {
                        EventType = TrackingEventTypeEnum.DB_FILE_SPACE
                    };
                    trackingEvent.EventStatus = "Success";
                    trackingEvent.TrackingResult =dbSpace.FileSize;
                    trackingEvent.CreateAt = DateTime.Now;
                    resource.EnqueueEvent(trackingEvent);
                }

            }
            return driveStarts;
        }

        /// <summary>
        /// Finds the resource by name, type and label together, creating and appending an
        /// auto-created one when none exists. A new resource is sampled at once; an existing one
        /// only if CanMonitor allows, otherwise the reading is discarded.
        /// </summary>
        private void MonitorServerResource(IList<TrackingResource> resources,  TrackingResourceTypeEnum resourceType,TrackingEventTypeEnum eventType,string resourceName,string resourceLabel,decimal trackingResult)
        {
            var resource =  resources.FirstOrDefault(x => x.ResourceName == resourceName && x.ResourceType == resourceType && x.ResourceLabel == resourceLabel);
            if (resource == null)
            {
                resource = new TrackingResource()
                {
                    BuzId = IdUtil.GetNextSnowflakeID(),
                    CreateAt = DateTime.Now,
                    ResourceLabel = resourceLabel,
                    ResourceName = resourceName,
                    ResourceType = resourceType,
                    IpAddress = "",
                    AutoCreate = true
                };
                resource.MarkNew();
                resources.Add(resource);
            }
            else
            {
                if (!resource.CanMonitor())
                {
                    return;
                }
            }
            var trackingEvent = new TrackingEvent()
            {
                EventType = eventType
            };
            trackingEvent.EventStatus = "Success";
            trackingEvent.TrackingResult = trackingResult;
            trackingEvent.CreateAt = DateTime.Now;
            resource.EnqueueEvent(trackingEvent);
        }

        /// <summary>
        /// The first NextValue of a rate counter has no earlier sample to compare with and returns
        /// 0, so it is discarded; the next four readings, 150 ms apart, are averaged, so 10, 20, 30
        /// and 40 give 25. The call blocks for about 750 ms.
        /// </summary>
        private decimal GetCpuRate()
        {
            var p = new PerformanceCounter("Processor", "% Processor Time", "_Total");
            System.Threading.Thread.Sleep(150);
            p.NextValue();
            System.Threading.Thread.Sleep(150);
            float one = p.NextValue();
            System.Threading.Thread.Sleep(150);
            float two = p.NextValue();
            System.Threading.Thread.Sleep(150);
            float three = p.NextValue();
            System.Threading.Thread.Sleep(150);
            float four = p.NextValue();
            return (decimal)((one + two + three + four) / 4);
        }


        /// <summary>
        /// Returns available physical memory in megabytes from a single counter read, with no
        /// averaging.
        /// </summary>
        private float GetMemoryAvailable()
        {
            var pram= new PerformanceCounter("Memory", "Available MBytes");
            return pram.NextValue();
        }

        /// <summary>
        /// Compares the given root with each drive name case-insensitively, so "c:\" matches "C:\",
        /// and converts AvailableFreeSpace to whole megabytes by integer division: 5,368,709,120
        /// bytes give 5120. When no drive matches, 0 is returned.
        /// </summary>
        private long GetHardDiskFreeSpace(string str_HardDiskName)
        {
            long freeSpace = 0;
            DriveInfo[] allDrives= DriveInfo.GetDrives();
            foreach (DriveInfo d in allDrives)
            {
                if (str_HardDiskName.ToLower().StartsWith(d.Name.ToLower()))
                {
                    freeSpace = d.AvailableFreeSpace / 1048576;
                }
            }
            return freeSpace;
        }
        private float GetCPUTemperature()
        {
            string temperature = "";
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\WMI", "select * from MSAcpi_ThermalZoneTemperature");
            foreach (ManagementObject mo in searcher.Get())
            {
                temperature = mo.Properties["CurrentTemperature"].Value.ToString();
                break;
            }
            // MSAcpi_ThermalZoneTemperature reports tenths of a kelvin, so subtracting 2732 and
            // dividing by 10 gives Celsius; for example 3132 becomes (3132 - 2732) / 10 = 40.0.
            // Only the reading of the first zone is used, and an empty result makes
            // float.Parse throw, which the caller catches and logs.
            return (float.Parse(temperature) - 2732) / 10;
        }

        public void CheckLocalServerAvailable(IList<TrackingResource> resources)
        {
            
            var localServerUrl =string.Empty;
            if (string.IsNullOrEmpty(localServerUrl))
            {
                return;
            }

            // The port is the first run of digits right after a colon, so a scheme colon followed
            // by slashes is passed over; the IP is the first dotted quad whose parts are each 0 to
            // 255. If either is missing, no event is recorded.
            string portStr = Regex.Match(localServerUrl, @"(?<=\:)\d+").Value;
            string ipStr = Regex.Match(localServerUrl, @"((2[0-4]\d|25[0-5]|[01]?\d\d?)\.){3}(2[0-4]\d|25[0-5]|[01]?\d\d?)").Value;

            if (string.IsNullOrEmpty(portStr) || string.IsNullOrEmpty(ipStr))
            {
                return;
            }
            int port =0;
            int.TryParse(portStr, out port);

            bool isLocalServerAvailable = IsHostAlive(ipStr, port,10000);
            var resource = resources.FirstOrDefault(x => x.ResourceName =="LocalServerAvailable" && x.ResourceType == TrackingResourceTypeEnum.LOCALSERVER);
            if (resource == null)
            {
                resource = new TrackingResource()
                {
                    BuzId = IdUtil.GetNextSnowflakeID(),
                    CreateAt = DateTime.Now,
                    ResourceLabel = "LocalServerAvailable",
                    ResourceName = "LocalServerAvailable",
                    ResourceType = TrackingResourceTypeEnum.LOCALSERVER,
                    IpAddress = localServerUrl,
                    AutoCreate = true
                };
                resource.MarkNew();
                resources.Add(resource);
            }
            var trackingEvent = new TrackingEvent()
            {
                EventType = TrackingEventTypeEnum.LOCALSERVER_AVAILABLE
            };
            trackingEvent.EventStatus = "Success";
            // Availability is stored as 1 or 0 in TrackingResult while EventStatus stays
            // "Success", so readers must check the result rather than the status.
            trackingEvent.TrackingResult = isLocalServerAvailable?1:0;
            trackingEvent.CreateAt = DateTime.Now;
            resource.EnqueueEvent(trackingEvent);
        }

        /// <summary>
        /// The host counts as alive when a TCP connection to the port succeeds; any exception from
        /// Connect gives false, and the client is closed in finally on both paths. A null port or
        /// timeout falls back to 8082 or 10000 ms.
        /// </summary>
        private bool IsHostAlive(string HostNameOrIp,int? port,int? timeOut)
        {
            TcpClient tcpCli = new TcpClient();
            tcpCli.SendTimeout = timeOut ?? 10000;
            tcpCli.ReceiveTimeout = timeOut ?? 10000;
          
            try
            {
                tcpCli.Connect(HostNameOrIp, port ?? 8082);
                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                tcpCli.Close();
            }

        }

        /// <summary>
        /// Each resource gets at most one write, checked in the order new, dirty, removed, so a new
        /// resource that is also dirty is only inserted. Soft-deleted resources are marked dirty,
        /// so they are updated, not removed.
        /// </summary>
        private void SaveResources(IEnumerable<TrackingResource> resources)
        {
            using (var unitOfWork = new UnitOfWork())
            {
                foreach (var resource in resources)
                {
                    if (resource.IsNew())
                    {
                        TrackingResourceRepository.Add(resource);
                    }
                    else if (resource.IsDirty())
                    {
                        TrackingResourceRepository.UpdateById(resource, resource.BuzId.ToString());
                    }
                    else if (resource.IsRemoved())
                    {
                        TrackingResourceRepository.RemoveById(resource.BuzId.ToString());
                    }

                    if (resource.Events != null)
                    {
                        // Each queued event is stamped with its resource's BuzId before insertion,
                        // which links events to resources created in this same round.
                        foreach (var trackingEvent in resource.Events)
                        {
                            trackingEvent.ResourceBuzId = resource.BuzId;
                            TrackingEventRepository.Add(trackingEvent);
                        }
                    }
                }
                // Complete is called only after every resource and event has been handed to the
                // repositories.
                unitOfWork.Complete();
            }
        }
    }
}
