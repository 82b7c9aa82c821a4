/*
 * Drives the kitchen display (KDS) side of orders, working through injected services and
 * repositories. SendToScreen turns order items into kitchen screen rows. The Get methods read
 * those rows back from the start of the current business day and shape them into per-order lists,
 * item totals, menu summaries, per-main-item cards and done cards, filtered to one screen when a
 * screen number above zero is given. KitchenOrderDone, KitchenOrderRedo and the reprint method
 * update rows or send print jobs. MemberCache and refreshCacheMembers fill the in-memory "Member_"
 * cache that GetKitchenOrdersMember only reads, and the static _lastCheckTime is the state shared
 * between MemberCache runs.
 */
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Common.Utils;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Product.Service.Application;
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Quokka.Crm.Service.Application;
using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Quokka.Order.Service.Commands;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Repository;
using Ralvario.Quokka.Order.Service.Domain.Service;
using Ralvario.Quokka.Order.Service.Domain.VO;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ninject;
using Ralvario.Quokka.Crm.Service.Dommain.Dtos;
using Ralvario.Quokka.Common;
using Ralvario.Infrastructure.Common.Caching;
using Ralvario.Quokka.DataModel.Data;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using Ralvario.Quokka.Facade.Dtos.Kds;
using Ralvario.Quokka.Facade.Print;
using Ralvario.Quokka.Facade.Request;
using System.Globalization;

namespace Ralvario.Quokka.Facade.Order
{
    
    /// <summary>
    /// Dependencies arrive by Ninject property injection and nothing in the class assigns them, so
    /// an instance created with new rather than through the kernel has every [Inject] property
    /// null.
    /// </summary>
    public class KitchenScreenFacade
    {
        /// <summary>
        /// Not injected: each read of this property asks the static kernel for a CourseSetupFacade,
        /// so how many instances exist depends on the kernel's binding for that type.
        /// </summary>
        public CourseSetupFacade CourseSetupFacade
        {
            get
            {
                return StaticUtility.Kernel.Get<CourseSetupFacade>();
            }
        }
        [Inject]
        public IKitchenScreenService KitchenScreenService { get; set; }

        [Inject]
        public IProfileService ProfileService { get; set; }

        [Inject]
        public IOrderService Orderservice { get; set; }

        [Inject]
        public IMenuItemService MenuItemService { get; set; }

        [Inject]
        public IMachineService MachineService { get; set; }
        [Inject]
        public PrintFacade PrintFacade { get; set; }

        [Inject]
        public IOrderHeadRepository OrderHeadRepository { get; set; }


        [Inject]
        public ISysParameterService SysParameterService { get; set; }

        [Inject]
        public IKitchenDoneActivityService KitchenDoneActivityService { get; set; }

        [Inject]
        public ISysParameterRepository sysParameterRepository { get; set; }

        [Inject]
        public IOrderItemRepository OrderItemRepository { get; set; }

        [Inject]
        public IKitchenScreenRepository KitchenScreenRepository { get; set; }

        [Inject]
        public IGuestService GuestService { get; set; }

        [Inject]
        public IMemberService MemberService { get; set; }

        /// <summary>
        /// Holds member display info under keys of the form "Member_" plus a member code.
        /// refreshCacheMembers writes them and GetKitchenOrdersMember and MemberCache read them.
        /// </summary>
        [Inject]
        public IMemoryCacheManager MemoryCacheManager { get; set; }

        /// <summary>
        /// Chunk size for order numbers sent to ListOrderMembersByOrderNos. For example, 120 order
        /// numbers go out as three calls of 50, 50 and 20.
        /// </summary>
        private const int DB_QUERY_BATCH_SIZE = 50;
        /// <summary>
        /// Chunk size for member codes sent to refreshCacheMembers. For example, 45 missing codes
        /// become three calls with 20, 20 and 5 codes.
        /// </summary>
        private const int API_QUERY_BATCH_SIZE = 20;

        /// <summary>
        /// Static, so every instance and thread shares one value. MinValue makes the first
        /// MemberCache run start from the business-day start.
        /// </summary>
        private static DateTime _lastCheckTime = DateTime.MinValue;

        /// <summary>
        /// Combines the cached profile's print options with the kitchen screen that the given
        /// machine has as its default.
        /// </summary>
        public KDSProfileDTO GetKDSProfile(string machineId)
        {
            var response = ProfileService.GetProfileRootCache();
            // The machine's DefaultKitchenScreen becomes ScreenId. The machine object is used as
            // returned, with no check here.
            var machine = MachineService.GetById(machineId);
            KDSProfileDTO dto = new KDSProfileDTO()
            {
                KitchenScreenReminderTime = response.PrintOptionInfo.KitchenScreenReminderTime,
                ScreenId = machine.DefaultKitchenScreen,
                PrintCopiesQtyOnJobList = response.PrintOptionInfo.PrintCopiesQtyOnJobList,
                
            };
            return dto;
        }

        /// <summary>
        /// Pushes the chosen items of an order onto the kitchen screens. It first syncs OnCall on
        /// rows already on screen, then filters items by send state, void state and screen routing,
        /// maps the survivors to KitchenScreen rows and saves them in one batch. Finally it lowers
        /// the quantity of the original rows that void lines point at. sendAll skips the
        /// not-yet-sent filter.
        /// </summary>
        public void SendToScreen(string orderNo, string itemIDStr, bool sendAll = false)
        {
            // itemIDStr selects which items of the order to load and is passed on unchanged to
            // BatchSaveKitchenScreen.
            IEnumerable<ScreenOrderItemVO> screenOrderItemVOs = KitchenScreenService.GetScreenOrderItemVOs(orderNo, itemIDStr);

            // A null first argument loads every existing screen row of the order. The same set is
            // used here for the OnCall sync and at the end for void quantity changes, and it is
            // loaded before the batch save below.
            IEnumerable<KitchenScreenItemDataVO> kitchenScreenDatas = KitchenScreenService.GetKitchenScreenItemByOrderNo(null, orderNo);
            
            foreach (var item in screenOrderItemVOs)
            {
                // Finds an existing row for the same ItemCode and IDNo whose OnCall differs from
                // the item's CourseSendFlag. Only the first such row is updated, to the flag
                // value.
                var kitchenScreenData = kitchenScreenDatas.FirstOrDefault(x => x.ItemCode == item.ItemCode && x.IDNo == item.IDNo && x.OnCall != item.CourseSendFlag);
                if (kitchenScreenData != null)
                {
                    //更新CourseSend状态
                    KitchenScreenService.UpdateOrderItemOncall(kitchenScreenData.OrderNo, kitchenScreenData.ID.ToString(), item.CourseSendFlag);
                }
            }

            ProfileRoot profileRoot = ProfileService.GetProfileRootCache();
            // With sendAll false and AutoSendJobListToScreen on, only items not yet sent to the
            // kitchen go further. With sendAll true or the option off, every loaded item does.
            if (!sendAll)
            {
                if (profileRoot.PrintOptionInfo.AutoSendJobListToScreen)
                {
                    screenOrderItemVOs = screenOrderItemVOs.Where(n => n.SentToKitchen == false).ToList();
                }
            }

            //取消操作，数量为0，并且已发送打印过的改为未发送
            screenOrderItemVOs = screenOrderItemVOs.Where(x => ((!x.VoidFlag || x.Qty <= 0)));
            // The filter just above keeps non-void items and void items whose Qty is zero or
            // below. A void line of -2 stays and a void line of 1 is dropped. If nothing is left,
            // the method returns without saving, but the OnCall updates above have already been
            // written.
            if(screenOrderItemVOs == null || screenOrderItemVOs.Count() <= 0)
            {
                return;
            }
            // Main items are sorted by IDNo descending, so FirstOrDefault below returns the
            // nearest main item before a given instruction. With mains 3, 7 and 10 and an
            // instruction at 8, it checks 10 (not smaller) and then picks 7.
            List<ScreenOrderItemVO> mainItems = screenOrderItemVOs.Where(x => !x.IsInstruction()).OrderByDescending(x => x.IDNo).ToList();
            // Routing filter. A main item stays if any of its four screen numbers is above zero.
            // An instruction stays only if its nearest preceding main item is routed that way. An
            // instruction with no earlier main item is dropped.
            screenOrderItemVOs = screenOrderItemVOs.Where(x => {
                if (!x.IsInstruction())
                {
                    if (x.KitchenScreen1 > 0 || x.KitchenScreen2 >0 || x.KitchenScreen3 > 0 || x.KitchenScreen4 > 0)
                    {
                        return true;
                    }
                }
                    
                if (x.IsInstruction())
                {
                    var mainItem = mainItems.FirstOrDefault(y => y.IDNo < x.IDNo);
                    if (mainItem != null)
                        return mainItem.KitchenScreen1 > 0 || mainItem.KitchenScreen2 > 0 || mainItem.KitchenScreen3 > 0 || mainItem.KitchenScreen4 > 0;
                }
                return false;
            });
            // Sorted ascending and materialised before the relation builder runs, so it sees the
            // items in IDNo order.
            screenOrderItemVOs = screenOrderItemVOs.OrderBy(n => n.IDNo).ToList();

            // Runs on the ordered, filtered list before mapping, so whatever it changes on these
            // items is what BuildKitchenScreen copies into the saved rows.
            ScreenOrderItemVORelationBuilder.ResetParentLevelIDNo(screenOrderItemVOs);

            // The LinkedList keeps insertion order, so rows are handed to the batch save in
            // ascending IDNo.
            LinkedList<KitchenScreen> kitchenScreensList = new LinkedList<KitchenScreen>();
            
            foreach(var screenOrderItemVO in screenOrderItemVOs)
            {
                KitchenScreen kitchenScreen = BuildKitchenScreen(screenOrderItemVO);
                kitchenScreensList.AddLast(kitchenScreen);
            }
            KitchenScreenService.BatchSaveKitchenScreen(kitchenScreensList,orderNo, itemIDStr);
            // After the save, each void line with a negative Qty reduces the row it voids. The row
            // is found by the same ItemCode and IDNo equal to the void line's SourceIdNo, and its
            // ItemQty becomes ItemQty plus Qty. An original 3 with a void of -1 becomes 2.
            foreach (var item in screenOrderItemVOs.Where(x => x.VoidFlag && x.Qty < 0))
            {
                // Looks up the row among those loaded before this call's save. A void line whose
                // source row isn't among them changes nothing.
                KitchenScreenItemDataVO kitchenScreenItemDataVO = kitchenScreenDatas.FirstOrDefault(x => x.ItemCode == item.ItemCode && x.IDNo == item.SourceIdNo);
                if (kitchenScreenItemDataVO != null)
                {
                    decimal qty = kitchenScreenItemDataVO.ItemQty + item.Qty;
                    KitchenScreenService.UpdateOrderItemQty(kitchenScreenItemDataVO.OrderNo, kitchenScreenItemDataVO.ID.ToString(), qty);
                }
            }
        }

