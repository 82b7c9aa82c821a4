/*
 * Serves client devices with authentication, reference data, table locking, command polling and
 * table combination by forwarding each request to one of six injected facades. Lookups such as
 * tables, bookings, payments, machines, courses, parameters, languages, images and discount
 * schemas go mostly to DataQueryFacade and are wrapped in success envelopes. Locking, releasing
 * and combining tables, validating users and devices, and updating command status return the
 * facade's bool through ResponseMessage.BoolMessage. Locks are named by table number and a locker
 * name. A release can target one table, all sets under a locker name, or a list of requests. The
 * class keeps no state besides the injected facades.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Kangaroo.sync.Facade;
using Ralvario.Kangaroo.Sync.Service;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Data.Service.Domain.Enums;
using Ralvario.Quokka.DataModel;
using Ralvario.Quokka.DataModel.Data;
using Ralvario.Quokka.DataSync.Service;
using Ralvario.Quokka.Employee.Service.Application;
using Ralvario.Quokka.Facade;
using Ralvario.Quokka.Facade.Data;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Quokka.Facade.Employee;
using Ralvario.Quokka.Facade.General;
using Ralvario.Quokka.Facade.Order;
using Ralvario.Quokka.Facade.Request;
using Ralvario.Quokka.Facade.Response;
using Ralvario.Quokka.Online.Service.Dommain.OrderPendingSummary;
using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Quokka.Payment.Service.Application;
using Ralvario.Quokka.Payment.Service.Domain.Enums;
namespace Ralvario.Quokka.Handler
{
    /// <summary>
    /// 数据服务
    /// </summary>
    public class DataHandler : IRequestHandler
    {

        /// <summary>
        /// Thirteen of this handler's methods route through this facade. Like every property here,
        /// it stays null until Ninject's property injection sets it.
        /// </summary>
        [Ninject.Inject]
        public DataQueryFacade DataQueryFacade { get; set; }

        /// <summary>
        /// The property is named LicenseValidateFacade but typed LicenseFacade. Only
        /// ValidateClientDeviceID uses it.
        /// </summary>
        [Ninject.Inject]
        public LicenseFacade LicenseValidateFacade { get; set; }

        [Ninject.Inject]
        public AuthFacade AuthFacade { get; set; }

        /// <summary>
        /// Every table lock, release and lock check in this class goes through this facade, so the
        /// lock state lives behind it and not in the handler.
        /// </summary>
        [Ninject.Inject]
        public TableSetLockerFacade TableSetLockerFacade { get; set; }

        [Ninject.Inject]
        public CommandControlFacade CommandControlFacade { get; set; }

        /// <summary>
        /// 组合桌台服务API
        /// </summary>
        [Ninject.Inject]
        public TeamsOrderFacade TeamsOrderFacade { get; set; }



        /// <summary>
        /// 验证用户
        /// </summary>
        /// <param name="userPassReq"></param>
        /// <returns></returns>
        public ResponseMessage VaidUser(UserPassReq userPassReq) {

            // The credentials object goes to AuthFacade whole. Only the resulting bool comes back,
            // so no user details are returned to the caller.
            return ResponseMessage.BoolMessage(AuthFacade.ValidUser(userPassReq));
        }


        /// <summary>
        /// 获取客户简档
        /// </summary>
        /// <returns></returns>
        public RespMessage<ClientProfileDTO> GetClientProfile()
        {
            // The profile is wrapped as a success with no arguments passed, so which client it
            // describes is decided inside the facade.
            return RespMessage<ClientProfileDTO>.Success(DataQueryFacade.GetClientProfile());
        }

        /// <summary>
        /// 获取所有的桌台信息
        /// </summary>
        /// <returns></returns>
        public RespMessage<IEnumerable<TablePageDTO>> ListTableInfo()
        {
            return RespMessage<IEnumerable<TablePageDTO>>.Success(DataQueryFacade.ListTableInfo());
        }



        /// <summary>
        /// 获取桌台预约
        /// </summary>
        /// <param name="tableNo"></param>
        /// <returns></returns>
        public RespMessage<IEnumerable<TableBookingDTO>> ListBooking(string tableNo)
        {
            // Bookings for the given table number are fetched and wrapped. The handler does not
            // check or filter tableNo itself.
            return RespMessage<IEnumerable<TableBookingDTO>>.Success(DataQueryFacade.ListBooking(tableNo));
        }

        /// <summary>
        /// 查询代处理订单数量 及最近一条待下单订单时间（T0）
        /// </summary>
        /// <returns></returns>
        public RespMessage<OrderPendingSummaryDTO> OrderPendingSummary(string requestDateTime)
        {
            // The facade's envelope is returned directly, so the facade decides success or
            // failure. requestDateTime is passed on as an unparsed string.
            return DataQueryFacade.OrderPendingSummary(requestDateTime);
        }

        /// <summary>
        /// 查询所有的支付方式
        /// </summary>
        /// <returns></returns>
        public RespMessage<IEnumerable<PaymentMethodDTO>> ListPayments(SourceKindEnum? sourceKind)
        {
            // sourceKind is nullable and forwarded as it is, so a null reaches the facade
            // unchanged. The facade decides how a null affects the list.
            return RespMessage<IEnumerable<PaymentMethodDTO>>.Success(DataQueryFacade.ListPayments(sourceKind));
        }

        /// <summary>
        /// 查询所有机器列表
        /// </summary>
        /// <returns></returns>
        public RespMessage<IEnumerable<MachineDTO>> ListMatchines() {
            return RespMessage<IEnumerable<MachineDTO>>.Success(DataQueryFacade.ListMatchines());
        }

        /// <summary>
        /// 终端参数
        /// </summary>
        /// <param name="clientUniqueID">（必选）</param>
        /// <returns></returns>
        public RespMessage<TerminalResp> Terminal(string clientUniqueID, string productCode)
        {
            // clientUniqueID is documented as required, but no check happens here. Both ids are
            // forwarded, and the terminal settings come back wrapped.
            return RespMessage<TerminalResp>.Success(DataQueryFacade.Terminal(clientUniqueID, productCode));
        }

        /// <summary>
        /// 课程列表
        /// </summary>
        /// <returns></returns>
        public RespMessage<IEnumerable<Quokka.DataModel.Data.CourseSimpleDTO>> ListCourse()
        {

            return RespMessage<IEnumerable<Quokka.DataModel.Data.CourseSimpleDTO>>.Success(DataQueryFacade.ListCourse());

        }

        /// <summary>
        /// 验证机器授权KEY
        /// </summary>
        /// <param name="clientUniqueID"></param>
        /// <param name="machineType"></param>
        /// <returns></returns>
        public ResponseMessage ValidateClientDeviceID(string clientUniqueID, MachineTypeEnum machineType) {

            // The device id and machine type together decide the bool outcome, which is produced
            // by the license facade.
            return ResponseMessage.BoolMessage(LicenseValidateFacade.ValidateClientUniqueID(clientUniqueID, machineType));
        }

        /// <summary>
        /// 座位预占
        /// </summary>
        /// <param name="lockTableReq"></param>
        /// <returns></returns>
        public ResponseMessage LockTableSet(LockTableReq lockTableReq)
        {
            // Only TableNo and TableLockerName are read from the request and passed on. The locker
            // name names the holder of the lock being taken.
            return ResponseMessage.BoolMessage(TableSetLockerFacade.LockTableSet(lockTableReq.TableNo, lockTableReq.TableLockerName));
        }

        /// <summary>
        /// 座位占库释放
        /// </summary>
        /// <param name="releaseTableReq"></param>
        /// <returns></returns>
        public ResponseMessage ReleaseTableSet(ReleaseTableReq releaseTableReq) {

            // ForceRelease is passed together with the table number and locker name, so one call
            // covers both a normal release and a forced one. The facade's bool becomes the
            // response.
            return ResponseMessage.BoolMessage(TableSetLockerFacade.ReleaseTableSet(releaseTableReq.TableNo, releaseTableReq.TableLockerName, releaseTableReq.ForceRelease)) ; 
        }

        /// <summary>
        /// 释放机器占用的桌台
        /// </summary>
        /// <param name="tableLockerName"></param>
        /// <returns></returns>
        public ResponseMessage DeviceReleaseTableSet(string tableLockerName)
        {

            // No table number is given here, only the locker name. The facade decides from that
            // name alone which table sets to release.
            return ResponseMessage.BoolMessage(TableSetLockerFacade.ReleaseTableSetsByMachine(tableLockerName));
        }

        /// <summary>
        /// 参数查询
        /// </summary>
        /// <param name="paramType"></param>
        /// <returns></returns>
        public RespMessage<IEnumerable<SysParameterSimpleDTO>> ListByParamType(SysParamTypeEnum paramType)
        {
            return RespMessage<IEnumerable<SysParameterSimpleDTO>>.Success(DataQueryFacade.ListByParamType(paramType));
        }


        /// <summary>
        /// Langueage
        /// </summary>
        /// <returns></returns>
        public RespMessage<IEnumerable<LanguageDTO>> Languages() {

            return RespMessage<IEnumerable<LanguageDTO>>.Success(DataQueryFacade.Languages());
        }


        /// <summary>
        /// 座位预占
        /// </summary>
        /// <param name="tableReq"></param>
        /// <returns></returns>
        public ResponseMessage LockRalvarioTOTableSet(RalvarioTOLockTableReq tableReq)
        {
            // The whole request object is passed through, whereas LockTableSet unpacks its request
            // into separate arguments.
            return ResponseMessage.BoolMessage(TableSetLockerFacade.LockRalvarioTOTableSet(tableReq));
        }

        /// <summary>
        /// 座位占库释放
        /// </summary>
        /// <param name="tableReq"></param>
        /// <returns></returns>
        public ResponseMessage ReleaseRalvarioTOTableSet(IList<RalvarioTOReleaseTableReq> tableReq)
        {

            // Takes a list so that several tables can be released in one request. A single bool
            // covers the whole list, so the response cannot show which entry did not succeed.
            return ResponseMessage.BoolMessage(TableSetLockerFacade.ReleaseRalvarioTOTableSet(tableReq));
        }


        /// <summary>
        /// 通过类型查询系统参数并返回
        /// </summary>
        /// <param name="queryReq"></param>
        /// <returns></returns>
        public RespMessage<IEnumerable<SysParameterDTO>> GetSysParameterByType(SysParameterQueryReq queryReq)
        {
            // Takes a query request and returns full SysParameterDTO items. ListByParamType, by
            // contrast, takes only an enum and returns simple DTOs.
            return RespMessage<IEnumerable<SysParameterDTO>>.Success(DataQueryFacade.GetSysParameterByType(queryReq));

        }

        /// <summary>
        /// 检查桌台是否当前zii to 线占用
        /// </summary>
        /// <param name="tableNo"></param>
        /// <returns></returns>
        public RespMessage<TableLockedResultDTO> CheckRalvarioTOTableLocked(string tableNo)
        {
            // The facade answers with a bool about the table's lock state.
            bool lockTableInfo = TableSetLockerFacade.CheckRalvarioTOTableLocked(tableNo);

            // The bool is wrapped in a TableLockedResultDTO instead of being passed to
            // BoolMessage. An unlocked table is therefore a successful response with Locked false,
            // not a failure message.
            return RespMessage<TableLockedResultDTO>.Success(new TableLockedResultDTO
            {
                Locked = lockTableInfo
            });
        }

        /// <summary>
        /// 命令获取
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public RespMessage<IEnumerable<CommandControlDTO>> GetCommand(CommandTypeEnum type)
        {

            // Commands are fetched by type. Their status updates go back to the same facade
            // through UpdateCommandStatus.
            return RespMessage<IEnumerable<CommandControlDTO>>.Success(CommandControlFacade.GetCommand(type));
        }


        public ResponseMessage UpdateCommandStatus(UpdateCommandControlReq req)
        {
            // The facade's bool for the status change becomes the response, and nothing else from
            // the request is echoed back.
            return ResponseMessage.BoolMessage(CommandControlFacade.UpdateCommandStatus(req));
        }

        /// <summary>
        /// 组桌
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ResponseMessage TableCombination(TableCombinationReq req)
        {

            // Combining tables and releasing a combination both take TableCombinationReq, so one
            // request shape describes the tables in either direction.
            return ResponseMessage.BoolMessage(TeamsOrderFacade.TableCombination(req));
        }

        /// <summary>
        /// 释放组桌
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ResponseMessage TableReleaseCombination(TableCombinationReq req)
        {

            // The release goes to the same TeamsOrderFacade, and its bool becomes the response.
            return ResponseMessage.BoolMessage(TeamsOrderFacade.TableReleaseCombination(req));
        }

        /// <summary>
        /// 获取会员系统图片
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public RespMessage<MemberImageDTO> MemberImage(SysParamTypeEnum type)
        {

            // The same SysParamTypeEnum used for parameter lookups selects which member image the
            // facade returns here.
            return RespMessage<MemberImageDTO>.Success(DataQueryFacade.MemberImage(type));
        }

        /// <summary>
        /// 获取有效的折扣方案
        /// </summary>
        /// <returns></returns>
        public RespMessage<IEnumerable<DiscountSchemaDTO>> GetValidDiscountSchemas()
        {
            // No date, source or table filter is passed. Which schemas count as valid is decided
            // entirely inside the facade.
            return RespMessage<IEnumerable<DiscountSchemaDTO>>.Success(DataQueryFacade.GetValidDiscountSchemas());
        }
    }
}
