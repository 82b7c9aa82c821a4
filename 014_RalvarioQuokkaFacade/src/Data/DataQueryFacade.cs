/*
 * Answers read-only queries for client devices. It pulls settings, floor-plan tables, orders,
 * bookings, payment methods, machines, pictures and system parameters from injected services and
 * repositories, then shapes them into DTOs. Ninject fills the dependencies through [Inject]
 * property injection, so the facade has to come from the kernel before any method runs. Several
 * methods combine sources: the table view merges table pages, table sets, unpaid orders, bookings
 * and the cached profile root, and the terminal query combines machine binding, EFTPOS pairing and
 * menu groups. Switches stored as system parameters, such as the course and counter-payment flags,
 * decide whether parts of a result are filled.
 */
using Ninject;
using Ninject.Parameters;

using System;

using System.Globalization;
using System.Collections.Generic;
using System.Linq;


using ICSharpCode.SharpZipLib.Zip;

using Ralvario.Quokka.Facade.Dtos;

using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Infrastructure.Common.Entities;

using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Facade.Response;

using Ralvario.Quokka.Data.Service.Domain.Repository;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Enums;
using Ralvario.Quokka.Data.Service.Domain.Service;

using Ralvario.Quokka.Data.Service.Application;

using Ralvario.Quokka.Facade.Payment;
using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Repository;

using Ralvario.Quokka.Online.Service.Application;

using Ralvario.Quokka.Payment.Service.Application;

using Ralvario.Quokka.Product.Service.Application;
using Ralvario.Quokka.Product.Service.Domain.Repository;



using Ralvario.Quokka.Employee.Service.Application;

using Ralvario.Quokka.Admin.Facade;

using Ralvario.Quokka.DataModel.Data;

using Ralvario.Quokka.Common.Config;

namespace Ralvario.Quokka.Facade.Data
{
    /// <summary>
    /// Holds no state beyond its injected dependencies, so each call reads the services again.
    /// Profile settings used for tables, payments and terminals come from the profile service's
    /// root cache.
    /// </summary>
    public class DataQueryFacade
    {
        /// <summary>
        /// Ninject sets properties marked [Inject] after construction. An instance created with new
        /// leaves them null, and queries would then throw on first use.
        /// </summary>
        [Inject]
        public EftActivityFacade EftActivityFacade { get; set; }


        [Inject]
        public ITableSetService TableSetService { get; set; }

        [Inject]
        public ITablePageService TablePageService { get; set; }

        [Inject]
        public IBookTableService BookTableService { get; set; }

        [Inject]
        public IMachineService MachineService { get; set; }

        [Inject]
        public ICourseService CourseService { get; set; }

        [Inject]
        public IPaymentMethodService PaymentMethodService { get; set; }

        [Inject]
        public IProfileService ProfileService { get; set; }


        /// <summary>
        /// Supplies the unpaid table orders and the booking lists that the table view and booking
        /// queries lay over the floor plan.
        /// </summary>
        [Inject]
        public OrderACLFacade OrderACLFacade { get; set; }



        [Inject]
        public IPictureMetaService PictureMetaService { get; set; }

        [Inject]
        public IEftMachinePairService EftMachinePairService { get; set; }

        [Inject]
        public IMenuGroupService MenuGroupService { get; set; }

        [Inject]
        public ISysParameterService SysParameterService { get; set; }

        [Inject]
        public ISpecialDayService SpecialDayService { get; set; }

        [Inject]
        public IDiscountSchemaService DiscountSchemaService { get; set; }


        [Inject]
        public IChargeScopeService ChargeScopeService { get; set; }

        [Inject]
        public IOrganizationSettingService OrganizationSettingService { get; set; }

        /// <summary>
        /// Read by GetClientProfile for the cloud-menu switch and for whether the cloud menu may be
        /// edited.
        /// </summary>
        [Inject]
        public ICloudMenuSyncRepository CloudMenuSyncRepository { get; set; }



        /// <summary>
        /// Used by ListTableInfo to load the items of each table's earliest unpaid order.
        /// </summary>
        [Inject]
        public IOrderItemRepository OrderItemRepository { get; set; }


