namespace Ralvario.Quokka.Payment.Service.Commands
{
    /// <summary>
    /// 扫码交易调用
    /// </summary>
    public class QRCodePayBaseSetting
    {
    }
}
