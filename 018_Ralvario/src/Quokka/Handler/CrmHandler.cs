/*
 * Exposes member, coupon, point, stored-value, payment-verification and branch operations as
 * handler methods. Each method forwards its arguments to one injected facade and wraps what comes
 * back. Query results go into a RespMessage<T> success envelope, and yes/no outcomes go through
 * ResponseMessage.BoolMessage, so callers see the same response shape whichever facade did the
 * work. The handler holds no state of its own beyond the facade properties, which Ninject fills by
 * property injection and which must be set before any method runs. Three methods differ:
 * GetMemberCodeRule passes the facade's own envelope through, AddMemberFundActivity reports true
 * without a facade result, and GetBranchInfo reads its ids from RequestContext instead of
 * parameters.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Crm.Service.Commands;
using Ralvario.Quokka.Crm.Service.Dommain.Dtos;
using Ralvario.Quokka.Facade;
using Ralvario.Quokka.Facade.Crm;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Quokka.Facade.Dtos.CRM;
using Ralvario.Quokka.Facade.General;
using Ralvario.Quokka.Facade.Request;
namespace Ralvario.Quokka.Handler
{
    public class CrmHandler:IRequestHandler
    {

        /// <summary>
        /// Ninject assigns each [Inject] property after construction. A handler created with new
        /// rather than through the kernel keeps these facades null, and any method would throw
        /// NullReferenceException on its first facade call.
        /// </summary>
        [Ninject.Inject]
        public MemberFacade MemberFacade { get; set; }
        
        [Ninject.Inject]
        public CouponFacade CouponFacade { get; set; }
        [Ninject.Inject]
        public PointFacade PointFacade { get; set; }

        [Ninject.Inject]
        public MemberFundFacade MemberFundFacade { get; set; }

        [Ninject.Inject]
        public MemberAuthFacade MemberAuthFacade { get; set; }

        [Ninject.Inject]
        public AccountMigrationFacade AccountMigrationFacade { get; set; }
        [Ninject.Inject]
        public MerchantFacade MerchantFacade { get; set; }

        public void Test()
        {
        }

        /// <summary>
        /// 查询会员信息
        /// </summary>
        /// <param name="searchKey"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public RespMessage<MemberInformationDTO> SearchMember(string searchKey, string type)
        {
            // The facade's result is wrapped as a success without inspection. An empty or null
            // result therefore still reaches the caller inside a success envelope instead of
            // becoming an error response here.
            return RespMessage<MemberInformationDTO>.Success(MemberFacade.SearchMember(searchKey, type));

        }

        public RespMessage<MemberInformationDTO> ScanSearchMember(string memberCode)
        {
            // Uses the same wrapping as SearchMember, but the lookup is keyed only by the scanned
            // member code, with no type argument to choose a search field.
            return RespMessage<MemberInformationDTO>.Success(MemberFacade.ScanSearchMember(memberCode));
        }

        /// <summary>
        /// 修改会员信息
        /// </summary>
        /// <param name="memberUpdateReq"></param>
        /// <returns></returns>
        public ResponseMessage UpdateMember(CrmMemberUpdateReq memberUpdateReq)
        {
            // BoolMessage turns the facade's bool into the response, so that flag is the only
            // outcome the caller gets for the update.
            return ResponseMessage.BoolMessage(MemberFacade.UpdateMember(memberUpdateReq));
        }

        /// <summary>
        /// 获取所有会员列表简要信息
        /// </summary>
        /// <returns></returns>
        public RespMessage<IList<MemberBriefDTO>> GetMemberBriefList()
        {
            return RespMessage<IList<MemberBriefDTO>>.Success(MemberFacade.GetMemberBriefList());
        }

        /// <summary>
        /// 分页获取会员基础数据
        /// </summary>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="searchKey"></param>
        /// <returns></returns>
        public RespMessage<IList<MemberBriefDTO>> GetPageMemberBriefList(int pageSize, int pageIndex, string searchKey)
        {
            // The paging values and search key go to the facade unchanged. No range check on zero
            // or negative pageSize or pageIndex happens in this method.
            return RespMessage<IList<MemberBriefDTO>>.Success(MemberFacade.GetPageMemberBriefList(pageSize, pageIndex, searchKey));
        }

        /// <summary>
        /// 查询当前商户会员编号规则
        /// </summary>
        /// <returns></returns>
        public RespMessage<MemberCodeRuleDTO> GetMemberCodeRule() {

            // Unlike its neighbours, this returns the facade's RespMessage as it is. The facade
            // can therefore send back a failure envelope, which the wrappers that always call
            // Success cannot produce.
            return MemberFacade.GetMemberCodeRule();
        }

        /// <summary>
        /// 优惠券权益核实
        /// </summary>
        /// <param name="rightReq"></param>
        /// <returns></returns>
        public RespMessage<ValidDiscountDTO> ValidPreferential(CouponRightReq rightReq)
        {
            // The coupon request goes to CouponFacade whole. The discount result is wrapped as a
            // success whatever it contains, so an invalid coupon has to show up inside
            // ValidDiscountDTO or as an exception.
            return RespMessage<ValidDiscountDTO>.Success(CouponFacade.ValidPreferential(rightReq));
        }


        /// <summary>
        /// 会员数量
        /// </summary>
        /// <returns></returns>
        public RespMessage<int> GetMembeCount()
        {
            return RespMessage<int>.Success(MemberFacade.GetMembeCount());
        }


        /// <summary>
        /// 新增会员积分账户变更记录
        /// </summary>
        /// <returns></returns>
        public ResponseMessage AddMemberPointActivity(MemberPointActivityReq pointActivityReq)
        {
            return ResponseMessage.BoolMessage(PointFacade.AddMemberPointActivity(pointActivityReq));
        }

        /// <summary>
        /// 获取充值优惠策略配置
        /// </summary>
        /// <returns></returns>
        public RespMessage<IList<RechargeStrategyDTO>> GetRechargeStrategies() {

            return RespMessage<IList<RechargeStrategyDTO>>.Success(MemberFundFacade.GetRechargeStrategies());

        }

        /// <summary>
        /// 充值支付Token校验
        /// </summary>
        /// <param name="verifyReq"></param>
        /// <returns></returns>
        public ResponseMessage PaymentTokenVerify(PaymentTokenVerifyReq verifyReq) {

            // A token that fails the check comes back as a BoolMessage built from false. This
            // method does not throw for it.
            return ResponseMessage.BoolMessage(MemberAuthFacade.PaymentTokenVerify(verifyReq));

        }


        /// <summary>
        /// 添加会员储值账户变更记录
        /// </summary>
        /// <param name="fundActivityReq"></param>
        /// <returns></returns>
        public ResponseMessage AddMemberFundActivity(MemberFundActivityReq fundActivityReq)
        {
            // The facade call's outcome is not inspected. Once the call returns, the handler
            // reports true, so a caller only sees a failure if an exception escapes the call.
            MemberFundFacade.AddMemberFundActivity(fundActivityReq);
            return ResponseMessage.BoolMessage(true);
        }

        /// <summary>
        /// 支付Token密码校验
        /// </summary>
        /// <param name="verifyReq"></param>
        /// <returns></returns>
        public ResponseMessage PaymentTokenOrPwdVerify(PaymentTokenOrPwdVerifyReq verifyReq) {

            return ResponseMessage.BoolMessage(MemberAuthFacade.PaymentTokenOrPwdVerify(verifyReq));
        }

        /// <summary>
        /// 获取商户点（门店）信息
        /// </summary>
        /// <returns></returns>
        public RespMessage<BranchInfoDTO> GetBranchInfo()
        {
            // The merchant and branch ids come from RequestContext, not from parameters. The
            // branch returned therefore depends on the context of the current request, not on
            // anything the caller passes.
            return RespMessage<BranchInfoDTO>.Success(MerchantFacade.GetBranchInfo(RequestContext.MerchantId, RequestContext.BranchId));
        }

        /// <summary>
        /// 储值硬件卡替换
        /// </summary>
        /// <param name="modifyReq"></param>
        /// <returns></returns>
        public ResponseMessage MemberHardwareModify(MemberHardwareModifyReq modifyReq)
        {
            return ResponseMessage.BoolMessage(MemberFacade.MemberHardwareModify(modifyReq));
        }

        /// <summary>
        /// 发送Order邮件
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public ResponseMessage SendOrderEmail(SendOrderEmailCommand command)
        {
            // Email sending goes through MemberFacade rather than a separate facade, and its bool
            // becomes the response.
            return ResponseMessage.BoolMessage(MemberFacade.SendOrderEmail(command));
        }

        /// <summary>
        /// 会员积分调整
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public ResponseMessage PointsAdjustment(PointsAdjustmentCommand command)
        {
            // The points adjustment command is handed to MemberFacade, not PointFacade, and only
            // its bool result is returned.
            return ResponseMessage.BoolMessage(MemberFacade.PointsAdjustment(command));
        }

    }
}
