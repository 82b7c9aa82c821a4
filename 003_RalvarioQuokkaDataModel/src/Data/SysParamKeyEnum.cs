namespace Ralvario.Quokka.DataModel.Data
{
    /// <summary>
    /// Codes of system parameters read by name; the name is the stored ParamCode.
    /// </summary>
    public enum SysParamKeyEnum
    {
        /// <summary>
        /// How the SHOPBACK channel takes payment (a QRCodePayModeEnum), a Profile parameter.
        /// </summary>
        ShopbackMode
    }
}
