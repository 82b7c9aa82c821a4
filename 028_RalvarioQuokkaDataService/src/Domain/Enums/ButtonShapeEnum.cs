namespace Ralvario.Quokka.Data.Service.Domain.Enums;

/// <summary>
/// Button shapes, stored by their number.
/// </summary>
public enum ButtonShapeEnum
{
    /// <summary>
    /// 圆形按钮
    /// </summary>
    Circular = 0,

    /// <summary>
    /// 椭圆形按钮
    /// </summary>
    Ellipse = 1,

    /// <summary>
    /// 长方形按钮
    /// </summary>
    Rectangle = 2,

    /// <summary>
    /// 圆角长方形按钮
    /// </summary>
    RoundedRectangle = 3,

    /// <summary>
    /// 圆角正方形按钮
    /// </summary>
    RoundedSquare = 4,

    /// <summary>
    /// 正方形按钮
    /// </summary>
    Square = 5,

    /// <summary>
    /// Stored shape that clients are sent as ct (014 DataQueryFacade).
    /// </summary>
    dt = 6,

    ct = 7
}
