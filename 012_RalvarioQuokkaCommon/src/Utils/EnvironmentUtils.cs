using System;
using System.Runtime.InteropServices;
using RunEnvironmentTypeEnum = Ralvario.Infrastructure.Common.Config.RunEnvironmentTypeEnum;

namespace Ralvario.Quokka.Common.Utils;

/// <summary>
/// Detects where the process runs, for choosing storage folders.
/// </summary>
public class EnvironmentUtils
{
  private const string AspNetCoreModuleDll = "aspnetcorev2_inprocess.dll";

  [DllImport("kernel32.dll")]
  private static extern IntPtr GetModuleHandle(string lpModuleName);
        
  /**
   * options.地产　Publish To Property
   * options.测试　Publish To Test
   * options.一店　Publish To One Store
   * 0 不是地产环境 END
   * 2 地产环境
   */
  public static RunEnvironmentTypeEnum GetPublishEnv()
  {
    // Both branches end with Production, so this method always returns Production.
    RunEnvironmentTypeEnum type = RunEnvironmentTypeEnum.QA;
    if (type == RunEnvironmentTypeEnum.QA)
    {
      type = RunEnvironmentTypeEnum.Production;
    }
    return type;
  }

  public static bool IsAspNetCoreModuleLoaded()
  {
    // The platform check comes first and short-circuits, so kernel32 is only called on Windows.
    return Environment.OSVersion.Platform == PlatformID.Win32NT &&
           (GetModuleHandle(AspNetCoreModuleDll) != IntPtr.Zero);
  }
}
