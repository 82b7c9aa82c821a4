/*
 * Holds a process-wide service provider and root path as settable statics.
 */
using System;

namespace Ralvario.Quokka.Common.Utils;

public static class SimpleServiceProvider
{
  public static IServiceProvider serviceProvider { get; set; }
    
  public static string rootPath { get; set; }

}