        /// <summary>
        /// Builds the client profile from the first stored profile. It then adds request identity,
        /// special days, organisation currency settings, charge scopes and cloud-menu flags, and
        /// each later step overwrites only the fields it sets.
        /// </summary>
        public ClientProfileDTO GetClientProfile()
        {
            // Only the first profile returned is used. When none exists or mapping gives null, an
            // empty DTO is created so the later steps still have an object to fill.
            var profile = ProfileService.ListAll(false).FirstOrDefault().Mapper<Profile, ClientProfileDTO>();
            if (profile == null)
            {
                profile = new ClientProfileDTO();
            }

            // Merchant, branch and token are copied only when the request context has a merchant;
            // otherwise they keep the mapped values.
            if (RequestContext.MerchantId != null)
            {
                profile.MerchantId = RequestContext.MerchantId;

                profile.BranchId = RequestContext.BranchId;

                profile.Token = RequestContext.GetCurrentSystemToken();
            }



            // Special days are loaded only when the profile enables them; otherwise SpecialDays
            // keeps its mapped value.
            if (profile.EnableSpecialDay)
            {
                var specialDayDtos = SpecialDayService.ListAll(false).MapperList<SpecialDay, SpecialDayDTO>();

                foreach (var specialDay in specialDayDtos)
                {
                    // The end date is a string. Appending the last second of the day makes a
                    // date-only end such as D read as D 23:59:59, so the whole final day counts.
                    specialDay.SpecialEndDate += " 23:59:59";
                }

                profile.SpecialDays = specialDayDtos;
            }



            // Looked up with the request context's branch and merchant even when the merchant
            // check above failed. A missing setting leaves currency, ISO codes, HideVoid and
            // ConfigType untouched.
            var setting = OrganizationSettingService.GetById(RequestContext.BranchId, RequestContext.MerchantId);
            if (setting != null)
            {
                profile.Currency = setting.Currency;
                profile.Iso2 = setting.Iso2;
                profile.Iso3 = setting.Iso3;
                profile.CurrencySign = FormatHelper.LocalSystemCurrency();

                // This method only ever sets HideVoid to true, for merchants in the constant list.
                // For other merchants it keeps the mapped value.
                if (QuokkaConstants.hideVoidMerchants.Contains(RequestContext.MerchantId))
                {
                    profile.HideVoid = true;
                }

                profile.ConfigType = setting.ConfigType;
            }


            var chargeScopes = ChargeScopeService.ListAll(false);
            // Charge scopes are assigned only when at least one exists, so an empty result leaves
            // the mapped ChargeScopes as it was.
            if (chargeScopes != null && chargeScopes.Any())
            {
                profile.ChargeScopes = chargeScopes.MapperList<ChargeScope, ChargeScopeDTO>();
            }

            // Both values are read on every call, and the flag and the menu's modify permission
            // are copied straight onto the profile.
            var enableCloudMenu = CloudMenuSyncRepository.EnableCloudMenu();
            var menu = CloudMenuSyncRepository.GetMenu();

            profile.EnableCloudMenu = enableCloudMenu;
            profile.CanModifyCloudMenu = menu.CanModifyCloudMenu;

            return profile;
        }