        /// <summary>
        /// Clears kitchen screen logs first and done-activity logs second, both up to endDate. An
        /// exception from the first call stops the second.
        /// </summary>
        public void CleanLog(DateTime endDate)
        {
            KitchenScreenService.CleanLog(endDate);
            KitchenDoneActivityService.CleanLog(endDate);
        }

        /// <summary>
        /// Maps one screen item to a new KitchenScreen row. It reuses IDNo as the row ID, stamps
        /// the send time, resets the done time and applies all four screen numbers.
        /// </summary>
        private KitchenScreen BuildKitchenScreen(ScreenOrderItemVO screenOrderItemVO)
        {
            KitchenScreen kitchenScreen = ScreenOrderItemVO.MapTo(screenOrderItemVO);
            kitchenScreen.ID = screenOrderItemVO.IDNo;
            // Milliseconds are stripped from the local send time before it is stored.
            kitchenScreen.SentDateTime = QuokkaDateUtils.removeMilliseconds(DateUtils.LocalTime);
            // DoneDateTime starts at 1970-01-01, parsed with the invariant culture. A row that
            // isn't done therefore has a done time older than any real one when AssembleKDSOrders
            // takes the latest done time.
            DateTime tmpDate = DateTime.ParseExact("1970/01/01", "yyyy/MM/dd", CultureInfo.InvariantCulture);
            kitchenScreen.DoneDateTime = tmpDate;

            kitchenScreen.OnCall = screenOrderItemVO.CourseSendFlag;
            kitchenScreen.CourseCode = screenOrderItemVO.CourseCode;//套餐打印

            // All four slots are passed in order, including zero ones. How a zero is treated is
            // left to SetKitchenScreenNumber.
            kitchenScreen.SetKitchenScreenNumber(screenOrderItemVO.KitchenScreen1);
            kitchenScreen.SetKitchenScreenNumber(screenOrderItemVO.KitchenScreen2);
            kitchenScreen.SetKitchenScreenNumber(screenOrderItemVO.KitchenScreen3);
            kitchenScreen.SetKitchenScreenNumber(screenOrderItemVO.KitchenScreen4);
            return kitchenScreen;
        }

        /// <summary>
        /// Returns the order cards for a screen. Rows from the business-day start are loaded for
        /// all screens and then assembled by AssembleKDSOrders, which applies the screen filter.
        /// Returns null, not an empty list, when there are no rows. Every returned order carries
        /// the COURSE_ENABLED flag.
        /// </summary>
        public IEnumerable<KDSOrderDTO> GetKitchenOrders(int? screenNumber, bool recall, bool includePartDone)
        {
            var profile = ProfileService.GetProfileRootCache();
            var profileDo = ProfileService.ListAll().FirstOrDefault();

            //获取套菜是否允许点菜
            bool courseOn = false;
            // Reads COMMON parameters through the repository rather than the cached service. The
            // first COURSE_ENABLED entry decides, and a missing entry leaves courseOn false.
            IEnumerable<SysParameter> sysParamters = sysParameterRepository.ListByParamType(SysParamTypeEnum.COMMON);
            if (sysParamters != null && sysParamters.Count() > 0)
            {
                foreach (var sysParamter in sysParamters)
                {
                    if (sysParamter.ParamCode == "COURSE_ENABLED")
                    {
                        courseOn = sysParamter.GetBooleanValue();
                        break;
                    }
                }
            }

            CourseSetupFacade.List();
            DateTime businessBeginTime = profile.BranchInfo.BeginTime;
            DateTime businessEndTime = profile.BranchInfo.EndTime;
            // Start of the current business day, derived from the branch's begin and end times.
            // The Get methods that load screen rows, summaries or done items use it as the lower
            // time bound.
            DateTime todayBeiginTime = BusinessTimeRule.GetTodayOrderBeiginTime(businessBeginTime, businessEndTime);


            IEnumerable<KDSOrderDTO> lstKitchenScreenOrder = new List<KDSOrderDTO>();
            // A null screen argument loads rows of every screen here. Per-screen filtering happens
            // in AssembleKDSOrders.
            IEnumerable<KitchenScreenItemDataVO> kitchenScreenItemDatas = KitchenScreenService.GetKitchenScreenItemDatas(todayBeiginTime, null);
            if (kitchenScreenItemDatas == null || kitchenScreenItemDatas.Count() <= 0)
            {
                return null;
            }
            // includePartDone keeps every row of any order that still has an unfinished row,
            // assembles with all and spliteDone on, and then drops orders whose items are all
            // finished. Otherwise rows are assembled with only the recall flag.
            if (includePartDone)
            {
                IEnumerable<KitchenScreenItemDataVO> filterKitchenScreenItemDatas = filterNotCompleteOrderKitchenData(kitchenScreenItemDatas);
                // AssembleKDSOrders returns a materialised list, so this lazy Where yields the
                // same DTO objects each time it is enumerated, and the EnableCourse values set
                // below stay on them.
                lstKitchenScreenOrder = AssembleKDSOrders(filterKitchenScreenItemDatas, screenNumber, recall,true, true).Where(x => x.Items.Any(y => y.Finished == false));
            }
            else
            {
                lstKitchenScreenOrder = AssembleKDSOrders(kitchenScreenItemDatas, screenNumber, recall, false, false);
            }
            foreach (var item in lstKitchenScreenOrder)
            {
                item.EnableCourse = courseOn;
            }
            return lstKitchenScreenOrder;
        }

        /// <summary>
        /// Returns cached display info for members on today's screen orders. It reads the memory
        /// cache only, so members not yet cached by MemberCache or refreshCacheMembers are left
        /// out. Returns null when there are no orders or no member IDs. On an exception it logs and
        /// returns whatever was collected.
        /// </summary>
        public IEnumerable<KDSMemberDisplayInfoDTO> GetKitchenOrdersMember(int? screenNumber, bool recall, bool includePartDone)
        {
            List<KDSMemberDisplayInfoDTO> result = new List<KDSMemberDisplayInfoDTO>();
            try
            {
                // 1. 获取营业时间信息
                var profile = ProfileService.GetProfileRootCache();
                DateTime businessBeginTime = profile.BranchInfo.BeginTime;
                DateTime businessEndTime = profile.BranchInfo.EndTime;
                DateTime todayBeiginTime = BusinessTimeRule.GetTodayOrderBeiginTime(businessBeginTime, businessEndTime);

                // 获取订单编号列表
                List<string> orderNos = KitchenScreenService.ListKitchenScreenOrderNos(todayBeiginTime, screenNumber, includePartDone)?.ToList();
                // The null-conditional call treats a null service result like an empty one, and
                // both return null.
                if (orderNos == null || !orderNos.Any())
                {
                    return null;
                }

                // 3. 分批次查询订单会员数据
                List<OrderMemberVO> orderMembers = new List<OrderMemberVO>();
                // Member rows are fetched in chunks of DB_QUERY_BATCH_SIZE order numbers. A null
                // chunk result is skipped.
                for (int i = 0; i < orderNos.Count; i += DB_QUERY_BATCH_SIZE)
                {
                    var batchOrderNos = orderNos.Skip(i).Take(DB_QUERY_BATCH_SIZE).ToList();
                    var batchResult = OrderHeadRepository.ListOrderMembersByOrderNos(batchOrderNos);
                    if (batchResult != null)
                    {
                        orderMembers.AddRange(batchResult);
                    }
                }

                // 根据MemberID去重
                var memberCodes = orderMembers.Where(item => !string.IsNullOrEmpty(item.MemberID))
                    .Select(item => item.MemberID)
                    .Distinct()
                    .ToList();
                // The list above drops null or empty MemberIDs and is distinct, so a member with
                // several orders is looked up once. No member IDs gives null.
                if (!memberCodes.Any())
                {
                    return null;
                }

                foreach (var memberCode in memberCodes)
                {
                    // The key is built from the order's MemberID. refreshCacheMembers builds it
                    // from a record's MemberCode with the same other arguments, so a hit needs the
                    // two values to be equal.
                    CacheKey cacheKey = new CacheKey("Member_" + memberCode, 120, true);
                    var memberInfo = MemoryCacheManager.Get<KDSMemberDisplayInfoDTO>(cacheKey);
                    if (memberInfo != null)
                    {
                        result.Add(memberInfo);
                    }
                }

                return result;
            }
            catch (Exception ex)
            {
                // Unlike the early returns, which give null, the catch returns the partly filled
                // list, which may be empty.
                LogHelper.Error("获取KDS会员信息失败", ex);
                return result;
            }
        }

