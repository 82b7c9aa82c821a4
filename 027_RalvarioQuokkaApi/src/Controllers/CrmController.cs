/*
 * Exposes the member (CRM) endpoints under api/crm. The [action] route token is filled from each
 * ActionName, so SearchMember answers GET api/crm/member-search and UpdateMember answers PUT
 * api/crm/member. Every action resolves a handler from the shared Ninject kernel and returns that
 * handler's RespMessage or ResponseMessage unchanged, so lookups, checks and error reporting all
 * happen in the handler. Nearly every call goes to CrmHandler; only SendVerifyCode goes to
 * AuthHandler. The only logic of its own is the paging defaults in GetMemberBriefPageList.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Crm.Service.Commands;
using Ralvario.Quokka.Crm.Service.Dommain.Dtos;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Quokka.Facade.Dtos.CRM;
using Ralvario.Quokka.Facade.Request;
using Ralvario.Quokka.Facade.Response;
using Ralvario.Quokka.Handler;

namespace Ralvario.Quokka.Api.Controllers;

/// <summary>
/// 会员系统
/// </summary>
[Route("api/crm/[action]")]
[ApiController]
[AllowAnonymous]
public class CrmController : AbstractController
{
     /// <summary>
     /// Resolved from StaticUtility.Kernel on every property read rather than injected through the
     /// constructor. Each action asks the kernel again, so the handler's lifetime is whatever the
     /// kernel binding gives it.
     /// </summary>
     private CrmHandler CrmHandler => StaticUtility.Kernel.Get<CrmHandler>();
     /// <summary>
     /// Read only by SendVerifyCode and resolved the same way as CrmHandler.
     /// </summary>
     private AuthHandler AuthHandler => StaticUtility.Kernel.Get<AuthHandler>();

     /// <summary>
     /// 会员查询检索
     /// </summary>
     /// <param name="searchKey">查询关键字；非空时关键字可以是会员卡号、会员手机号码或会员昵称（姓名）</param>
     /// <param name="type">查询类型：CardNumber-根据卡号查询、Mobile-根据手机号查询</param>
     /// <returns></returns>
     [HttpGet]
     [ActionName("member-search")]
     public RespMessage<MemberInformationDTO> SearchMember(string searchKey, string type)
     {
          // Both query parameters go through exactly as received, and an absent one arrives as
          // null. The handler decides what an empty key or an unknown type means.
          return CrmHandler.SearchMember( searchKey, type);
     }

     /// <summary>
     /// 扫描查询检索
     /// </summary>
     /// <param name="memberCode">查询关键字；非空时关键字可以是会员卡号、会员手机号码或会员昵称（姓名）</param>
     /// <returns></returns>
     [HttpGet]
     [ActionName("scan-member-search")]
     public RespMessage<MemberInformationDTO> ScanSearchMember(string memberCode)
     {
          // Unlike SearchMember there is no type argument, so the handler receives only the
          // scanned code.
          return CrmHandler.ScanSearchMember(memberCode);
     }

     /// <summary>
     /// 更新会员资料
     /// </summary>
     /// <param name="memberUpdateReq"></param>
     /// <returns></returns>
    [HttpPut]
    [ActionName("member")]
    public ResponseMessage UpdateMember([FromBody]CrmMemberUpdateReq memberUpdateReq)
    {
          // Shares the name "member" with no other action here; the PUT verb and the JSON body
          // select this method.
          return CrmHandler.UpdateMember(memberUpdateReq);
     }

     /// <summary>
     ///  获取所有的会员信息
     /// </summary>
     /// <returns></returns>
     [HttpGet]
     [ActionName("member-list")]
     public RespMessage<IList<MemberBriefDTO>> GetMemberBriefList()
    {
          // Returns the full unpaged list from the handler. member-page-list is the paged variant.
          return CrmHandler.GetMemberBriefList();
     }

     /// <summary>
     /// 获取会员列表（带分页）
     /// </summary>
     /// <param name="pageSize">页面大小</param>
     /// <param name="pageIndex">页码</param>
     /// <param name="searchKey">查询关键字；非空时关键字为会员卡号或会员手机号码</param>
     /// <returns></returns>
     [HttpGet]
     [ActionName("member-page-list")]
     public RespMessage<IList<MemberBriefDTO>> GetMemberBriefPageList(int pageSize, int pageIndex, string searchKey)
     {
          // Absent int query parameters bind to 0, so a caller that sends no pageSize falls back
          // to 200 rows. A negative value is not caught here and reaches the handler as sent.
          if (pageSize == 0)
          {
               pageSize = 200;
          }

          // Pages count from 1, so a zero index becomes the first page. For example, a request
          // with neither parameter reaches the handler as pageSize 200, pageIndex 1, with
          // searchKey null.
          if (pageIndex == 0)
          {
               pageIndex = 1;
          }

          return CrmHandler.GetPageMemberBriefList(pageSize, pageIndex, searchKey);
     }

     /// <summary>
     /// 获取会员卡号生成规则
     /// </summary>
     /// <returns></returns>
     [HttpGet]
     [ActionName("member-code-rule")]
     public RespMessage<MemberCodeRuleDTO> GetMemberCodeRule()
     {
          return CrmHandler.GetMemberCodeRule();
     }

     /// <summary>
     /// 获取会员总数
     /// </summary>
     /// <returns></returns>
     [HttpGet]
     [ActionName("member-count")]
     public RespMessage<int> GetMemberCount()
     {
          // Passes on the result of the handler's GetMembeCount unchanged.
          return CrmHandler.GetMembeCount();
     }

     /// <summary>
     /// Has no doc comment. It posts a CouponRightReq body and returns the handler's
     /// ValidDiscountDTO for that request.
     /// </summary>
     [HttpPost]
     [ActionName("valid-preferential")]
     public RespMessage<ValidDiscountDTO> ValidPreferential([FromBody] CouponRightReq rightReq)
     {
          return CrmHandler.ValidPreferential(rightReq);
     }


     /// <summary>
     ///  积分相关活动
     /// </summary>
     /// <param name="pointActivityReq"></param>
     /// <returns></returns>
     [HttpPost]
     [ActionName("points-activities")]
     public ResponseMessage AddMemberPointActivity([FromBody]  MemberPointActivityReq pointActivityReq)
     {
          // The request body is handed over whole, and the handler's ResponseMessage carries
          // success or failure.
          return CrmHandler.AddMemberPointActivity( pointActivityReq);
     }
     

     /// <summary>
     /// 获取充值活动
     /// </summary>
     /// <returns></returns>
     [HttpGet]
     [ActionName("recharge-strategies")]
     public RespMessage<IList<RechargeStrategyDTO>> GetRechargeStrategies()
     {
          return CrmHandler.GetRechargeStrategies();
     }
     

     /// <summary>
     /// 验证Token
     /// </summary>
     /// <param name="verifyReq"></param>
     /// <returns></returns>
     [HttpPost]
     [ActionName("payment-token-verify")]
     public ResponseMessage PaymentTokenVerify([FromBody] PaymentTokenVerifyReq verifyReq)
     {
          // Takes a PaymentTokenVerifyReq. The password-or-token check is a separate route,
          // balance-payment-verify.
          return CrmHandler.PaymentTokenVerify(verifyReq);
     }

     /// <summary>
     ///  余额相关的活动（充值）
     /// </summary>
     /// <param name="fundActivityReq"></param>
     /// <returns></returns>
     [HttpPost]
     [ActionName("fund-activities")]
     public ResponseMessage AddMemberFundActivity([FromBody]  MemberFundActivityReq fundActivityReq)
     {
          return CrmHandler.AddMemberFundActivity(fundActivityReq);
     }

     /// <summary>
     /// 验证余额支付密码
     /// </summary>
     /// <param name="verifyReq"></param>
     /// <returns></returns>
     [HttpPost]
     [ActionName("balance-payment-verify")]
     public ResponseMessage PaymentTokenOrPwdVerify([FromBody] PaymentTokenOrPwdVerifyReq verifyReq)
     {
          // The route is balance-payment-verify while the method and handler call are named
          // PaymentTokenOrPwdVerify. Clients must use the route name.
          return CrmHandler.PaymentTokenOrPwdVerify(verifyReq);
     }

     /// <summary>
     /// 获取餐厅信息
     /// </summary>
     /// <returns></returns>
     [HttpGet]
     [ActionName("branch-info")]
     public RespMessage<BranchInfoDTO> GetBranchInfo()
     {
          return CrmHandler.GetBranchInfo();
     }

     /// <summary>
     /// 修改手机账号
     /// </summary>
     /// <param name="modifyReq"></param>
     /// <returns></returns>
     [HttpPost]
     [ActionName("member-hardware-modify")]
     public ResponseMessage MemberHardwareModify([FromBody] MemberHardwareModifyReq modifyReq)
     {
          return CrmHandler.MemberHardwareModify(modifyReq);
     }

     /// <summary>
     /// 获取验证码
     /// </summary>
     /// <param name="command"></param>
     /// <returns></returns>
     [HttpPost]
     [ActionName("send-verify-code")]
     public RespMessage<object> SendVerifyCode(SendVerifyCodeCommand command)
     {
          // This call goes to AuthHandler. The command has no [FromBody], but [ApiController]
          // infers body binding for complex-type parameters, so it is still read from the JSON
          // body.
          return AuthHandler.SendVerifyCode(command);
     }

     /// <summary>
     /// 发送账单邮箱
     /// </summary>
     /// <param name="command"></param>
     /// <returns></returns>
     [HttpPost]
     [ActionName("send-order-email")]
     public ResponseMessage SendOrderEmail(SendOrderEmailCommand command)
     {
          // Binding works as for SendVerifyCode: the complex command is read from the body without
          // an explicit [FromBody].
          return CrmHandler.SendOrderEmail( command);
     }

     /// <summary>
     /// 调整积分
     /// </summary>
     /// <param name="command"></param>
     /// <returns></returns>
     [HttpPut]
     [ActionName("points-adjustment")]
     public ResponseMessage PointsAdjustment(PointsAdjustmentCommand command)
     {
          // The only PUT besides UpdateMember. The command comes from the body by [ApiController]
          // inference.
          return CrmHandler.PointsAdjustment( command);
     }
     
}