        /// <summary>
        ///  获取pageflags
        /// </summary>
        /// <returns></returns>
        public IEnumerable<TablePageDTO> ListTableInfo()
        {

            // Loads all pages, table sets and unpaid table orders once, then matches them in
            // memory for each table below.
            var tablePages = TablePageService.ListAll(false);

            var tablesets = TableSetService.ListAll(false);

            var unpaidTableOrders = OrderACLFacade.ListUnpaidTableOrders();

            // Picks the booking station from the local time of day: before 11:00 gives 2, from
            // 11:00 to before 17:00 gives 1, and from 17:00 on gives 0, so 14:30 gives 1. Parsing
            // a time-only string yields today's date at that time.
            int station = 0;

            if (DateUtils.LocalTime < System.Convert.ToDateTime("11:00"))
            {
                station = 2;
            }
            else if (DateUtils.LocalTime < System.Convert.ToDateTime("17:00"))
            {
                station = 1;
            }

            var unPaidBookingTables = OrderACLFacade.ListBookingTableSets(station);



            // The cached profile root supplies the minimum-charge kind, the table time limit and
            // the table-status setting used for every table.
            var profile = ProfileService.GetProfileRootCache();



            IList<TablePageDTO> dtos = new List<TablePageDTO>();
            // A page enters the result only if at least one table set points at it through
            // PageFlag; pages with no table sets are dropped.
            foreach (var tablePage in tablePages)
            {
                var tablePageDTO = tablePage.Mapper<TablePage, TablePageDTO>();

                var tableSets = tablesets
                    .Where(x => x.PageFlag == tablePage.PageNo)
                    .ToList();
                if (tableSets.Count() != 0)
                {
                    // 找出多个TableSet的XY最小值，这两个值，分别作为按钮Ｘ，Y偏移值，用于TablePage的布局
                    var minX = tableSets.Min(x => x.ButtonX);
                    var minY = tableSets.Min(x => x.ButtonY);

                    foreach (var tableset in tableSets)
                    {
                        var tableSetDTO = tableset.Mapper<TableSet, TableSetDTO>();


                        // A stored shape of dt is sent to the client as ct; other shapes pass
                        // through unchanged.
                        if (tableset.ButtonShape == ButtonShapeEnum.dt)
                        {
                            tableSetDTO.ButtonShape = ButtonShapeEnum.ct;
                        }


                        // Example: buttons at X 120 and 200 with minX 120 end up at 0 and 80, so
                        // the leftmost button sits at the page edge.
                        tableSetDTO.ButtonX = tableSetDTO.ButtonX - minX;
                        tableSetDTO.ButtonY = tableSetDTO.ButtonY - minY;

                        var displayDesc = tableset.Description;

                        // When the minimum-charge kind is 2 and the table's minimum is at least
                        // 0.01, a second line is added. A description T5 with a minimum of 50
                        // becomes T5, a carriage return, the currency sign and 50.
                        if (profile.GeneralInfo.MinimumChargeKind == 2 &&
                            tableset.MinimumChargePerTable >= (decimal)0.01)
                        {
                            displayDesc += "\r"
                                 + FormatHelper.LocalSystemCurrency()
                                 + tableset.MinimumChargePerTable.ToString();
                        }

                        // An order belongs to the table by table number, or by team number when
                        // both the order and the table carry a non-empty one, so tables in the
                        // same team share orders. This is a deferred query, run again by each
                        // Count and OrderBy below.
                        var orders = unpaidTableOrders.Where(x => x.TableNo == tableset.TableNo
                        || (!string.IsNullOrEmpty(x.TeamNo) && !string.IsNullOrEmpty(tableset.TeamNo) && x.TeamNo == tableset.TeamNo)
                        );

                        bool hasOrder = false;
                        decimal receivableAmount = 0m;
                        // More than one matching order marks the table as multi-order. The flag is
                        // also passed to the color rule and stops the printed-star prefix.
                        var multiOrderForTable = orders != null && orders.Count() > 1;
                        tableSetDTO.MultiOrderForTable = multiOrderForTable;


                        if (orders != null && orders.Count() > 0)
                        {
                            // The earliest order by OrderDate represents the table: its number,
                            // amount due and time limit are shown even when other orders exist.
                            var order = orders.OrderBy(x => x.OrderDate).FirstOrDefault();

                            tableSetDTO.OrderNo = order.OrderNo;
                            // A star in front of the description marks a printed order. It is
                            // shown only when that order is the table's sole order.
                            if (order.OrderPrinted && !multiOrderForTable)
                            {
                                displayDesc = "*" + displayDesc;
                            }




                            hasOrder = true;
                            receivableAmount = order.SaleReceivableAmount;

                            tableSetDTO.MainTableNo = order.OrderNo;
                            // The table time ends TableTimeLimit minutes after the order date, so
                            // a 12:00 order with a limit of 90 gives 13:30.
                            tableSetDTO.TableTimeUntil = order.OrderDate.AddMinutes(profile.BranchInfo.TableTimeLimit);

                            var items = OrderItemRepository.ListByParentId(order.OrderNo).ToList();
                            if (items != null && items.Count() > 0)
                            {
                                // An item counts as unprinted when its course has not been sent
                                // and it is not voided. One such item is enough to set the flag.
                                tableSetDTO.HasUnprintedItems = items.Any(item => !item.CourseSendFlag && !item.VoidFlag);
                            }
                            else
                            {
                                tableSetDTO.HasUnprintedItems = false;
                            }
                        }


                        var hasBookOrder = false;
                        // A booking covers this table when its TableNo is a comma-separated list
                        // that contains the table number, or equals it exactly. A booking for
                        // A1,A2 reserves both A1 and A2.
                        if (unPaidBookingTables.Any(x => x.TableNo.Contains(",") && x.TableNo.Split(new[] { ',' }, StringSplitOptions.None).Any(y => tableSetDTO.TableNo == y) || (x.TableNo == tableSetDTO.TableNo)))
                        {
                            hasBookOrder = true;
                        }
                        tableSetDTO.ReserveFlag = hasBookOrder;



                        tableSetDTO.DisplayDesc = displayDesc;

                        // The color depends on the booking, whether an order exists, the amount
                        // due, the table-status setting and the multi-order flag, so all of these
                        // must be settled before this call.
                        tableSetDTO.BackColor = Ralvario.Quokka.Data.Service.Domain.Service.TableColorRule.GetTableColor(tableset, hasBookOrder, hasOrder, receivableAmount, profile.GeneralInfo.CheckTableStatus, multiOrderForTable);

                        tablePageDTO.AddTableSet(tableSetDTO);
                    }
                    dtos.Add(tablePageDTO);
                }
            }

            return dtos;

        }