        /// <summary>
        /// Keeps whole orders: all rows of any order with at least one unfinished row, and nothing
        /// of orders whose rows are all finished. For example, order A with one done and one open
        /// row keeps both, while order B with only done rows is dropped. Rows come out grouped by
        /// order.
        /// </summary>
        private IEnumerable<KitchenScreenItemDataVO> filterNotCompleteOrderKitchenData(IEnumerable<KitchenScreenItemDataVO> source)
        {
            List<KitchenScreenItemDataVO> filterList = new List<KitchenScreenItemDataVO>();
            var sourceDic = source.GroupBy(n => n.OrderNo).ToDictionary(t => t.Key, t => t.ToList());
            foreach (var itemPair in sourceDic)
            {
                var kitchenData = itemPair.Value;
                if (kitchenData.Any(x => x.Finished == false))
                {
                    filterList.AddRange(kitchenData);
                }
            }
            return filterList;
        }

        /// <summary>
        /// Turns screen rows into one KDSOrderDTO per order. It filters by finished state and by
        /// screen, fills header fields and the prep deadline, and builds item lines, adding done
        /// split lines when spliteDone or recall is set. It then trims by quantity and sorts. all
        /// keeps finished rows even when recall is off.
        /// </summary>
        private IEnumerable<KDSOrderDTO> AssembleKDSOrders(IEnumerable<KitchenScreenItemDataVO> kitchenScreenItemDatas,
            int? screenNumber, bool recall, bool all = false, bool spliteDone = false)
        {
            SysParameter kdsDineinTime = SysParameterService.GetFromCache("KDS_DININ_TIME", SysParamTypeEnum.KDS);

            SysParameter kdsTakeawayTime = SysParameterService.GetFromCache("KDS_TAKEAWAY_TIME", SysParamTypeEnum.KDS);

            SysParameter kdsQuickSaleTime = SysParameterService.GetFromCache("KDS_QUICK_SALE_TIME", SysParamTypeEnum.KDS);

            // A missing parameter gives 0 minutes, so that order type's LastPrepareTime equals its
            // OrderDate.
            int dineInTime = kdsDineinTime == null ? 0 : kdsDineinTime.GetIntValue();
            int takeawayTime = kdsTakeawayTime == null ? 0 : kdsTakeawayTime.GetIntValue();
            int quickSaleTime = kdsQuickSaleTime == null ? 0 : kdsQuickSaleTime.GetIntValue();

            // Unless recall or all is set, finished rows are dropped before grouping.
            if (!recall && !all)
            {
                kitchenScreenItemDatas = kitchenScreenItemDatas.Where(n => n.Finished == false);
            }
            // Relations are reset on the filtered rows, before they are split by order.
            KitchenScreenItemDataRelationBuilder.ResetParentLevelIDNo(kitchenScreenItemDatas);
            Dictionary<string, List<KitchenScreenItemDataVO>> kitchenDataDic = kitchenScreenItemDatas.GroupBy(n => n.OrderNo)
            .ToDictionary(t => t.Key, t => t.ToList());
            List<string> orderNos = kitchenDataDic.Keys.ToList();
            // Order heads come from one call, keyed by OrderNo. ToDictionary throws on a duplicate
            // order number.
            Dictionary<string, OrderHead> orderHeads = Orderservice.GetOrderByOrderNoListWithNoItem(orderNos).ToDictionary(item => item.OrderNo, item => item);
            List<KDSOrderDTO> kdsOrders = new List<KDSOrderDTO>();
            Ralvario.Quokka.Order.Service.Domain.Entity.OrderHead orderHead = null;
            KDSOrderDTO kDSOrderDTO = null;
            foreach (var dictionary in kitchenDataDic)
            {
                List<KitchenScreenItemDataVO> items = dictionary.Value;
                List<KitchenScreenItemDataVO> timeConsumingList;
                // Screen filtering runs only for a screen number above zero. KithenScreenMap runs
                // on every row first, before IsKitchenScreen is asked.
                if (screenNumber != null && screenNumber > 0)
                {
                    items.ForEach(kitchenScreenItemDataVOSub =>
                    {
                        kitchenScreenItemDataVOSub.KithenScreenMap();
                    });
                    // Parent rows are those whose TopLevelID or PrintParentID equals their own ID.
                    // This keeps the parents that are not on the requested screen.
                    var pidList = items.Where(n => (n.TopLevelID == n.ID || n.PrintParentID == n.ID) && !n.IsKitchenScreen(screenNumber.GetValueOrDefault())).ToList();
                    if (pidList != null && pidList.Count() > 0)
                    {
                        // Removes those parents together with the instructions that hang from
                        // them. A main row with ID 5 that is off this screen, plus an instruction
                        // whose PrintParentID is 5, both leave the list. Rows are already within
                        // one order here, so matching on ID alone is enough.
                        var allIdList = items.Where(n => n.IsInstruction() && (pidList.Exists(x => x.ID == n.PrintParentID))).ToList();
                        items = items.Where(n => !allIdList.Contains(n)).Where(n => !pidList.Contains(n)).ToList();
                    }
                }

                // An order with no rows left after filtering produces no card.
                if (items != null && items.Count > 0)
                {
                    // When TableNo is empty, the table label is four characters of the order
                    // number starting at index 6. "AB1234XYZW99" gives "XYZW".
                    orderHead = orderHeads.TryGetValue(dictionary.Key, out var head) ? head : null;
                    kDSOrderDTO = new KDSOrderDTO()
                    {
                        OrderNo = orderHead.OrderNo,
                        TableNo = string.IsNullOrEmpty(orderHead.TableNo) ? orderHead.OrderNo.Substring(6, 4) : orderHead.TableNo,
                        ServicePerson = orderHead.ServicePerson,
                        Items = new List<KDSOrderItemDTO>(),
                        OrderType = orderHead.OrderType,
                        Notes = orderHead.Notes,
                        GuestId = orderHead.GuestId,
                        MemberCode = orderHead.MemberID
                    };
                    // Due times are shown as hours and minutes only.
                    if (orderHead.DueTime != null)
                    {
                        kDSOrderDTO.DueTime = ((DateTime)orderHead.DueTime).ToString("HH:mm");
                    }
                    if (orderHead.EndDueTime != null)
                    {
                        kDSOrderDTO.EndDueTime = ((DateTime)orderHead.EndDueTime).ToString("HH:mm");
                    }
                    if (orderHead.HoldTime != null)
                    {
                        // Convert.ToString on a DateTime uses the general format, which joins this
                        // info's short date pattern with its long time pattern, giving something
                        // shaped like yyyy-MM-dd HH:mm:ss.
                        DateTimeFormatInfo dtFormat = new System.Globalization.DateTimeFormatInfo();
                        dtFormat.ShortDatePattern = "yyyy-MM-dd";
                        kDSOrderDTO.HoldTime = Convert.ToString(orderHead.HoldTime, dtFormat);
                    }
                    // Every element of the Select computes the same earliest send time and latest
                    // done time, and FirstOrDefault takes one. Because items is non-empty here,
                    // the result is never null.
                    var list = items.Select(n => new
                    {
                        EarliestSendTime = items.Min(item => item.SentDateTime),
                        LastDoneDateTime = items.Max(ItemGroup => ItemGroup.DoneDateTime)
                    }).FirstOrDefault();

                    if (list != null)
                    {
                        kDSOrderDTO.OrderDate = list.EarliestSendTime;
                        kDSOrderDTO.DoneDateTime = list.LastDoneDateTime;
                        kDSOrderDTO.ItemsCount = items.Count;
                    }

                    // The deadline is OrderDate plus that order type's minutes. A dine-in order
                    // first sent at 12:00 with KDS_DININ_TIME 15 gets 12:15. Other order types
                    // leave LastPrepareTime unset.
                    if (kDSOrderDTO.OrderType == OrderTypeEnum.TableServiceDineIn)
                    {
                        kDSOrderDTO.LastPrepareTime = kDSOrderDTO.OrderDate.AddMinutes(dineInTime);
                    }
                    else if (kDSOrderDTO.OrderType == OrderTypeEnum.PhoneOrderTakeaway || kDSOrderDTO.OrderType == OrderTypeEnum.PhoneOrderDelivery || kDSOrderDTO.OrderType == OrderTypeEnum.PhoneOrderPickUp)
                    {
                        kDSOrderDTO.LastPrepareTime = kDSOrderDTO.OrderDate.AddMinutes(takeawayTime);
                    }
                    else if (kDSOrderDTO.OrderType == OrderTypeEnum.QuickSaleTakeaway)
                    {
                        kDSOrderDTO.LastPrepareTime = kDSOrderDTO.OrderDate.AddMinutes(quickSaleTime);
                    }

                    // Time-consuming parents pass the flag to every row whose PrintParentID is
                    // their ID, so their instructions display the same way.
                    timeConsumingList = items.Where(n => (n.TopLevelID == n.ID || n.PrintParentID == n.ID) && n.TimeConsumingItem).ToList();
                    if (timeConsumingList != null && timeConsumingList.Count() > 0)
                    {
                        items.Where(x => timeConsumingList.Any(n => n.OrderNo == x.OrderNo && n.ID == x.PrintParentID)).ToList().ForEach(n => n.TimeConsumingItem = true);
                    }

                    // One line per remaining row. BuildScreenOrderItemDTO sets the line's IDNo to
                    // the row ID.
                    var subKDSItems = new List<KDSOrderItemDTO>();
                    foreach (var kitchenScreenItemData in items)
                    {
                        subKDSItems.Add(BuildScreenOrderItemDTO(kitchenScreenItemData, false));
                    }

                    foreach (var KDSItem in subKDSItems)
                    {
                        kDSOrderDTO.Items.Add(KDSItem);
                    }

                    // The non-short-circuit | gives the same result as || for two bools. Each row
                    // with a nonzero DoneQty gets an extra finished line carrying DoneQty, so a
                    // row of 3 with 1 done shows a line of 3 and a finished line of 1.
                    if (spliteDone | recall)
                    {
                        foreach (var kitchenScreenItemData in items.Where(t => t.DoneQty != 0).ToList())
                        {
                            kDSOrderDTO.Items.Add(BuildScreenOrderItemDTO(kitchenScreenItemData, true));
                        }

                        // This is the same list object as Items, so the loops below walk every
                        // line, including the done lines just added.
                        var reomveList = kDSOrderDTO.Items;
                        List<int> LSTidno = new List<int>();
                        var reomveIDList = new List<KDSOrderItemDTO>();
                        // First pass: for each line with a negative Qty and a SpecialOrder
                        // starting "Transfer to table", the order item is loaded by the line's
                        // IDNo and its SourceIdNo is recorded. Every line costs one repository
                        // query.
                        foreach(var order in reomveList)
                        {
                            List<int> idnos = new List<int>() { order.IDNo };
                            Ralvario.Quokka.Order.Service.Domain.Entity.OrderItem itemOrg = OrderItemRepository.ListByIdNos(order.OrderNo, idnos).FirstOrDefault();
                            if (order.Qty < 0 && order.SpecialOrder!=null && order.SpecialOrder.StartsWith("Transfer to table"))
                            {
                                LSTidno.Add(itemOrg.SourceIdNo);
                            }
                        }
                        // Second pass: a line is marked for removal when its order item's
                        // SourceIdNo was recorded and its kitchen screen row has Qty 0 or a
                        // "Transfer to table" note. A transfer line of -2 from source 4 marks
                        // every such line tied to source 4, itself included. Each line costs two
                        // queries.
                        foreach(var order in reomveList)
                        {
                            List<int> idnos = new List<int>() { order.IDNo };
                            Ralvario.Quokka.Order.Service.Domain.Entity.OrderItem itemOrg = OrderItemRepository.ListByIdNos(order.OrderNo, idnos).FirstOrDefault();
                            Ralvario.Quokka.Order.Service.Domain.Entity.KitchenScreen? decKS = KitchenScreenRepository.GetKitchenScreenByIDs(order.OrderNo, new List<int> { order.IDNo }).FirstOrDefault();
                            if(LSTidno.Contains(itemOrg.SourceIdNo))
                            {
                                if (decKS.Qty == 0 || ( decKS.SpecialOrder!= null && decKS.SpecialOrder.StartsWith("Transfer to table") ) )
                                {
                                    reomveIDList.Add(order);
                                }
                            }
                        }
                        // Items is replaced by the list without the marked lines.
                        reomveList = reomveList.Except(reomveIDList).ToList();
                        kDSOrderDTO.Items = reomveList;
                    }

                    kdsOrders.Add(kDSOrderDTO);
                }
            }
            // Recall alone drops zero-quantity lines and then keeps only orders with at least one
            // finished line.
            if (recall && !all)
            {
                kdsOrders.ForEach(n => n.Items = n.Items.Where(x => x.Qty != 0).ToList());
                kdsOrders = kdsOrders.Where(n => n.Items.Any(i => i.Finished)).ToList();
            }
            // spliteDone drops zero-quantity lines but keeps orders even if they end up with no
            // lines.
            if (spliteDone)
            {
                kdsOrders.ForEach(n => n.Items = n.Items.Where(x => x.Qty != 0).ToList());
            }

            // Recalled orders come newest-done first. Otherwise KDS_ORDER_TIME_SORT_ENABLED
            // chooses between sorting by prep deadline and sorting by first send time.
            if (recall)
            {
                //已完成订单按订单完成时间排序
                kdsOrders = kdsOrders.OrderByDescending(x => x.DoneDateTime).ToList();
            }
            else
            {
                //根据系统配置按订单下单时间排序 
                SysParameter orderTimeSortConfig = SysParameterService.GetFromCache("KDS_ORDER_TIME_SORT_ENABLED", SysParamTypeEnum.KDS);
                if (orderTimeSortConfig != null && orderTimeSortConfig.GetBooleanValue())
                {
                    kdsOrders = kdsOrders.OrderBy(x => x.LastPrepareTime).ToList();
                }
                else
                {
                    kdsOrders = kdsOrders.OrderBy(x => x.OrderDate).ToList(); //按照订单下单时间进行排序
                }
            }
            return kdsOrders;
        }

