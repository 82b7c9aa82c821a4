/*
 * Serves shop reference data and table operations under api/data, each action naming its own
 * sub-path in its Http attribute. Most actions forward to DataHandler, resolved from the Ninject
 * kernel, and return its response as is. A few do work first. ListPayments maps an optional query
 * number onto SourceKindEnum, Terminal reads a productcode request header through the injected
 * IHttpContextAccessor, and GetCheckPayFailLicense goes to MachineService instead of DataHandler.
 * Table locking and releasing come in plain, device and RalvarioTO forms, each a separate POST,
 * and GET and POST on "commands" read and update the same command records.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Data.Service.Application.Impl;
using Ralvario.Quokka.Data.Service.Domain.Dtos;
using Ralvario.Quokka.Data.Service.Domain.Enums;
using Ralvario.Quokka.DataModel.Data;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Quokka.Facade.Request;
using Ralvario.Quokka.Facade.Response;
using Ralvario.Quokka.Handler;
using Ralvario.Quokka.Online.Service.Dommain.OrderPendingSummary;

namespace Ralvario.Quokka.Api.Controllers;

/// <summary>
/// 系统资料查询
/// </summary>
[Route("api/data")]
[ApiController]
[AllowAnonymous]
public class DataController : AbstractController
{
    /// <summary>
    /// Resolved from the kernel on every read, not stored, so each request gets whatever instance
    /// the kernel binding yields.
    /// </summary>
    private DataHandler DataHandler => StaticUtility.Kernel.Get<DataHandler>();
    /// <summary>
    /// Read only by GetCheckPayFailLicense.
    /// </summary>
    private MachineService MachineService => StaticUtility.Kernel.Get<MachineService>();

    /// <summary>
    /// Supplied by dependency injection in the constructor. Only Terminal reads it, to reach the
    /// current request's headers.
    /// </summary>
    private IHttpContextAccessor _accessor;

    public DataController(IHttpContextAccessor accessor)
    {
        _accessor = accessor;
    }

    /// <summary>
    /// 用户验证
    /// </summary>
    /// <param name="userPassReq"></param>
    /// <returns></returns>
    [HttpPost("user-valid")]
    public ResponseMessage VaidUser([FromBody] UserPassReq userPassReq)
    {
        // Nothing is checked here; the handler's ResponseMessage alone tells whether the user and
        // password passed.
        return DataHandler.VaidUser(userPassReq);
    }

    /// <summary>
    /// 获取URL指定的终端客户端信息
    /// </summary>
    /// <returns></returns>
    [HttpGet("profile")]
    public RespMessage<ClientProfileDTO> GetClientProfile()
    {
        // Takes no arguments, so it is left to the handler to identify the client from the
        // request.
        return DataHandler.GetClientProfile();
    }

    /// <summary>
    /// 获取所有桌台列表
    /// </summary>
    /// <returns></returns>
    [HttpGet("table-pages")]
    public RespMessage<IEnumerable<TablePageDTO>> ListTableInfo()
    {
        return DataHandler.ListTableInfo();
    }
    
    /// <summary>
    /// 获取桌台预订列表
    /// </summary>
    /// <param name="tableNo"></param>
    /// <returns></returns>
    [HttpGet("table-booking-list")]
    public RespMessage<IEnumerable<TableBookingDTO>> ListBooking(string tableNo)
    {
        // tableNo is a simple type without [FromBody], so it comes from the query string and is
        // null when absent.
        return DataHandler.ListBooking(tableNo)  ;
    }
    
    /// <summary>
    /// 获取订单报表汇总
    /// </summary>
    /// <param name="requestDateTime"></param>
    /// <returns></returns>
    [HttpGet("OrderPendingSummary")]
    public RespMessage<OrderPendingSummaryDTO> OrderPendingSummary(string requestDateTime)
    {
        // The date arrives as a raw string, and parsing or rejecting it is left to the handler.
        return DataHandler.OrderPendingSummary(requestDateTime);
    }

    /// <summary>
    /// 获取所有的付款方式
    /// </summary>
    /// <param name="sourceKind"> 支付类型：1=店内；2=线上</param>
    /// <returns></returns>
    [HttpGet("payments")]
    public RespMessage<IEnumerable<PaymentMethodDTO>> ListPayments(int? sourceKind = null)
    {
        // When the caller sends no sourceKind, default gives the enum's zero value, and that value
        // is passed on.
        SourceKindEnum source = default;
        if (sourceKind != null)
        {
            // The cast accepts any int without checking it against the enum's members. For
            // example, sourceKind=2 becomes (SourceKindEnum)2, and any other number is passed on
            // the same way.
            source = (SourceKindEnum)sourceKind;
        }

        return DataHandler.ListPayments(source);
    }

    /// <summary>
    ///  获取所有的终端机
    /// </summary>
    /// <returns></returns>
    [HttpGet("machines")]
    public RespMessage<IEnumerable<MachineDTO>> ListMatchines()
    {
        return DataHandler.ListMatchines();
    }
    
    /// <summary>
    /// Has no doc comment. It answers GET api/data/terminal, with clientUniqueID taken from the
    /// query string.
    /// </summary>
    [HttpGet("terminal")]
    public RespMessage<TerminalResp> Terminal(string clientUniqueID)
    {
        // HttpContext is read through the accessor for the current request. The action's own
        // Request would give the same headers.
        var accessor = _accessor.HttpContext;
        string productCode = string.Empty;
        // ASP.NET Core header lookup ignores case, so ProductCode also matches. Without the
        // header, productCode stays an empty string.
        if (accessor.Request.Headers.TryGetValue("productcode", out var _productCode))
        {
            // A header may carry several values, and only the first one is used.
            productCode = _productCode.First();// 读取该列头的第一个元素数值
        }
        return DataHandler.Terminal(clientUniqueID, productCode);
    }
    
    /// <summary>
    /// Has no doc comment. It answers GET api/data/course and returns the handler's list unchanged.
    /// </summary>
    [HttpGet("course")]
    public RespMessage<IEnumerable<CourseSimpleDTO>> ListCourse()
    {
        return DataHandler.ListCourse();
    }
    
    /// <summary>
    /// 锁定桌台
    /// </summary>
    /// <param name="lockTableReq"></param>
    /// <returns></returns>
    [HttpPost("lock-tables")]
    public ResponseMessage LockTableSet([FromBody]  LockTableReq lockTableReq)
    {
        // The whole lock request comes from the JSON body, and the handler's ResponseMessage
        // reports whether the lock took.
        return DataHandler.LockTableSet(lockTableReq)  ;
    }
    /// <summary>
    /// 释放桌台
    /// </summary>
    /// <param name="releaseTableReq"></param>
    /// <returns></returns>
    [HttpPost("release-tables")]
    public ResponseMessage ReleaseTableSet( [FromBody] ReleaseTableReq releaseTableReq)
    {
        return DataHandler.ReleaseTableSet(releaseTableReq);
    }
    
    /// <summary>
    /// 释放设备锁定桌台
    /// </summary>
    /// <param name="tableLockerName"></param>
    /// <returns></returns>
    [HttpPost("device-release-tables")]
    public ResponseMessage DeviceReleaseTableSet(string tableLockerName)
    {
        // tableLockerName is a simple type without [FromBody], so it is read from the query string
        // even though the verb is POST.
        return DataHandler.DeviceReleaseTableSet(tableLockerName);
    }

    /// <summary>
    /// 获取系统参数
    /// </summary>
    /// <param name="paramType"></param>
    /// <returns></returns>
    [HttpGet("parameters/{paramType}")]
    public RespMessage<IEnumerable<SysParameterSimpleDTO>> ListType(SysParamTypeEnum paramType)
    {
        // paramType comes from the path segment, and enum binding accepts either a member name or
        // its number.
        return DataHandler.ListByParamType(paramType);
    }
    
    /// <summary>
    /// 获取支持的语言
    /// </summary>
    /// <returns></returns>
    [HttpGet("languages")]
    public RespMessage<IEnumerable<LanguageDTO>> Languages()
    {
        return DataHandler.Languages();
    }

    /// <summary>
    /// RalvarioPOS请求锁定桌台
    /// </summary>
    /// <param name="tableReq"></param>
    /// <returns></returns>
    [HttpPost("lock-ziito-tables")]
    public ResponseMessage LockRalvarioTOTableSet([FromBody] RalvarioTOLockTableReq tableReq)
    {
        // The route says ziito while the request type and handler method say RalvarioTO. Clients
        // must call lock-ziito-tables.
        return DataHandler.LockRalvarioTOTableSet(tableReq);
    }

    /// <summary>
    /// 释放多个桌台
    /// </summary>
    /// <param name="tableReq"></param>
    /// <returns></returns>
    [HttpPost("release-ziito-tables")]
    public ResponseMessage ReleaseRalvarioTOTableSet(IList<RalvarioTOReleaseTableReq> tableReq)
    {
        // Takes a list, and [ApiController] binds IList from the body, so the request must be a
        // JSON array.
        return DataHandler.ReleaseRalvarioTOTableSet(tableReq);
    }

    /// <summary>
    /// 获取系统参数
    /// </summary>
    /// <param name="queryReq"></param>
    /// <returns></returns>
    [HttpPost("system-parameters")]
    public RespMessage<IEnumerable<SysParameterDTO>> GetSysParameterByType([FromBody] SysParameterQueryReq queryReq)
    {
        // Unlike parameters/{paramType}, the query criteria arrive as a POST body and full
        // SysParameterDTOs are returned.
        return DataHandler.GetSysParameterByType(queryReq);
    }
    
    /// <summary>
    /// 根据桌台返回用餐区分类
    /// </summary>
    /// <param name="tableNo"></param>
    /// <returns></returns>
    [HttpGet("check-ziito-table-locked")]
    public RespMessage<TableLockedResultDTO> CheckRalvarioTOTableLocked(string tableNo)
    {
        // The table number comes from the query string. The handler returns the lock result as a
        // TableLockedResultDTO.
        return DataHandler.CheckRalvarioTOTableLocked(tableNo);
    }

    /// <summary>
    /// 获取GRPC相关的动作
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    [HttpGet("commands")]
    public RespMessage<IEnumerable<CommandControlDTO>> GetCommand(CommandTypeEnum type)
    {
        // Shares the "commands" path with UpdateCommandStatus; the HTTP verb decides which runs.
        // type comes from the query string.
        return DataHandler.GetCommand(type);
    }

    /// <summary>
    /// 更改GRPC相关的动作状态
    /// </summary>
    [HttpPost("commands")]
    public ResponseMessage UpdateCommandStatus([FromBody] UpdateCommandControlReq req)
    {
        // The body carries the command to update, and the handler's ResponseMessage reports
        // whether it changed.
        return DataHandler.UpdateCommandStatus(req);
    }
    
    
    /// <summary>
    /// 合枱
    /// </summary>
    [HttpPost("table-combination")]
    public ResponseMessage TableCombination([FromBody] TableCombinationReq req)
    {
        // Combining and releasing take the same TableCombinationReq shape, so the route alone
        // decides which operation runs.
        return DataHandler.TableCombination(req);
    }
    
    /// <summary>
    /// 释放多餐枱台
    /// </summary>
    [HttpPost("table-release-combination")]
    public ResponseMessage TableReleaseCombination([FromBody] TableCombinationReq req)
    {
        // Uses the same request type as TableCombination, sent to the release route.
        return DataHandler.TableReleaseCombination(req);
    }
    
    /// <summary>
    /// 获取会员中心配置的页面的所有图片列表
    /// </summary>
    [HttpGet("member-image")]
    public RespMessage<MemberImageDTO> MemberImage(SysParamTypeEnum type)
    {
        // type is read from the query string and passed through as a SysParamTypeEnum.
        return DataHandler.MemberImage(type);
    }
    /// <summary>
    /// ///获取可用折扣方案
    /// </summary>
    /// <returns></returns>
    [HttpGet("discount-schemas")]
    public RespMessage<IEnumerable<DiscountSchemaDTO>> GetDiscountSchemas()
    {
        // Calls GetValidDiscountSchemas, so the handler's own selection decides which schemas
        // appear.
        return DataHandler.GetValidDiscountSchemas();
    }
    
    /// <summary>
    /// 机密支付失败相关提醒
    /// </summary>
    /// <returns></returns>
    [HttpGet("license-pay-fail-notify")]
    public RespMessage<CheckPayFailProductResponse> GetCheckPayFailLicense()
    {
        // The one action served by MachineService rather than DataHandler.
        return MachineService.GetCheckPayFailLicense();
    }
}