        /// <summary>
        /// Filters stored payment methods by EFTPOS link type and by source. POS gets self-pad
        /// methods plus an optional counter entry; any other source, including null, gets cashier
        /// methods.
        /// </summary>
        public IEnumerable<PaymentMethodDTO> ListPayments(SourceKindEnum? sourceKind)
        {
            var payments = PaymentMethodService.ListAll(false);

            var synProfile = ProfileService.GetProfileRootCache();

            // With no EFTPOS link, methods tied to the EFTPOS device are dropped for every source.
            if (synProfile.GeneralInfo.LinkEFTPOSType == EFTPOSTypeEnum.None)
            {
                payments = payments.Where(x => x.LinkToDevice != LinkToDeviceEnum.EFTPOS).ToList();
            }



            if (sourceKind != null && sourceKind == SourceKindEnum.POS)
            {
                // Outside the QA environment, POS also loses EFTPOS-device methods when the link
                // type is OldSPI; in QA they stay.
                if (Ralvario.Infrastructure.Common.Config.StaticConfig.Environment != Ralvario.Infrastructure.Common.Config.RunEnvironmentTypeEnum.QA)
                {
                    if (synProfile.GeneralInfo.LinkEFTPOSType == EFTPOSTypeEnum.OldSPI)
                    {
                        payments = payments.Where(x => x.LinkToDevice != LinkToDeviceEnum.EFTPOS).ToList();
                    }
                }

                // MOTO EFTPOS methods are left out of the self-pad list even when they support
                // self-pad.
                var dtos = payments.Where(x => x.SupportSelfPad && !x.IsMotoEFTPOS()).MapperList<PaymentMethod, PaymentMethodDTO>();

                // The counter entry is built here and is not a stored payment method. It is added
                // only when COUNTER_PAYMENT_ENABLED exists and reads true, and it carries no
                // surcharge and no device link.
                var counterSetting = SysParameterService.GetById("COUNTER_PAYMENT_ENABLED");
                if (counterSetting != null && counterSetting.GetBooleanValue())
                {
                    var counterPaymentDto = new PaymentMethodDTO
                    {
                        Code = "Counter",
                        Payment = "Pay at Counter",
                        ShowOnList = true,
                        SurchargeRate = 0,
                        EFTPOSPayment = false,
                        LinkToDevice = LinkToDeviceEnum.NONE,
                        CounterPayment = true
                    };

                    dtos.Add(counterPaymentDto);
                }

                return dtos;
            }
            else
            {
                return payments.Where(x => x.SupportCasher).MapperList<PaymentMethod, PaymentMethodDTO>();
            }
        }

        /// <summary>
        /// Returns the pictures whose meta type number equals metaType. For the value 7, only the
        /// first match is kept when several exist, so the caller gets at most one.
        /// </summary>
        public IEnumerable<PictureMetaDTO> ListPictureMeta(int metaType)
        {

            var result = PictureMetaService.ListAll(false)
                .Where(x => (int)x.MetaType == metaType);


            if (result != null && result.Count() > 1 && metaType == 7)
            {
                result = result.Take<PictureMeta>(1);
            }

            IList<PictureMetaDTO> list = new List<PictureMetaDTO>();

            foreach (var meta in result)
            {
                var dto = meta.Mapper<PictureMeta, PictureMetaDTO>();

                list.Add(dto);
            }


            return list;



        }

        /// <summary>
        /// Returns an empty string, not null, when the id is unknown, so callers must check for
        /// empty.
        /// </summary>
        public string GetPictureMetaLocalPath(string metaId)
        {
            var dbmeta = PictureMetaService.GetById(metaId);
            if (dbmeta == null)
            {
                return "";
            }

            return dbmeta.PicturePath;
        }