        /// <summary>
        /// Copies a screen row into a display line. PriceSelect 0 to 3 picks SubDescription or
        /// SubDescription1 to 3, and any other value keeps the copied SubDescription.
        /// </summary>
        public KDSOrderItemDTO BuildScreenOrderItemDTO(KitchenScreenItemDataVO kitchenScreenItemData, bool spliteDone = false)
        {
            KDSOrderItemDTO kCSOItemDTO = new KDSOrderItemDTO()
            {
                OrderNo = kitchenScreenItemData.OrderNo,
                ItemCode = kitchenScreenItemData.ItemCode,
                Qty = kitchenScreenItemData.Qty,
                Description1 = kitchenScreenItemData.Description1,
                Description2 = kitchenScreenItemData.Description2,
                Description3 = kitchenScreenItemData.Description3,
                Description4 = kitchenScreenItemData.Description4,
                SpecialOrder = kitchenScreenItemData.SpecialOrder,
                IDNo = kitchenScreenItemData.IDNo,
                SubDescription = kitchenScreenItemData.SubDescription,
                Condition = kitchenScreenItemData.Condition,
                PrintParentID = kitchenScreenItemData.PrintParentID,
                TopLevelID = kitchenScreenItemData.TopLevelID,
                Finished = kitchenScreenItemData.Finished,
                TimeConsumingItem = kitchenScreenItemData.TimeConsumingItem,
                ItemSendTime = kitchenScreenItemData.SentDateTime,
                ItemColor = kitchenScreenItemData.ItemColor,
                CourseCode = kitchenScreenItemData.CourseCode,
                OnCall = kitchenScreenItemData.OnCall
            };
            switch (kitchenScreenItemData.PriceSelect)
            {
                case 0:
                    kCSOItemDTO.SubDescription = kitchenScreenItemData.SubDescription;
                    break;
                case 1:
                    kCSOItemDTO.SubDescription = kitchenScreenItemData.SubDescription1;
                    break;
                case 2:
                    kCSOItemDTO.SubDescription = kitchenScreenItemData.SubDescription2;
                    break;
                case 3:
                    kCSOItemDTO.SubDescription = kitchenScreenItemData.SubDescription3;
                    break;
            }
            // IDNo is overwritten with the row ID. The transfer checks in AssembleKDSOrders query
            // order items and screen rows with this value.
            kCSOItemDTO.IDNo = kitchenScreenItemData.ID;
            // A done split line shows DoneQty as its quantity and is always finished.
            if (spliteDone)
            {
                kCSOItemDTO.Qty = kitchenScreenItemData.DoneQty;
                kCSOItemDTO.Finished = true;
            }

            return kCSOItemDTO;
        }

        /// <summary>
        /// Marks items done per order and queues a KDS done print job for them. An empty request,
        /// or any order with no items, throws PRINT_NO_VOID_ITEM. Orders before a failing one have
        /// already been marked and printed. Returns true once the loop ends.
        /// </summary>
        public bool KitchenOrderDone(string machineID, List<KitchenOrderDoneReq> req)
        {
            if (req == null || req.Count() <= 0)
            {
                throw new MessageException(QuokkaMessageType.PRINT_NO_VOID_ITEM);
            }
            foreach (var item in req)
            {
                if (item.Items == null || item.Items.Count() <= 0)
                {
                    throw new MessageException(QuokkaMessageType.PRINT_NO_VOID_ITEM);
                }
                IList<KitchenScreenDoneCommand> kitchenScreenDoneCommands = EntityUtils.MapperList<KitchenOrderItemDoneReq, KitchenScreenDoneCommand>(item.Items);

                // Only items with DoneQty above zero go to print, joined by BuzId with commas. If
                // none qualify, ItemIDStr is an empty string.
                var doneItems = KitchenScreenService.KitchenDoneItems(item.OrderNo, machineID, kitchenScreenDoneCommands).Where(x => x.DoneQty > 0);
                this.PrintFacade.OrderPrint(new OrderPrintReq()
                {
                    JobKind = Ralvario.Quokka.Data.Service.Domain.Enums.PrintJobKindEnum.KdsDonePrintJobList,
                    MachineID = machineID,
                    OrderNo = item.OrderNo,
                    ItemIDStr = string.Join(",", doneItems.Select(x => x.BuzId)),
                    PrintAll = false
                });
            }
            return true;
        }


