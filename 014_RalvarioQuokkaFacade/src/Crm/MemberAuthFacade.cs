/*
 * Exposes two payment verification calls on the auth service; both return a BooleanResult but
 * handle failure differently.
 */
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Crm.Service.Application;
using Ralvario.Quokka.Crm.Service.Commands;
using Ralvario.Quokka.Facade.Request;

namespace Ralvario.Quokka.Facade.Crm
{
    public class MemberAuthFacade
    {

        [Inject]
        public IAuthService AuthService { set; get; }


        /// <summary>
        /// A failed verification is logged and thrown as MessageException, so any result that is
        /// returned reports success.
        /// </summary>
        public BooleanResult PaymentTokenVerify(PaymentTokenVerifyReq verifyReq)
        {
            var cmd = EntityUtils.Mapper<PaymentTokenVerifyReq, PaymentTokenVerifyCommand>(verifyReq);
            var resp= AuthService.PaymentTokenVerify(cmd);
            if (!resp.isSuccess())
            {
                LogHelper.Info(string.Format("Payment token verify fail.Error-Code:{0}, Error-Msg:{1}", resp.Code, resp.Message));
                throw new MessageException(resp.Message);
                
            }
            return BooleanResult.Value(resp.isSuccess(),resp.Message);
        }

        public BooleanResult PaymentTokenOrPwdVerify(PaymentTokenOrPwdVerifyReq verifyReq)
        {
            // Builds the command by hand and passes Amount through DigitHelper.MoneyToCent. Unlike
            // PaymentTokenVerify, a failure is returned as a false result carrying the service
            // message instead of being thrown.
            PaymentVerifyInfoCommand cmd=new PaymentVerifyInfoCommand()
            {
                memberCode=verifyReq.MemberID,
                paymentKey=verifyReq.PaymentToken,
                amount=DigitHelper.MoneyToCent( verifyReq.Amount) 
            };
          
            var resp = AuthService.PaymentTokenVerify(cmd);
            return BooleanResult.Value(resp.isSuccess(), resp.Message);

        }
    }
}
