/*
 * Holds one process-wide Ninject kernel that callers set and read.
 */
using Ninject;

namespace Ralvario.Infrastructure.Common.Utilities;

public class StaticUtility
{
	public static StandardKernel Kernel { get; set; }
}