        /// <summary>
        /// Builds the card for one order and screen with finished rows and done split lines
        /// included. All rows share one order number, so there is at most one result. Returns null
        /// when there are no rows or the screen filter removes them all.
        /// </summary>
        public KDSOrderDTO GetKitchenOrdersDetail(int screenId, string orderNo)
        {
            IEnumerable<KitchenScreenItemDataVO> kitchenScreenItemDatas = KitchenScreenService.GetKitchenScreenItemByOrderNo(null, orderNo);
            if (kitchenScreenItemDatas == null || kitchenScreenItemDatas.Count() <= 0)
            {
                return null;
            }
            IEnumerable<KDSOrderDTO> kDSOrders = AssembleKDSOrders(kitchenScreenItemDatas, screenId, false, true, true);
            return kDSOrders.FirstOrDefault();
        }

        /// <summary>
        /// Validates like KitchenOrderDone and passes each order's mapped redo commands to the
        /// service. No print job is sent. Returns true once every order has been processed.
        /// </summary>
        public bool KitchenOrderRedo(List<KitchenOrderRedoReq> req)
        {
            if (req == null || req.Count() <= 0)
            {
                throw new MessageException(QuokkaMessageType.PRINT_NO_VOID_ITEM);
            }
            foreach (var item in req)
            {
                if (item.Items == null || item.Items.Count() <= 0)
                {
                    throw new MessageException(QuokkaMessageType.PRINT_NO_VOID_ITEM);
                }
                IList<KitchenScreenRedoCommand> kitchenScreenRedoCommands = EntityUtils.MapperList<KitchenOrderItemRedoReq, KitchenScreenRedoCommand>(item.Items);
                KitchenScreenService.KitchenRedoItems(item.OrderNo, kitchenScreenRedoCommands);
             }
            return true;
        }

        /// <summary>
        /// Totals quantities per item across today's screen rows. The key is ItemCode, PriceSelect
        /// and SpecialOrder, with descriptions taken from the menu item. Returns null when there
        /// are no rows.
        /// </summary>
        public IEnumerable<KDSItemSummaryDTO> GetItemSummary(int? screenNumber)
        {
            var profile = ProfileService.GetProfileRootCache();
            DateTime businessBeginTime = profile.BranchInfo.BeginTime;
            DateTime businessEndTime = profile.BranchInfo.EndTime;
            DateTime todayBeiginTime = BusinessTimeRule.GetTodayOrderBeiginTime(businessBeginTime, businessEndTime);

            IEnumerable<KDSItemSummaryVO> kDSItemSummaryVOs = KitchenScreenService.GetItemSummary(todayBeiginTime, screenNumber);
            if (kDSItemSummaryVOs == null || kDSItemSummaryVOs.Count() <= 0)
            {
                return null;
            }
            SysParameter kdsDineinTime = SysParameterService.GetFromCache("KDS_DININ_TIME", SysParamTypeEnum.KDS);

            SysParameter kdsTakeawayTime = SysParameterService.GetFromCache("KDS_TAKEAWAY_TIME", SysParamTypeEnum.KDS);

            SysParameter kdsQuickSaleTime = SysParameterService.GetFromCache("KDS_QUICK_SALE_TIME", SysParamTypeEnum.KDS);

            int dineInTime = kdsDineinTime == null ? 0 : kdsDineinTime.GetIntValue();
            int takeawayTime = kdsTakeawayTime == null ? 0 : kdsTakeawayTime.GetIntValue();
            int quickSaleTime = kdsQuickSaleTime == null ? 0 : kdsQuickSaleTime.GetIntValue();

            // Menu items for every summarised code are fetched in one call, then searched per row.
            IEnumerable<MenuItem> menuItems = MenuItemService.ListByItemCodes(kDSItemSummaryVOs.Select(x => x.ItemCode).ToList());//关联产品表


            KDSItemSummaryDTO kDSItemSummaryDTO = new KDSItemSummaryDTO();
            IList<KDSItemSummaryDTO> dTOs = new List<KDSItemSummaryDTO>();

            // Order heads are fetched once for the distinct order numbers. Each row then finds its
            // own head in that list.
            var orderNos = kDSItemSummaryVOs.Select(x => x.OrderNo).Distinct().ToList(); // 获取order列表
            IEnumerable<OrderHead> orderHeads = Orderservice.GetOrderByOrderNoListWithNoItem(orderNos);


            Dictionary<string, KDSItemSummaryDTO> existItems = new Dictionary<string, KDSItemSummaryDTO>();
            string keyIndex = string.Empty;
            foreach (KDSItemSummaryVO item in kDSItemSummaryVOs)
            {
                kDSItemSummaryDTO = new KDSItemSummaryDTO();
                kDSItemSummaryDTO.ItemCode = item.ItemCode;
                kDSItemSummaryDTO.Qty = item.Qty;
                kDSItemSummaryDTO.SpecialOrder = item.SpecialOrder;
                OrderHead orderHead = orderHeads.Where(x => x.OrderNo == item.OrderNo).FirstOrDefault();

                // The key joins item code, price choice and special note. A null note concatenates
                // as empty, so code A01 with price 1 and no note gives "A01-1-".
                keyIndex = item.ItemCode + "-" + item.PriceSelect + "-" + item.SpecialOrder; //序列字段
                // The deadline is the row's earliest send time plus the minutes for its order
                // type. Only the row that creates a key keeps its deadline, because later rows
                // only add Qty.
                if (orderHead.OrderType == OrderTypeEnum.TableServiceDineIn)
                {
                    kDSItemSummaryDTO.LastPrepareTime = item.EarliestSendTime.AddMinutes(dineInTime);
                }
                else if (orderHead.OrderType == OrderTypeEnum.PhoneOrderTakeaway || orderHead.OrderType == OrderTypeEnum.PhoneOrderDelivery || orderHead.OrderType == OrderTypeEnum.PhoneOrderPickUp)
                {
                    kDSItemSummaryDTO.LastPrepareTime = item.EarliestSendTime.AddMinutes(takeawayTime);
                }
                else if (orderHead.OrderType == OrderTypeEnum.QuickSaleTakeaway)
                {
                    kDSItemSummaryDTO.LastPrepareTime = item.EarliestSendTime.AddMinutes(quickSaleTime);
                }
                // Rows with an existing key add to that entry's quantity. A new key is added only
                // when its item code has a menu item, so rows without one are left out.
                if (existItems.ContainsKey(keyIndex))
                {
                    existItems[keyIndex].Qty += item.Qty;
                }
                else
                {
                    var menuItem = menuItems.Where(x => x.ItemCode == item.ItemCode).FirstOrDefault();
                    if (menuItem != null)
                    {
                        kDSItemSummaryDTO.Description1 = menuItem.Description1;
                        kDSItemSummaryDTO.Description2 = menuItem.Description2;
                        switch (item.PriceSelect)
                        {
                            case 0:
                                kDSItemSummaryDTO.SubDescription = menuItem.SubDescription;
                                break;
                            case 1:
                                kDSItemSummaryDTO.SubDescription = menuItem.SubDescription1;
                                break;
                            case 2:
                                kDSItemSummaryDTO.SubDescription = menuItem.SubDescription2;
                                break;
                            case 3:
                                kDSItemSummaryDTO.SubDescription = menuItem.SubDescription3;
                                break;
                        }
                        kDSItemSummaryDTO.TimeConsumingItem = menuItem.TimeConsumingItem;
                        existItems.Add(keyIndex, kDSItemSummaryDTO);
                    }
                }
                // Rebuilt from the dictionary after each row and ordered by ItemCode. With time
                // sorting on, OrderBy is stable, so equal deadlines keep ItemCode order.
                dTOs = existItems.Values.OrderBy(n => n.ItemCode).ToList();

                var orderSortConfig = SysParameterService.GetFromCache("KDS_ORDER_TIME_SORT_ENABLED", SysParamTypeEnum.KDS);
                if (orderSortConfig != null && orderSortConfig.GetBooleanValue())
                {
                    dTOs = dTOs.OrderBy(x => x.LastPrepareTime).ToList();
                }
            }

            return dTOs;
            
        }