        /// <summary>
        /// Returns enabled machines as DTOs. ListAllMatchines below applies the same filter but
        /// returns the entities themselves.
        /// </summary>
        public IEnumerable<MachineDTO> ListMatchines()
        {
            return MachineService
                .ListAll(false).Where(p => !p.Disabled)
                .MapperList<Machine, MachineDTO>();
        }

        public IEnumerable<Machine> ListAllMatchines()
        {
            return MachineService
                .ListAll(false).Where(p => !p.Disabled);
        }

        /// <summary>
        /// Courses are returned only when the COURSE_ENABLED parameter exists and reads true;
        /// otherwise the result is a new empty list.
        /// </summary>
        public IEnumerable<CourseSimpleDTO> ListCourse()
        {
            var param = SysParameterService.GetById("COURSE_ENABLED");
            if (param != null && param.GetBooleanValue())
            {
                return CourseService.ListAll(false)
                .MapperList<Course, CourseSimpleDTO>();
            }

            return new List<CourseSimpleDTO>();
        }

        public IEnumerable<SysParameterSimpleDTO> ListByParamType(DataModel.Data.SysParamTypeEnum paramType)
        {
            return SysParameterService.ListByParamType(paramType).MapperList<SysParameter, SysParameterSimpleDTO>();
        }

        /// <summary>
        /// A language is offered when its code appears as the value of some MultiLanguageCond
        /// parameter. Each match becomes a DTO with the code as culture name and the value as
        /// display name.
        /// </summary>
        public IEnumerable<LanguageDTO> Languages()
        {
            var langs = SysParameterService.ListByParamType(SysParamTypeEnum.Languages);
            var condValueList = SysParameterService.ListByParamType(SysParamTypeEnum.MultiLanguageCond);
            var dtos = langs.Where(x => condValueList.Any(y => y.ParamValue == x.ParamCode)).Select(x => new LanguageDTO() { CultureName = x.ParamCode, LanguageName = x.ParamValue }).ToList();

            // With no condition match, the result falls back to the stored languages with codes en
            // and zh. If neither is stored, the list is empty.
            if (dtos.Count == 0)
            {
                dtos = langs.Where(x => x.ParamCode == "en" || x.ParamCode == "zh").Select(x => new LanguageDTO() { CultureName = x.ParamCode, LanguageName = x.ParamValue }).ToList();
            }

            return dtos;
        }



