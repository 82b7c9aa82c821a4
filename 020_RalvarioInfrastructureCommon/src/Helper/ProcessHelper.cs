/*
 * Wraps System.Diagnostics.Process to find, count, stop and start local processes by name or
 * executable path. CheckProcess scans every running process for a name match. StartProcess
 * launches an executable only when no process with the given name is running, optionally with
 * elevation.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Principal;
using Ralvario.Infrastructure.Common.Entities;


namespace Ralvario.Infrastructure.Common.Helper
{
    /// <summary>
    /// 进程帮助类
    /// </summary>
    public class ProcessHelper
    {
        /// <summary>
        /// 关闭进程
        /// </summary>
       /// <param name="processName"></param>
        public static void KillProcess(string processName)
        {
            // Matching is by process name without extension. Only the first match is killed, so
            // other instances with the same name keep running.
            Process[] proc = Process.GetProcessesByName(processName);//可执行文件名，如sample.exe 则这儿写sample
            if (proc.Length > 0 && !proc[0].HasExited)
            {              
                proc[0].Kill();
            }
        }

        /// <summary>
        /// Number of running processes with exactly this name (no extension).
        /// </summary>
        public static int ProcessRunningCount(string processName)
        {
            return Process.GetProcessesByName(processName).Length;
        }

        /// <summary>
        /// 检查进程是否存在
        /// </summary>
        /// <param name="proName"></param>
        /// <param name="processFilePath"></param>
        /// <returns></returns>
        public static Process CheckProcess(string proName, string processFilePath)
        {
            // Four candidates are compared in lower case: the path's file name with and without
            // extension, and proName as given and without extension. Example: path apps/Tool.exe
            // with proName null gives tool.exe, tool, null and an empty string, so a running
            // process named Tool matches tool.
            string fileName = Path.GetFileName(processFilePath).ToLower();
            var startInfos = Process.GetProcesses();
            var processName = Path.GetFileNameWithoutExtension(fileName).ToLower();
            var proNameLower = proName?.ToLower();
            var proName1 = Path.GetFileNameWithoutExtension(proNameLower??"");
            foreach (var item in startInfos)
            {
                string proSelectName = item.ProcessName.ToLower();
                if (proSelectName == fileName || proSelectName == processName ||proSelectName== proNameLower|| proSelectName == proName1)
                {
                    // The first match in enumeration order is returned; null means none matched.
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// 开启进程
        /// </summary>
        /// <param name="proName"></param>
        /// <param name="processFullPath"></param>
        /// <param name="tryWithAdmin"></param>
        /// <returns></returns>
        public static bool StartProcess(string proName, string processFullPath,bool tryWithAdmin)
        {
            try
            {
                // A missing file returns false before any process check.
                if (!File.Exists(processFullPath))
                {                   
                    return false;
                }
                // This comparison is exact and case-sensitive. If such a process already runs,
                // true is returned without starting another.
                if (Process.GetProcesses().Count(pTest => pTest.ProcessName == proName) == 0)
                {
                    //尝试使用管理员启动程序
                    if (tryWithAdmin)
                    {
                        //判断当前用户是否是管理员
                        WindowsPrincipal windowsPrincipal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
                        // An elevated start happens only when the current user already holds the
                        // Administrator role; otherwise false is returned and nothing starts.
                        if (windowsPrincipal.IsInRole(WindowsBuiltInRole.Administrator))
                        {
                            // The runas verb with UseShellExecute asks the shell to launch the
                            // program elevated.
                            Process.Start(new ProcessStartInfo(processFullPath)
                            {
                                UseShellExecute = true,
                                Verb = "runas",
                            });
                            return true;
                        }                        
                        return false;
                    }
                    else
                    {
                        Process.Start(new ProcessStartInfo(processFullPath));
                        return true;
                    }
                }
                return true;                
            }
            catch (System.Exception ex)
            {                
                // Start failures are logged and reported as false.
                LogHelper.Error(ex);
                return false;
            }
        }
    }
}