        /// <summary>
        /// Groups today's screen rows by menu item. Each group lists the orders containing that
        /// item, with their instructions and deadlines. Identical items with different instructions
        /// go in separate groups. Returns null when there are no rows.
        /// </summary>
        public IEnumerable<KDSMenuSummaryDTO> GetKDSOrderByMenuSmmary(int? screenNumber, bool recall)
        {
            var profile = ProfileService.GetProfileRootCache();
            DateTime businessBeginTime = profile.BranchInfo.BeginTime;
            DateTime businessEndTime = profile.BranchInfo.EndTime;
            DateTime todayBeiginTime = BusinessTimeRule.GetTodayOrderBeiginTime(businessBeginTime, businessEndTime);
            SysParameter kdsDineinTime = SysParameterService.GetFromCache("KDS_DININ_TIME", SysParamTypeEnum.KDS);

            SysParameter kdsTakeawayTime = SysParameterService.GetFromCache("KDS_TAKEAWAY_TIME", SysParamTypeEnum.KDS);

            SysParameter kdsQuickSaleTime = SysParameterService.GetFromCache("KDS_QUICK_SALE_TIME", SysParamTypeEnum.KDS);

            int dineInTime = kdsDineinTime == null ? 0 : kdsDineinTime.GetIntValue();
            int takeawayTime = kdsTakeawayTime == null ? 0 : kdsTakeawayTime.GetIntValue();
            int quickSaleTime = kdsQuickSaleTime == null ? 0 : kdsQuickSaleTime.GetIntValue();


            IEnumerable<KitchenScreenItemDataVO> kitchenScreenItemDatas = KitchenScreenService.GetKitchenScreenItemDatas(todayBeiginTime, screenNumber);
            if (kitchenScreenItemDatas == null || kitchenScreenItemDatas.Count() <= 0)
            {
                return null;
            }
            // Live view keeps unfinished rows with ItemQty above zero. Recall keeps rows with any
            // nonzero DoneQty. The screen filter here is the service's, through screenNumber.
            if (!recall)
            {
                kitchenScreenItemDatas = kitchenScreenItemDatas.Where(n => n.Finished == false);
                kitchenScreenItemDatas = kitchenScreenItemDatas.Where(n => n.ItemQty > 0);
            }
            else
            {
                kitchenScreenItemDatas = kitchenScreenItemDatas.Where(n => n.DoneQty != 0);
            }
            KitchenScreenItemDataRelationBuilder.ResetParentLevelIDNo(kitchenScreenItemDatas);

            Dictionary<string, KDSMenuSummaryDTO> menuSummaryDic = new Dictionary<string, KDSMenuSummaryDTO>();
            string keyIndex = string.Empty;
            foreach (var item in kitchenScreenItemDatas)
            {
                // Only rows that are their own print parent start a group. Instructions join
                // through their parent below.
                if (item.PrintParentID == item.ID)
                {
                    KDSMenuSummaryDTO kDSMenuSummaryDTO = BuildKDSMenuSummary(item, recall);
                    OrderInMenuSummaryDTO orderInMenuSummaryDTO = new OrderInMenuSummaryDTO();
                    // The order head is loaded once per parent row. A row whose head isn't found
                    // adds nothing to the summary.
                    OrderHead orderHead = Orderservice.GetOrderByOrderNoWithNoItem(item.OrderNo);
                    if (orderHead != null)
                    {
                        orderInMenuSummaryDTO.OrderNo = orderHead.OrderNo;
                        // The order entry's quantity is the summary quantity, which
                        // BuildKDSMenuSummary took from Qty or, on recall, from DoneQty.
                        orderInMenuSummaryDTO.Qty = kDSMenuSummaryDTO.Qty;
                        orderInMenuSummaryDTO.TableNo = orderHead.TableNo;
                        orderInMenuSummaryDTO.OrderType = orderHead.OrderType;
                        orderInMenuSummaryDTO.OrderDate = orderHead.OrderDate;
                        orderInMenuSummaryDTO.ServicePerson = orderHead.ServicePerson;
                        orderInMenuSummaryDTO.IDNo = kDSMenuSummaryDTO.IDNo;

                        if (orderHead.OrderType == OrderTypeEnum.TableServiceDineIn)
                        {
                            orderInMenuSummaryDTO.LastPrepareTime = item.SentDateTime.AddMinutes(dineInTime);
                        }
                        else if (orderHead.OrderType == OrderTypeEnum.PhoneOrderTakeaway || orderHead.OrderType == OrderTypeEnum.PhoneOrderDelivery || orderHead.OrderType == OrderTypeEnum.PhoneOrderPickUp)
                        {
                            orderInMenuSummaryDTO.LastPrepareTime = item.SentDateTime.AddMinutes(takeawayTime);

                        }
                        else if (orderHead.OrderType == OrderTypeEnum.QuickSaleTakeaway)
                        {
                            orderInMenuSummaryDTO.LastPrepareTime = item.SentDateTime.AddMinutes(quickSaleTime);
                        }

                        kDSMenuSummaryDTO.AddOrder(orderInMenuSummaryDTO);
                        // A fresh summary holds one order, so this copies that order's deadline
                        // unless the summary already has an earlier one set.
                        if (kDSMenuSummaryDTO.LastPrepareTime == DateTime.MinValue || kDSMenuSummaryDTO.LastPrepareTime > orderInMenuSummaryDTO.LastPrepareTime)
                        {
                            kDSMenuSummaryDTO.LastPrepareTime = orderInMenuSummaryDTO.LastPrepareTime;
                        }

                        // Finds the instructions of this parent in the same order and extends the
                        // key with each one's code. B02 with price 0 and instructions I1 and I2
                        // gives "B02-0--I1-I2".
                        var instructionItems = kitchenScreenItemDatas.Where(n => n.OrderNo == item.OrderNo && n.PrintParentID == item.ID && n.IsInstruction()).ToList();//备注项目
                        keyIndex = item.ItemCode + "-" + item.PriceSelect + "-" + item.SpecialOrder;
                        foreach (var instructionItem in instructionItems)
                        {
                            KDSMenuSummaryDTO tempKDSMenuSummaryDTO = new KDSMenuSummaryDTO();
                            keyIndex = keyIndex + "-" + instructionItem.ItemCode;
                            tempKDSMenuSummaryDTO = BuildKDSMenuSummary(instructionItem, recall);
                            // Instructions take the parent's time-consuming flag. The same
                            // instruction object goes to both the order entry and the summary.
                            tempKDSMenuSummaryDTO.TimeConsumingItem = item.TimeConsumingItem;
                            orderInMenuSummaryDTO.AddInstructionItem(tempKDSMenuSummaryDTO);
                            kDSMenuSummaryDTO.AddInstructionItem(tempKDSMenuSummaryDTO);
                        }

                        AddMenuSummaryDic(keyIndex, kDSMenuSummaryDTO, menuSummaryDic);
                    }
                }
            }

            // Groups are ordered by earliest send time, then by earliest deadline when
            // KDS_ORDER_TIME_SORT_ENABLED is true.
            List<KDSMenuSummaryDTO> kDSMenuSummaryDTOs = menuSummaryDic.Values.OrderBy(n => n.EarliestOrderTime).ToList();


            SysParameter orderTimeSortConfig = SysParameterService.GetFromCache("KDS_ORDER_TIME_SORT_ENABLED", SysParamTypeEnum.KDS);
            if (orderTimeSortConfig != null && orderTimeSortConfig.GetBooleanValue())
            {

                kDSMenuSummaryDTOs = kDSMenuSummaryDTOs.OrderBy(x => x.LastPrepareTime).ToList();

            }

            return kDSMenuSummaryDTOs;
        }

        /// <summary>
        /// Makes a summary for one row. Quantity is Qty in live view and DoneQty on recall, and
        /// PriceSelect picks the sub description as elsewhere.
        /// </summary>
        private KDSMenuSummaryDTO BuildKDSMenuSummary(KitchenScreenItemDataVO item, bool recall)
        {
            KDSMenuSummaryDTO kDSMenuSummaryDTO = new KDSMenuSummaryDTO();
            kDSMenuSummaryDTO.ItemCode = item.ItemCode;
            kDSMenuSummaryDTO.Description1 = item.Description1;
            kDSMenuSummaryDTO.Description2 = item.Description2;
            kDSMenuSummaryDTO.EarliestOrderTime = item.SentDateTime;
            kDSMenuSummaryDTO.Condition = item.Condition;
            kDSMenuSummaryDTO.Qty = !recall ? item.Qty : item.DoneQty;
            kDSMenuSummaryDTO.Finished = item.Finished;
            kDSMenuSummaryDTO.IDNo = item.ID;
            kDSMenuSummaryDTO.DoneQty = item.DoneQty;
            kDSMenuSummaryDTO.SpecialOrder = item.SpecialOrder;
            kDSMenuSummaryDTO.TimeConsumingItem = item.TimeConsumingItem;
            switch (item.PriceSelect)
            {
                case 0:
                    kDSMenuSummaryDTO.SubDescription = item.SubDescription;
                    break;
                case 1:
                    kDSMenuSummaryDTO.SubDescription = item.SubDescription1;
                    break;
                case 2:
                    kDSMenuSummaryDTO.SubDescription = item.SubDescription2;
                    break;
                case 3:
                    kDSMenuSummaryDTO.SubDescription = item.SubDescription3;
                    break;
            }
            return kDSMenuSummaryDTO;
        }

        /// <summary>
        /// Merges a summary into the dictionary. A new key is stored as given. An existing key adds
        /// the quantity and appends the orders, and keeps the earlier EarliestOrderTime and the
        /// earlier LastPrepareTime. Quantity 2 first sent at 12:05 plus quantity 1 first sent at
        /// 12:01 becomes 3 at 12:01. The incoming summary's own instruction list isn't merged.
        /// </summary>
        public void AddMenuSummaryDic(string key, KDSMenuSummaryDTO menuSummary, Dictionary<string, KDSMenuSummaryDTO> menuSummaryDic)
        {
            if (menuSummaryDic.ContainsKey(key))
            {
                var existMenuSummary = menuSummaryDic[key];
                existMenuSummary.Qty += menuSummary.Qty;
                foreach (var item in menuSummary.OrderList)
                {
                    existMenuSummary.AddOrder(item);
                }
                if (existMenuSummary.EarliestOrderTime.CompareTo(menuSummary.EarliestOrderTime) > 0)
                {
                    existMenuSummary.EarliestOrderTime = menuSummary.EarliestOrderTime;
                }
                if (existMenuSummary.LastPrepareTime.CompareTo(menuSummary.LastPrepareTime) > 0)
                {
                    existMenuSummary.LastPrepareTime = menuSummary.LastPrepareTime;
                }
            }
            else
            {
                menuSummaryDic.Add(key, menuSummary);
            }
        }