        /// <summary>
        /// Lists machines of the product's type for a client device, describes EFTPOS pairing for
        /// up to two link slots, and attaches all menu groups.
        /// </summary>
        public TerminalResp Terminal(string clientUniqueID, string productCode)
        {
            var machineType = MachineProductConvert.ToMachineType(productCode);

            var machines = MachineService
                .ListAll(false)
                .Where(p => !p.Disabled);

            var resp = new TerminalResp();

            // First looks for enabled machines of this type already bound to this client id; each
            // of these has Binded true.
            var machineList = machines
                .Where(p => !p.Disabled && p.ClientUniqueID == clientUniqueID && p.MachineType == machineType)
                .Select(x => new TerminalMachineResp()
                {
                    MachineID = x.MachineID,
                    Binded = x.ClientUniqueID == clientUniqueID,
                })
                .ToList();

            if (machineList != null && machineList.Count > 0)
            {
                resp.MachineList = machineList;
            }
            else
            {
                // When none is bound, offers the enabled machines of this type that have no client
                // id instead.
                resp.MachineList = machines
                    .Where(p => !p.Disabled && string.IsNullOrEmpty(p.ClientUniqueID) && p.MachineType == machineType)
                    .Select(x => new TerminalMachineResp()
                    {
                        MachineID = x.MachineID,
                        Binded = x.ClientUniqueID == clientUniqueID,
                    }).ToList();
            }


            var profile = ProfileService.GetProfileRootCache();

            if (profile.GeneralInfo.LinkEFTPOSType != EFTPOSTypeEnum.None)
            {
                // Pairing is looked up on machineList, which holds only the bound machines, not on
                // resp.MachineList. After the fallback it is empty, so the description becomes NOT
                // INIT.
                var machineMatched = machineList.Where(c => c.Binded).FirstOrDefault();

                if (machineMatched != null)
                {
                    var paymentMethods = PaymentMethodService.ListAll(false);

                    // Pairing is read only when some payment method uses the EFTPOS device. If
                    // none does, EFTPOSDescription stays unset even though a machine is bound.
                    if (paymentMethods.Any(x => x.LinkToDevice == LinkToDeviceEnum.EFTPOS))
                    {
                        // Argument 1 pairs with the first link type; the block below repeats this
                        // with 2 and the EFTPOS2 device.
                        var machinePairResp = EftActivityFacade.GetMachinePairResp(machineMatched.MachineID, 1);
                        if (machinePairResp != null)
                        {
                            resp.EFTPOSDescription = machinePairResp.GetPairDescription();
                        }
                        else
                        {
                            resp.EFTPOSDescription = "NOT SET";
                        }
                    }
                }
                else
                {
                    resp.EFTPOSDescription = "NOT INIT";
                }

                resp.LinkEFTPOSTypeDesc1 = GetDescByLinkEFTPOSType(profile.GeneralInfo.LinkEFTPOSType);
            }

            // Same steps as the first slot, filling the second set of description fields on their
            // own, so either slot can be set without the other.
            if (profile.GeneralInfo.LinkEFTPOSType2 != EFTPOSTypeEnum.None)
            {
                var machineMatched = machineList.Where(c => c.Binded).FirstOrDefault();
                if (machineMatched != null)
                {
                    var paymentMethods = PaymentMethodService.ListAll(false);
                    if (paymentMethods.Any(x => x.LinkToDevice == LinkToDeviceEnum.EFTPOS2))
                    {
                        var machinePairResp = EftActivityFacade.GetMachinePairResp(machineMatched.MachineID, 2);
                        if (machinePairResp != null)
                        {
                            resp.EFTPOSDescription2 = machinePairResp.GetPairDescription();
                        }
                        else
                        {
                            resp.EFTPOSDescription2 = "NOT SET";
                        }
                    }
                }
                else
                {
                    resp.EFTPOSDescription2 = "NOT INIT";
                }

                resp.LinkEFTPOSTypeDesc2 = GetDescByLinkEFTPOSType(profile.GeneralInfo.LinkEFTPOSType2);
            }

            // Menu groups are attached whatever the machine and EFTPOS results were.
            var menuGroups = MenuGroupService.ListAll(false);
            resp.MenuGroups = menuGroups.MapperList<Ralvario.Quokka.Product.Service.Domain.Entity.MenuGroup, MenuGroupDTO>();

            return resp;
        }

        /// <summary>
        /// Maps the link type to a display label. The switch default also returns None, so an
        /// unlisted type reads the same as no link.
        /// </summary>
        private string GetDescByLinkEFTPOSType(EFTPOSTypeEnum LinkEFTPOSType)
        {
            switch (LinkEFTPOSType)
            {
                case EFTPOSTypeEnum.None:
                    return "None";
                case EFTPOSTypeEnum.Tyro:
                    //Tyro本地EFTPOS
                    return "Tyro";

                case EFTPOSTypeEnum.OldSPI:
                    //Old SPI
                    return "SPI (OLD)";
                case EFTPOSTypeEnum.LinklyCloud:
                    //Linkly Cloud
                    return "Linkly Cloud";
                case EFTPOSTypeEnum.LinklyCloudUAT:
                    return "Linkly On-perm";
                case EFTPOSTypeEnum.Windcave:
                    //Windcave
                    return "Windcave";
                case EFTPOSTypeEnum.Worldline:
                    return "Worldline ANZ";

                case EFTPOSTypeEnum.Fiserv:
                    //Fiserv
                    return "Fiserv";

                case EFTPOSTypeEnum.Stripe:
                    return "Stripe";

                case EFTPOSTypeEnum.SPI:
                    //SPI
                    return "SPI";

                case EFTPOSTypeEnum.SmartPay:
                    //SmartPay
                    return "SmartPay";

                case EFTPOSTypeEnum.RalvarioPay:
                    //RalvarioPay
                    return "RalvarioPay";

                case EFTPOSTypeEnum.TyroTTP:
                    //Tyro TTP
                    return "Tyro TTP";


                default:
                    return "None";
            }
        }

