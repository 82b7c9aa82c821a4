namespace Ralvario.Quokka.Payment.Service.Domain.Enums
{
    /// <summary>
    /// ExcuteReconcil sets only OK, NotExist, SurchargeDiff or TotalDiff. None is never set there.
    /// </summary>
    public enum ReconcilResultEnum
    {
        None = 0, //无需对账
        OK=1, //对账成功
        NotExist=2, //不存在
        TotalDiff=3, //总差额
        SurchargeDiff=4 //费用差额
    }
}