        /// <summary>
        /// NotifyFlag is true when the service counts any rows added for kdsName since
        /// lastNotifyTime. ServerTime is DateUtils.NowTime when the reply is built.
        /// </summary>
        public KDSNewAddNotifyDTO GetKDSNewAddNotify(string lastNotifyTime,string kdsName)
        {
            int newAddedCount = KitchenScreenService.CountNewAdded(lastNotifyTime, kdsName);
            
            return new KDSNewAddNotifyDTO() {
                NotifyFlag = newAddedCount >0 , ServerTime = DateUtils.NowTime
            };
        }

        /// <summary>
        /// Builds one card per unfinished main row, holding the main row and its instructions. It
        /// filters to a screen when one above zero is given, drops zero-quantity lines and empty
        /// cards, and sorts by send time and optionally by deadline. Returns null when there are no
        /// rows.
        /// </summary>
        public IEnumerable<KDSEachOrderDTO> GetKdsEachItem(int? screenNumber)
        {
            var profile = ProfileService.GetProfileRootCache();
            DateTime businessBeginTime = profile.BranchInfo.BeginTime;
            DateTime businessEndTime = profile.BranchInfo.EndTime;
            DateTime todayBeiginTime = BusinessTimeRule.GetTodayOrderBeiginTime(businessBeginTime, businessEndTime);

            IEnumerable<KitchenScreenItemDataVO> kitchenScreenItemDatas = KitchenScreenService.GetKitchenScreenItemDatas(todayBeiginTime);
            if (kitchenScreenItemDatas == null || kitchenScreenItemDatas.Count() <= 0)
            {
                return null;
            }
            //过滤已完成Item
            kitchenScreenItemDatas = kitchenScreenItemDatas.Where(n => n.Finished == false).ToList();

            //resequenlize the idno, eliminate the Gap...
            KitchenScreenItemDataRelationBuilder.ResetParentLevelIDNo(kitchenScreenItemDatas);

            List<KitchenScreenItemDataVO> parentScreenItemDatas = kitchenScreenItemDatas.Where(n => n.TopLevelID == n.ID || n.PrintParentID == n.ID).ToList();
            List<KitchenScreenItemDataVO> allChildItemDatas = null;
            // Same screen rule as AssembleKDSOrders, but rows here span many orders, so
            // instructions match their parent on both OrderNo and ID. Afterwards only parents on
            // the screen stay as cards.
            if (screenNumber != null && screenNumber > 0)
            {
                foreach (var kitchenScreenItemDataVOSub in kitchenScreenItemDatas)
                {
                    kitchenScreenItemDataVOSub.KithenScreenMap();
                }
                var pidList = parentScreenItemDatas.Where(n => !n.IsKitchenScreen((int)screenNumber)).ToList();
                if (pidList != null && pidList.Count() > 0)
                {
                    var allIdList = kitchenScreenItemDatas.Where(n => n.IsInstruction() && pidList.Exists(x => x.OrderNo == n.OrderNo && x.ID == n.PrintParentID)).ToList();
                    allChildItemDatas = kitchenScreenItemDatas.Where(n => !allIdList.Contains(n)).Where(n => !pidList.Contains(n)).ToList();
                }
                else
                {
                    allChildItemDatas = kitchenScreenItemDatas.ToList();
                }
                parentScreenItemDatas = parentScreenItemDatas.Where(n => n.IsKitchenScreen((int)screenNumber)).ToList();
            }
            else
            {
                allChildItemDatas = kitchenScreenItemDatas.ToList();
            }

            // Instructions are rows that are neither top-level nor their own print parent.
            var instructionList = allChildItemDatas.Where(n => n.TopLevelID != n.ID && n.PrintParentID != n.ID).ToList();

            var orderNos = parentScreenItemDatas.Select(x => x.OrderNo).Distinct().ToList(); // 获取order列表
            IEnumerable<OrderHead> orderHeads = Orderservice.GetOrderByOrderNoListWithNoItem(orderNos);
            var kdsOrderDtos = new List<KDSEachOrderDTO>();

            SysParameter kdsDineinTime = SysParameterService.GetFromCache("KDS_DININ_TIME", SysParamTypeEnum.KDS);

            SysParameter kdsTakeawayTime = SysParameterService.GetFromCache("KDS_TAKEAWAY_TIME", SysParamTypeEnum.KDS);

            SysParameter kdsQuickSaleTime = SysParameterService.GetFromCache("KDS_QUICK_SALE_TIME", SysParamTypeEnum.KDS);

            int dineInTime = kdsDineinTime == null ? 0 : kdsDineinTime.GetIntValue();
            int takeawayTime = kdsTakeawayTime == null ? 0 : kdsTakeawayTime.GetIntValue();
            int quickSaleTime = kdsQuickSaleTime == null ? 0 : kdsQuickSaleTime.GetIntValue();

            for (int i = 0; i < parentScreenItemDatas.Count; i++)
            {
                var mainItem = parentScreenItemDatas[i];
                var orderInfo = orderHeads.Where(x => x.OrderNo == mainItem.OrderNo).FirstOrDefault();
                var kdsEeachTime = new KDSEachOrderDTO()
                {
                    OrderNo = mainItem.OrderNo,
                    OrderType = orderInfo.OrderType,
                    TableNo = string.IsNullOrEmpty(orderInfo.TableNo) ? orderInfo.OrderNo.Substring(6, 4) : orderInfo.TableNo,
                    SendTime = mainItem.SentDateTime

                };
                // The due time shows only when it is set and differs from the branch's BeginTime.
                if (orderInfo.DueTime != null && orderInfo.DueTime != profile.BranchInfo.BeginTime)
                {
                    kdsEeachTime.DueTime = ((DateTime)orderInfo.DueTime).ToString("HH:mm");
                }

                if (kdsEeachTime.OrderType == OrderTypeEnum.TableServiceDineIn)
                {
                    kdsEeachTime.LastPrepareTime = mainItem.SentDateTime.AddMinutes(dineInTime);
                }
                else if (kdsEeachTime.OrderType == OrderTypeEnum.PhoneOrderTakeaway || kdsEeachTime.OrderType == OrderTypeEnum.PhoneOrderDelivery || kdsEeachTime.OrderType == OrderTypeEnum.PhoneOrderPickUp)
                {
                    kdsEeachTime.LastPrepareTime = mainItem.SentDateTime.AddMinutes(takeawayTime);
                }
                else if (kdsEeachTime.OrderType == OrderTypeEnum.QuickSaleTakeaway)
                {
                    kdsEeachTime.LastPrepareTime = mainItem.SentDateTime.AddMinutes(quickSaleTime);
                }

                kdsEeachTime.Items = new List<KDSEachItemDTO>();
                // Holds this main row's instructions plus the main row itself. Sorting by IDNo
                // puts them in sequence, and each line takes the main row's time-consuming flag.
                List<KitchenScreenItemDataVO> timeConsumingList = instructionList.Where(x => x.OrderNo == mainItem.OrderNo && x.PrintParentID == mainItem.ID).ToList();
                timeConsumingList.Add(mainItem);
                foreach (var item in timeConsumingList.OrderBy(x => x.IDNo).ToList())
                {
                    var EachItem = KDSEachItemDTO.Map(item);
                    EachItem.TimeConsumingItem = mainItem.TimeConsumingItem;
                    switch (item.PriceSelect)
                    {
                        case 0:
                            EachItem.SubDescription = item.SubDescription;
                            break;
                        case 1:
                            EachItem.SubDescription = item.SubDescription1;
                            break;
                        case 2:
                            EachItem.SubDescription = item.SubDescription2;
                            break;
                        case 3:
                            EachItem.SubDescription = item.SubDescription3;
                            break;
                    }

                    kdsEeachTime.Items.Add(EachItem);
                }

                kdsOrderDtos.Add(kdsEeachTime);
            }

            // Zero-quantity lines are removed first, so the next filter drops cards left empty.
            kdsOrderDtos.ForEach(n => n.Items = n.Items.Where(x => x.Qty != 0).ToList());
            //按照预计时间 进行排序
            kdsOrderDtos = kdsOrderDtos.Where(n => n.Items.Count() > 0).OrderBy(n => n.SendTime).ToList();

            SysParameter orderTimeSortConfig = SysParameterService.GetFromCache("KDS_ORDER_TIME_SORT_ENABLED", SysParamTypeEnum.KDS);
            if (orderTimeSortConfig != null && orderTimeSortConfig.GetBooleanValue())
            {
                kdsOrderDtos = kdsOrderDtos.OrderBy(x => x.LastPrepareTime).ToList();
            }


            return kdsOrderDtos;
        }