        /// <summary>
        /// 获取符合日期的预订表单
        /// </summary>
        /// <param name="tableNo"></param>
        /// <returns></returns>
        public IEnumerable<TableBookingDTO> ListBooking(string tableNo)
        {
            // Uses the same time-of-day station choice as ListTableInfo: before 11:00 gives 2,
            // before 17:00 gives 1, otherwise 0.
            int station = 0;
            if (DateUtils.LocalTime < Convert.ToDateTime("11:00"))
            {
                station = 2;
            }
            else if (DateUtils.LocalTime < Convert.ToDateTime("17:00"))
            {
                station = 1;
            }


            IList<TableBookingDTO> dtos = new List<TableBookingDTO>();

            var bookings = OrderACLFacade.ListBooking(station, tableNo);
            var tablePages = TablePageService.ListAll(false);
            var tablesets = TableSetService.ListAll(false);

            foreach (var item in bookings)
            {
                // Only the first table of a comma-separated booking finds the page, so a booking
                // for B3,B4 is labelled with B3's page. If that first table number has no table
                // set, or its page is missing, the [0] indexing throws.
                string[] tableArrays = item.TableNo.Split(new[] { ',' }, StringSplitOptions.None);

                var tablset = tablesets.Where(x => x.TableNo.Equals(tableArrays[0])).ToList()[0];

                var tablePage = tablePages.Where(x => x.PageNo == tablset.PageFlag).ToList()[0];

                var tableBooking = new TableBookingDTO();
                // Null or empty member ids become empty strings, and the booking time is turned
                // into a long through DateUtils.
                tableBooking.memberCode = String.IsNullOrEmpty(item.MemberID) ? "" : item.MemberID;
                tableBooking.reserveNo = item.BookingNo;
                tableBooking.guest = item.CustomerName;
                tableBooking.people = item.Persons;
                tableBooking.reserveTime = DateUtils.ConvertDateTimeToLong(item.BookingDate);
                tableBooking.phone = item.Mobile;
                // The label joins the page description and the full table list, for example Main :
                // B3,B4, while tableCodeList holds the same numbers split apart.
                tableBooking.tableNo = tablePage.Description + " : " + item.TableNo;
                tableBooking.tableCodeList = item.TableNo.Split(new[] { ',' }, StringSplitOptions.None).ToList();
                tableBooking.deposit = item.Prepaid;

                dtos.Add(tableBooking);
            }

            return dtos;
        }

        /// <summary>
        /// Converts the request time to a Unix timestamp in milliseconds and forwards it with the
        /// request's merchant and branch.
        /// </summary>
        public RespMessage<Ralvario.Quokka.Online.Service.Dommain.OrderPendingSummary.OrderPendingSummaryDTO> OrderPendingSummary(string requestDateTime)
        {
            var requestDateTimeDt = DateTime.Parse(requestDateTime);

            // The text must match yyyy-MM-dd HH:mm:ss exactly and is treated as local time before
            // ToUniversalTime.
            DateTime localDateTime = DateTime.ParseExact(requestDateTime, "yyyy-MM-dd HH:mm:ss", CultureInfo.CurrentCulture);
            // The cast applies to TotalSeconds before the multiply, so fractions of a second are
            // dropped: 90.7 seconds after the epoch gives 90000.
            long timestampMilliseconds = (long)(localDateTime.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds * 1000;


            return BookTableService.OrderPendingSummary(RequestContext.MerchantId, RequestContext.BranchId, timestampMilliseconds);
        }

        /// <summary>
        /// Returns the parameters for every type listed in the request; queryReq is dereferenced,
        /// so it must not be null.
        /// </summary>
        public IEnumerable<SysParameterDTO> GetSysParameterByType(SysParameterQueryReq queryReq)
        {
            return SysParameterService
                .ListByParamTypes(queryReq.paramTypes)
                .MapperList<SysParameter, SysParameterDTO>();
        }

        /// <summary>
        /// The image URL comes from the parameter's SpecialConvertValue, not from its raw value.
        /// </summary>
        public MemberImageDTO MemberImage(SysParamTypeEnum type)
        {
            var dto = new MemberImageDTO();

            var staticImageParameters = SysParameterService.MemberBackImageParameters(type);
            dto.imageUrl = staticImageParameters.SpecialConvertValue;

            return dto;
        }

        /// <summary>
        /// Loads every discount schema, then keeps only the active ones before mapping.
        /// </summary>
        public IEnumerable<DiscountSchemaDTO> GetValidDiscountSchemas()
        {
            return DiscountSchemaService.ListAll(false).Where(x => x.Active)
                .MapperList<DiscountSchema, DiscountSchemaDTO>();
        }
    }
}
