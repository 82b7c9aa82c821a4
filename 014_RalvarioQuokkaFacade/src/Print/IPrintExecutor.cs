using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Facade.Print;

/// <summary>
/// A print job is checked with Validate, content is built by Print, and AfterPrinted runs once the
/// job is printed.
/// </summary>
public interface IPrintExecutor
{
    /// <summary>
    /// 前置校验
    /// </summary>
    public PrintBuildResult Validate(PrintContext printContext);

    /// <summary>
    /// 构建打印内容
    /// </summary>
    public PrintBuildResult Print(PrintContext printContext);

    /// <summary>
    /// 打印后置程序
    /// </summary>
    /// <param name="printJob"></param>
    public void AfterPrinted(PrintJob printJob);
}