        /// <summary>
        /// Builds cards from today's done items for a screen, newest done first. Instructions join
        /// a main row only when their DoneDateTime equals the main row's, so rows done at different
        /// moments land on different cards. A takeSize above zero caps the count, so 25 cards with
        /// takeSize 10 returns the 10 newest. Returns null when nothing is done.
        /// </summary>
        public IEnumerable<KitchenDoneDTO> GetKitchenDoneList(int screenId, string machineId, int takeSize)
        {
            var profile = ProfileService.GetProfileRootCache();
            DateTime businessBeginTime = profile.BranchInfo.BeginTime;
            DateTime businessEndTime = profile.BranchInfo.EndTime;
            DateTime todayBeiginTime = BusinessTimeRule.GetTodayOrderBeiginTime(businessBeginTime, businessEndTime);

            IEnumerable<KitchenDoneItemVO> kitchenDoneItemVOs = KitchenScreenService.GetKitchenDoneItems(todayBeiginTime, screenId);
            if (kitchenDoneItemVOs == null || kitchenDoneItemVOs.Count() <= 0)
            {
                return null;
            }

            KitchenScreenItemDataRelationBuilder.ResetDoneParentLevelIDNo(kitchenDoneItemVOs);

            //当前屏幕可能没有 父类ItemCode  仅假如子类Item
            List<KitchenDoneItemVO> parentScreenItemDatas = kitchenDoneItemVOs.Where(n => n.TopLevelID == n.ID || n.PrintParentID == n.ID).ToList(); //只做当前屏关联的MainItem

            // Removes parents off this screen and their instructions, as in GetKdsEachItem. There
            // is no else branch, because the full list is already in kitchenDoneItemVOs.
            if (screenId > 0)
            {
                foreach (var kitchenScreenItemDataVOSub in kitchenDoneItemVOs)
                {
                    kitchenScreenItemDataVOSub.KithenScreenMap();
                }
                var pidList = parentScreenItemDatas.Where(n => !n.IsKitchenScreen(screenId)).ToList();
                if (pidList != null && pidList.Count() > 0)
                {
                    var allIdList = kitchenDoneItemVOs.Where(n => n.IsInstruction() && pidList.Exists(x => x.OrderNo == n.OrderNo && x.ID == n.PrintParentID)).ToList();
                    kitchenDoneItemVOs = kitchenDoneItemVOs.Where(n => !allIdList.Contains(n)).Where(n => !pidList.Contains(n)).ToList();
                }
                parentScreenItemDatas = parentScreenItemDatas.Where(n => n.IsKitchenScreen(screenId)).ToList();
            }

            var instructionList = kitchenDoneItemVOs.Where(n => n.TopLevelID != n.ID && n.PrintParentID != n.ID).ToList();

            var orderNos = parentScreenItemDatas.Select(x => x.OrderNo).Distinct().ToList(); // 获取order列表
            IEnumerable<OrderHead> orderHeads = Orderservice.GetOrderByOrderNoListWithNoItem(orderNos);

            var kitchenDoneList = new List<KitchenDoneDTO>();

            for (int i = 0; i < parentScreenItemDatas.Count; i++)
            {
                var mainItem = parentScreenItemDatas[i];
                var kitchenDoneDTOTemp = orderHeads.Where(x => x.OrderNo == mainItem.OrderNo).FirstOrDefault();
                var kitchenDoneDTO = new KitchenDoneDTO()
                {
                    OrderNo = mainItem.OrderNo,
                    DoneDateTime = mainItem.DoneDateTime,
                    OrderType = kitchenDoneDTOTemp.OrderType,
                    TableNo = string.IsNullOrEmpty(kitchenDoneDTOTemp.TableNo) ? kitchenDoneDTOTemp.OrderNo.Substring(6, 4) : kitchenDoneDTOTemp.TableNo
                };
                List<KitchenDoneItemVO> timeConsumingList = instructionList.Where(x => x.OrderNo == mainItem.OrderNo && x.PrintParentID == mainItem.ID && x.DoneDateTime == mainItem.DoneDateTime).ToList();
                timeConsumingList.Add(mainItem);
                foreach (var item in timeConsumingList.OrderBy(x => x.IDNo).ToList())
                {
                    KitchenDoneDetailDTO detail = KitchenDoneDetailDTO.Map(item);
                    switch (item.PriceSelect)
                    {
                        case 0:
                            detail.SubDescription = item.SubDescription;
                            break;
                        case 1:
                            detail.SubDescription = item.SubDescription1;
                            break;
                        case 2:
                            detail.SubDescription = item.SubDescription2;
                            break;
                        case 3:
                            detail.SubDescription = item.SubDescription3;
                            break;
                    }
                    kitchenDoneDTO.AddItem(detail);
                }
                kitchenDoneList.Add(kitchenDoneDTO);
            }
            kitchenDoneList = kitchenDoneList.OrderByDescending(x => x.DoneDateTime).ToList();
            if (takeSize > 0 && kitchenDoneList.Count() > takeSize)
            {
                return kitchenDoneList.Take(takeSize).ToList();
            }
            return kitchenDoneList;
        }

        /// <summary>
        /// Reprints done items. Only BuzIds found in the done-activity records are printed, and the
        /// print facade's result is returned. An empty request, or none of its ids found, throws
        /// PRINT_KITCHEN_REDO_IS_NOT_FROM_DONE_SCREEN.
        /// </summary>
        public Ralvario.Infrastructure.Common.Entities.BooleanResult KitchenOrderDoneReprint(KitchenOrderDoneReprintReq req)
        {
            IEnumerable<string> ids = req.Items.Select(x => x.BuzId.ToString());
            if (ids == null || ids.Count() == 0)
            {
                throw new MessageException(QuokkaMessageType.PRINT_KITCHEN_REDO_IS_NOT_FROM_DONE_SCREEN);
            }
            var items = KitchenDoneActivityService.ListByIds(ids);
            if (items.Count() == 0)
            {
                throw new MessageException(QuokkaMessageType.PRINT_KITCHEN_REDO_IS_NOT_FROM_DONE_SCREEN);
            }
            return this.PrintFacade.OrderPrint(new OrderPrintReq()
            {
                JobKind = Ralvario.Quokka.Data.Service.Domain.Enums.PrintJobKindEnum.KdsDonePrintJobList,
                MachineID = req.MachineID,
                OrderNo = req.OrderNo,
                ItemIDStr = string.Join(",", items.Select(x => x.BuzId)),
                PrintAll = false
            });
        }

        /// <summary>
        /// Passes the order number, IDNo and colour to the service and wraps its bool in a
        /// BooleanResult.
        /// </summary>
        public BooleanResult syncItemColor(KitchenSyncItemColorReq req)
        {
            return BooleanResult.Value(KitchenScreenService.syncItemColor(req.OrderNo, req.IDNo, req.ItemColor));
        }

        /// <summary>
        /// Caches member info for members on recent orders. Each run scans from the later of the
        /// business-day start and the previous run's mark, and fetches only members not already
        /// cached, in batches of API_QUERY_BATCH_SIZE. Exceptions are logged and not rethrown.
        /// </summary>
        public void MemberCache()
        {
            try
            {
                var profileRoot = ProfileService.GetProfileRootCache();
                DateTime businessBeginTime = profileRoot.BranchInfo.BeginTime;
                DateTime businessEndTime = profileRoot.BranchInfo.EndTime;
                DateTime todayBeiginTime = BusinessTimeRule.GetTodayOrderBeiginTime(businessBeginTime, businessEndTime);

                DateTime checkTime = _lastCheckTime < todayBeiginTime ? todayBeiginTime : _lastCheckTime;
                // The mark is set to five seconds before now, before the query runs, so
                // consecutive runs overlap. A run at 12:00:00 makes the next one scan from
                // 11:59:55.
                _lastCheckTime = DateTime.Now.AddSeconds(-5);

                var memberDetails = OrderHeadRepository.ListOrderMembersWithMember(checkTime);
                if (memberDetails == null || !memberDetails.Any())
                {
                    return;
                }

                // Empty MemberIDs are ignored and duplicates removed. The cache check below then
                // leaves only members without an entry.
                var memberCodes = memberDetails.Where(o => !string.IsNullOrEmpty(o.MemberID)).Select(o => o.MemberID).Distinct().ToList();
                if (!memberCodes.Any())
                {
                    return;
                }

                var missingMemberCodes = new List<string>();
                foreach (var memberCode in memberCodes)
                {
                    CacheKey cacheKey = new CacheKey("Member_" + memberCode, 120, true);
                    if (MemoryCacheManager.Get<KDSMemberDisplayInfoDTO>(cacheKey) == null)
                    {
                        missingMemberCodes.Add(memberCode);
                    }
                }

                if (!missingMemberCodes.Any())
                {
                    return;
                }

                // 批量处理缺失的会员信息
                for (int i = 0; i < missingMemberCodes.Count; i += API_QUERY_BATCH_SIZE)
                {
                    var batchMemberCodes = missingMemberCodes.Skip(i).Take(API_QUERY_BATCH_SIZE).ToList();
                    refreshCacheMembers(batchMemberCodes);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("缓存订单会员信息全局失败", ex);
            }
        }

        /// <summary>
        /// Looks up the given member codes, comma-joined, for the current merchant and branch, and
        /// stores each returned record under "Member_" plus its MemberCode. Each cache write is
        /// waited on before the next one. Failures are logged with the codes, and a null list logs
        /// as empty.
        /// </summary>
        public void refreshCacheMembers(List<string> memberCodes)
        {
            try
            {
                var memberCodesStr = string.Join(",", memberCodes);
                var memberList = MemberService.QueryMembersByMemberCodes(RequestContext.MerchantId, RequestContext.BranchId, memberCodesStr);
                if (memberList != null && memberList.isSuccess() && memberList.Data != null && memberList.Data.RecordList != null)
                {
                    foreach (var item in memberList.Data.RecordList)
                    {
                        CacheKey cacheKey = new CacheKey("Member_" + item.MemberCode, 120, true);
                        MemoryCacheManager.SetAsync(cacheKey, item).Wait();
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error($"预缓存会员信息失败，会员编号：{string.Join(",", memberCodes ?? new List<string>())}", ex);
            }
        }
    }
}
