/*
 * Admin-side setup for menu items: it reads items and builds DTOs carrying their category links,
 * ingredients and tags, and it writes items through the base facade before rewriting those linked
 * records. Add and Update let the base class save the item first and replace category links, the
 * ingredients record and tag links, all keyed by ItemCode, only when that save reports success.
 * Add also checks the item code, barcodes and Xero account code against each other and against
 * stored items, and advances a per-prefix sequence for prefixed codes. Update pushes sold-out
 * changes to the online service when licensed. Other methods list items by category or group,
 * reorder them and upload local pictures to S3.
 */
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Infrastructure.Platform.Service.Sequence;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Utils;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Online.Service.Application;
using Ralvario.Quokka.Online.Service.Commands;
using Ralvario.Quokka.Product.Service;
using Ralvario.Quokka.Product.Service.Application;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Admin.Facade
{
    /// <summary>
    /// 菜单菜品设置
    /// </summary>
    public class MenuItemSetupFacade : BaseSetupFacade<IMenuItemService, MenuItemDTO, MenuItem>, ISetupFacade<MenuItemDTO>
    {
        /// <summary>
        /// 菜品配料
        /// </summary>
        [Ninject.Inject]
        public IIngredientsInfoService IngredientsInfoService { get; set; }

        /// <summary>
        /// 菜单分类
        /// </summary>
        [Ninject.Inject]
        public IMenuCategoryService MenuCategoryService { get; set; }

        /// <summary>
        /// 菜单分类相关的菜品
        /// </summary>
        [Ninject.Inject]
        public ICategoryMenuItemService CategoryMenuItemService { get; set; }

        /// <summary>
        /// 菜单组与组的分类
        /// </summary>
        [Ninject.Inject]
        public IMenuGroupLinkCategoryService MenuGroupLinkCategoryService { get; set; }

        /// <summary>
        /// Read only in Update, to check whether the local license allows online or QR-code
        /// ordering before a sold-out change is pushed.
        /// </summary>
        [Ninject.Inject]
        public IOrganizationSettingService OrganizationSettingService { get; set; }

        /// <summary>
        /// Used only in Update, to send a sold-out change to the online ordering side.
        /// </summary>
        [Ninject.Inject]
        public IOnlineSettingService OnlineSettingService { get; set; }

        /// <summary>
        /// 菜品
        /// </summary>
        [Ninject.Inject]
        public IMenuItemService MenuItemService { get; set; }


        /// <summary>
        /// 时间编码生成器
        /// </summary>
        [Ninject.Inject]
        public ISequenceRepository SequenceRepository { get; set; }

        /// <summary>
        /// 菜品标签
        /// </summary>
        [Ninject.Inject]
        public IItemTagService ItemTagService { get; set; }

        /// <summary>
        /// 菜品与菜品标签
        /// </summary>
        [Ninject.Inject]
        public IMenuItemTagService MenuItemTagService { get; set; }

        /// <summary>
        /// 获取菜单的列表
        /// </summary>
        /// <returns></returns>
        public IEnumerable<MenuItemDTO> MenuList()
        {
            // Every item is loaded and mapped up front, and the links, categories and ingredients
            // below are each loaded once, so the loop only matches in memory.
            IList<MenuItemDTO> menuItemList = MenuItemDTO.MapList(GetService().ListAll());

            // Category links grouped by ItemCode, so one item's links are found by key; an item
            // linked to three categories maps to one group of three links.
            var itemCategoryGroup = CategoryMenuItemService.ListAll()
                .GroupBy(s => s.ItemCode).ToDictionary(g => g.Key, g => g);

            var allCategoryList = MenuCategoryService.ListAll();

            var menuIngredientsList = IngredientsInfoService.ListAll();
            foreach (MenuItemDTO menu in menuItemList)
            {


                if (itemCategoryGroup.ContainsKey(menu.ItemCode))
                {
                    var itemCategoryList = itemCategoryGroup[menu.ItemCode];
                    if (itemCategoryList != null && itemCategoryList.Count() > 0)
                    {
                        // Keeps each category whose name appears among this item's links; the
                        // result follows the order of allCategoryList, not the order of the links.
                        var categoryList = allCategoryList.Where(x => itemCategoryList.Any(p => p.Category == x.Category));

                        if (categoryList != null)
                        {
                            List<CategorySimpleDTO> categorySimpleDTOList = new List<CategorySimpleDTO>();

                            foreach (MenuCategory item in categoryList)
                            {
                                categorySimpleDTOList.Add(CategorySimpleDTO.Map(item));
                            }

                            menu.CategoryList = categorySimpleDTOList;
                            // Runs after CategoryList is assigned and passes the raw links, so the
                            // DTO receives each link's OrderIndex alongside the mapped categories.
                            menu.setMenuItemCategorySort(itemCategoryList.ToList());
                            menu.SetCategoryNameByList();


                        }
                    }

                    //添加菜品配料信息
                    var itemIngredients = menuIngredientsList.FirstOrDefault(x => x.ItemCode == menu.ItemCode);
                    // Ingredients are looked up only inside the category-link check, so an item
                    // without any category link is returned without them; the first record whose
                    // ItemCode matches is used.
                    if (itemIngredients != null)
                    {
                        menu.Ingredients = itemIngredients.Ingredients;
                    }
                }

            }
            // Every item is returned, including those with no category links, whose CategoryList
            // is left untouched.
            return menuItemList;
        }

        /// <summary>
        /// 获取一个设置实体
        /// </summary>
        /// <param name="entityKey"></param>
        /// <param name="parentId"></param>
        public override MenuItemDTO Get(string entityKey, string parentId = null)
        {
            // The base facade loads the item; a null result skips all enrichment and is returned
            // as null.
            MenuItemDTO dto = base.Get(entityKey, parentId);
            if (dto != null)
            {
                IEnumerable<CategoryMenuItem> cmiList = CategoryMenuItemService.CategoryMenuItems(dto.ItemCode);
                // Category links for the item give the category names, which are resolved to full
                // categories in one call.
                var categories = MenuCategoryService.ListByCategoryNames(cmiList.Select(x => x.Category));
                if (categories != null)
                {
                    dto.CategoryList = EntityUtils.MapperList<MenuCategory, CategorySimpleDTO>(categories).ToList();
                }

                //配料信息
                var ingredients = IngredientsInfoService.GetById(dto.ItemCode);
                // Ingredients are read by the item code, the same key Add and Update use when they
                // remove and rewrite this record.
                if (ingredients != null)
                {
                    dto.Ingredients = ingredients.Ingredients;
                }


                // 获取关联标签
                var itemTags = MenuItemTagService.ListByItemCode(dto.ItemCode);

                // Tags are loaded only when the item has tag links; otherwise ItemTagList is left
                // untouched.
                if (itemTags != null && itemTags.Count() > 0)
                {
                    // 所有标签	
                    var tags = ItemTagService.ListAll();
                    var itemTagCodes = itemTags.Select(tag => tag.ItemTagCode);
                    // Keeps tags whose code is linked to the item and orders them by that code's
                    // position in the link list: links [B, A] give tags B then A. A linked code
                    // with no matching tag is dropped.
                    var tagsList = tags.Where(tag => itemTagCodes.Contains(tag.Code)).OrderBy(tag => itemTagCodes.ToList().IndexOf(tag.Code)).ToList();
                    dto.ItemTagList = EntityUtils.MapperList<ItemTag, ItemTagDTO>(tagsList).ToList();
                }

            }
            return dto;
        }

        /// <summary>
        /// 添加一个设置实体
        /// </summary>
        /// <param name="setupDTO">实体DTO</param>
        public override BooleanResult Add(MenuItemDTO setupDTO)
        {
            // ItemCode is the key for every linked record written below, so a blank code is
            // rejected before anything is stored.
            if (string.IsNullOrWhiteSpace(setupDTO.ItemCode))
            {
                throw new MessageException(QuokkaMessageType.ENTITY_KEY_NOT_EXIST, "ItemCode");
            }

            #region "菜品编号"

            // Codes starting with ^, ~, _ or $ must be that character followed by an integer:
            // "^12" passes, while "^A1" and a bare "^" fail with ENTITY_KEY_INVALID. The number is
            // parsed again after the save to feed the sequence.
            if (setupDTO.ItemCode.StartsWith("^") || setupDTO.ItemCode.StartsWith("~") || setupDTO.ItemCode.StartsWith("_") || setupDTO.ItemCode.StartsWith("$"))
            {
                int sub = 0;
                if (!int.TryParse(setupDTO.ItemCode.Substring(1), out sub))
                {
                    throw new MessageException(QuokkaMessageType.ENTITY_KEY_INVALID, "ItemCode");
                }
            }

            #endregion

            #region "条码"

            // The item's four barcodes; the same values are copied into barcodeCheck and compared
            // pair by pair.
            var barcodeArr = new string[] { setupDTO.BarCode, setupDTO.BarCode1, setupDTO.BarCode2, setupDTO.BarCode3 };

            var barcodeCheck = new string[] { setupDTO.BarCode, setupDTO.BarCode1, setupDTO.BarCode2, setupDTO.BarCode3 };

            // Compares each non-empty barcode with every other slot: BarCode "123" and BarCode2
            // "123" throw BARCODE_DUPLICATE with "123", while empty slots never clash.
            for (int i = 0; i < barcodeArr.Length; i++)
            {

                for (int j = 0; j < barcodeCheck.Length; j++)
                {
                    if (i != j)
                    {
                        if (!string.IsNullOrEmpty(barcodeArr[i]) && !string.IsNullOrEmpty(barcodeArr[j]))
                        {
                            if (barcodeArr[i] == barcodeCheck[j])
                            {
                                throw new MessageException(QuokkaMessageType.BARCODE_DUPLICATE, barcodeArr[i]);
                            }
                        }

                    }
                }

            }


            //查询记录中的条码 是否相同
            if (!string.IsNullOrEmpty(setupDTO.BarCode))
            {
                // Each non-empty barcode must not already belong to a different item; a match on
                // the same ItemCode is allowed, so re-adding an existing item with its own
                // barcodes passes.
                MenuItem itemBarCode = MenuItemService.GetMenuItemByBarcode(setupDTO.BarCode);
                if (itemBarCode != null)
                {
                    if (itemBarCode.ItemCode != setupDTO.ItemCode)
                    {
                        throw new MessageException(QuokkaMessageType.BARCODE_EXIST, setupDTO.BarCode);
                    }
                    
                }
            }
            if (!string.IsNullOrEmpty(setupDTO.BarCode1))
            {
                MenuItem itemBarCode = MenuItemService.GetMenuItemByBarcode(setupDTO.BarCode1);
                if (itemBarCode != null)
                {
                    if (itemBarCode.ItemCode != setupDTO.ItemCode)
                    {
                        throw new MessageException(QuokkaMessageType.BARCODE_EXIST, setupDTO.BarCode1);
                    }
                    
                }
            }
            if (!string.IsNullOrEmpty(setupDTO.BarCode2))
            {
                MenuItem itemBarCode = MenuItemService.GetMenuItemByBarcode(setupDTO.BarCode2);
                if (itemBarCode != null)
                {
                    if (itemBarCode.ItemCode != setupDTO.ItemCode)
                    {
                        throw new MessageException(QuokkaMessageType.BARCODE_EXIST, setupDTO.BarCode2);
                    }
                }
            }
            if (!string.IsNullOrEmpty(setupDTO.BarCode3))
            {
                MenuItem itemBarCode = MenuItemService.GetMenuItemByBarcode(setupDTO.BarCode3);
                if (itemBarCode != null) {
                    if (itemBarCode.ItemCode != setupDTO.ItemCode)
                    {
                        throw new MessageException(QuokkaMessageType.BARCODE_EXIST, setupDTO.BarCode3);
                    }
                }
            }

            #endregion

            #region "Xero科目不能相同"

            // Same rule for the Xero account code: only this item code may hold it, otherwise
            // XERO_ACCOUNT_EXIST is thrown.
            if (!string.IsNullOrEmpty(setupDTO.XeroAccountCode))
            {
                MenuItem xeroItem = MenuItemService.GetMenuItemByAccountCode(setupDTO.XeroAccountCode);
                if (xeroItem != null)
                {
                    if (xeroItem.ItemCode != setupDTO.ItemCode)
                    {
                        throw new MessageException(QuokkaMessageType.XERO_ACCOUNT_EXIST, setupDTO.XeroAccountCode);
                    }

                }
            }
            #endregion

            // Every check above runs before the base save; the linked records below are written
            // only when the save reports success.
            BooleanResult result = base.Add(setupDTO);
            if (result.Result)
            {
                //菜品分类
                if (setupDTO.CategoryList != null && setupDTO.CategoryList.Count() > 0)
                {
                    // Existing links are cleared and rebuilt only when the DTO carries categories;
                    // a null or empty CategoryList leaves stored links as they are.
                    CategoryMenuItemService.RemoveByParentId(setupDTO.ItemCode);
                    foreach (CategorySimpleDTO item in setupDTO.CategoryList)
                    {
                        CategoryMenuItem crs = new CategoryMenuItem()
                        {
                            Category = item.Category,
                            ItemCode = setupDTO.ItemCode,
                            OrderIndex = item.OrderIndex,
                            CreatedAt = DateUtils.LocalTime,
                            UpdatedAt = DateUtils.LocalTime
                        };
                        CategoryMenuItemService.Add(crs);
                    }
                }
                //菜品配料信息
                IngredientsInfoService.RemoveById(setupDTO.ItemCode);
                // The ingredients record is removed and written again on every successful add,
                // even when Ingredients is null.
                IngredientsInfoService.Add(new IngredientsInfo()
                {
                    ItemCode = setupDTO.ItemCode,
                    Ingredients = setupDTO.Ingredients
                });

                #region "更新菜品编号"

                if (setupDTO.ItemCode.StartsWith("^") || setupDTO.ItemCode.StartsWith("~") || setupDTO.ItemCode.StartsWith("_") || setupDTO.ItemCode.StartsWith("$"))
                {
                    int sub = 0;
                    if (!int.TryParse(setupDTO.ItemCode.Substring(1), out sub))
                    {
                        throw new MessageException(QuokkaMessageType.ENTITY_KEY_INVALID, "ItemCode");
                    }
                    // The first character selects the sequence row: ^ and ~ use MENU_ITEM_INS, _
                    // and $ use MENU_ITEM_SUB, each stored under its own prefix character.
                    string itemcodeHeader = setupDTO.ItemCode.Substring(0, 1);
                    string itemcodeSeqId = string.Empty;
                    if (setupDTO.ItemCode.StartsWith("^") || setupDTO.ItemCode.StartsWith("~"))
                    {
                        itemcodeSeqId = "MENU_ITEM_INS";
                    }
                    else
                    {
                        itemcodeSeqId = "MENU_ITEM_SUB";
                    }


                    Sequence itemSeq = SequenceRepository.GetById(itemcodeHeader, itemcodeSeqId);
                    // A missing sequence is created starting at 1, and sub is kept at least 1, so
                    // the raise below lifts it to the number the code carried when that is higher.
                    if (itemSeq == null)
                    {
                        itemSeq = new Sequence()
                        {
                            SequenceId = itemcodeSeqId,
                            ItemCode = itemcodeHeader,
                            NowNumber = 0,
                        };
                        itemSeq.NowNumber++;
                        SequenceRepository.Add(itemSeq);
                        sub = Math.Max(sub, 1);
                    }
                    // 一般新同步菜品时标签详情不在Admin端，需要同步並使用當前的流水號
                    if (sub > 0 && itemSeq != null && itemSeq.NowNumber < sub)
                    {
                        // Raises the counter to the code's number when that is higher: "^57" with
                        // NowNumber 40 sets it to 57 and saves; with NowNumber 60 nothing changes,
                        // so the counter never goes down.
                        itemSeq.NowNumber = sub;
                        SequenceRepository.UpdateById(itemSeq, itemSeq.ItemCode, itemSeq.SequenceId);
                    }

                }
                #endregion

                #region "菜品标签"
                if (!String.IsNullOrEmpty(setupDTO.ItemTagCodes))
                {

                    // Tag codes arrive as one comma-separated string; each is trimmed and stored
                    // with its position as OrderIndex, so "T1, T2" gives T1 at 0 and T2 at 1.
                    // Existing tag links are not removed here, unlike in Update.
                    List<string> strItemTagCodesList = setupDTO.ItemTagCodes.Split(',').Select(s => s.Trim()).ToList();
                    for (int i = 0; i < strItemTagCodesList.Count; ++i)
                    {
                        string itemTagCode = strItemTagCodesList[i];
                        MenuItemTag menuItemTag = new MenuItemTag()
                        {
                            ItemTagCode = itemTagCode,
                            ItemCode = setupDTO.ItemCode,
                            OrderIndex = i
                        };
                        MenuItemTagService.Add(menuItemTag);
                    }
                }
                #endregion
            }

            return result;
        }

        /// <summary>
        /// For every item, uploads each of the five pictures (main and four price pictures) that
        /// has an existing local file but no cloud address yet; fields that already have an address
        /// are skipped, so a second run handles only what is still outstanding.
        /// </summary>
        public void uploadImages()
        {
            var allItemList = GetService().ListAll();
            // The folder is environment/merchant/branch taken from the current request context and
            // is lowercased at each upload, while the file name keeps its case.
            var cloudFolder = StaticConfig.Environment.ToString() + "/" + RequestContext.MerchantId + "/" + RequestContext.BranchId;
            foreach (var item in allItemList)
            {
                var hasAny = false;
                if (string.IsNullOrEmpty(item.PictureCloudAddr) && !string.IsNullOrEmpty(item.PicturePath) && System.IO.File.Exists(item.PicturePath))
                {
                    var name = System.IO.Path.GetFileName(item.PicturePath);
                    // What ThumbnailHelper.MakeThumbnail builds from the local path is sent, and
                    // the returned address is stored on the in-memory item.
                    var res = Product.Service.Application.AmazonFileUploader.SendFileToS3(ThumbnailHelper.MakeThumbnail(item.PicturePath), cloudFolder.ToLower(), name);
                    item.PictureCloudAddr = res;
                    hasAny = true;
                }
                if (string.IsNullOrEmpty(item.PricePictureCloudAddr1) && !string.IsNullOrEmpty(item.PricePicture1) && System.IO.File.Exists(item.PricePicture1))
                {
                    var name = System.IO.Path.GetFileName(item.PricePicture1);
                    var res = Product.Service.Application.AmazonFileUploader.SendFileToS3(ThumbnailHelper.MakeThumbnail(item.PricePicture1), cloudFolder.ToLower(), name);
                    item.PricePictureCloudAddr1 = res;
                    hasAny = true;
                }
                if (string.IsNullOrEmpty(item.PricePictureCloudAddr2) && !string.IsNullOrEmpty(item.PricePicture2) && System.IO.File.Exists(item.PricePicture2))
                {
                    var name = System.IO.Path.GetFileName(item.PricePicture2);
                    var res = Product.Service.Application.AmazonFileUploader.SendFileToS3(ThumbnailHelper.MakeThumbnail(item.PricePicture2), cloudFolder.ToLower(), name);
                    item.PricePictureCloudAddr2 = res;
                    hasAny = true;
                }
                if (string.IsNullOrEmpty(item.PricePictureCloudAddr3) && !string.IsNullOrEmpty(item.PricePicture3) && System.IO.File.Exists(item.PricePicture3))
                {
                    var name = System.IO.Path.GetFileName(item.PricePicture3);
                    var res = Product.Service.Application.AmazonFileUploader.SendFileToS3(ThumbnailHelper.MakeThumbnail(item.PricePicture3), cloudFolder.ToLower(), name);
                    item.PricePictureCloudAddr3 = res;
                    hasAny = true;
                }
                if (string.IsNullOrEmpty(item.PricePictureCloudAddr4) && !string.IsNullOrEmpty(item.PricePicture4) && System.IO.File.Exists(item.PricePicture4))
                {
                    var name = System.IO.Path.GetFileName(item.PricePicture4);
                    var res = Product.Service.Application.AmazonFileUploader.SendFileToS3(ThumbnailHelper.MakeThumbnail(item.PricePicture4), cloudFolder.ToLower(), name);
                    item.PricePictureCloudAddr4 = res;
                    hasAny = true;
                }
                if (hasAny)
                {
                    // One write per item saves all five cloud addresses, including unchanged ones,
                    // and happens only when at least one upload took place.
                    GetService().UpdateItemCloudImageInfo(item.ItemCode,item.PictureCloudAddr,item.PricePictureCloudAddr1,item.PricePictureCloudAddr2,item.PricePictureCloudAddr3,item.PricePictureCloudAddr4);
                }
            }
        }

        /// <summary>
        /// 更新一个设置实体
        /// </summary>
        /// <param name="setupDTO"></param>
        /// <param name="entityKey"></param>
        /// <param name="parentId"></param>
        public override BooleanResult Update(MenuItemDTO setupDTO, string entityKey, string parentId = null)
        {
            // The stored item is read before the save so its old SoldOut flag can be compared;
            // when no item is found, the change counts as none.
            var oldItem = GetService().GetById(entityKey, parentId);
            var isSoldOutChanged = oldItem != null && oldItem.SoldOut != setupDTO.SoldOut;
            var now = DateTime.Now;
            if (isSoldOutChanged)
            {
                // Set on the DTO before base.Update so the same save carries the new time and sync
                // flag; the same now value is sent to the online service below.
                setupDTO.SoldOutUpdateTime = now;
                setupDTO.SoldOutSyncFlag = true;
            }
            BooleanResult result = base.Update(setupDTO, entityKey, parentId);
            if (result.Result)
            {

                // Old links are read before removal so categories the item already belonged to
                // keep their old OrderIndex. Unlike Add, links are removed even when CategoryList
                // is empty, leaving the item in no category.
                var oldCategoryItemList = CategoryMenuItemService.ListByParentId(setupDTO.ItemCode);
                CategoryMenuItemService.RemoveByParentId(setupDTO.ItemCode);
                //菜品分类
                if (setupDTO.CategoryList != null && setupDTO.CategoryList.Count() > 0)
                {

                    foreach (CategorySimpleDTO item in setupDTO.CategoryList)
                    {
                        var tempOldCatItem = oldCategoryItemList.Where(x => x.ItemCode == setupDTO.ItemCode && x.Category == item.Category).FirstOrDefault();
                        CategoryMenuItem cmi = new CategoryMenuItem()
                        {
                            Category = item.Category,
                            ItemCode = setupDTO.ItemCode,
                            OrderIndex = item.OrderIndex,
                            CreatedAt = DateUtils.LocalTime,
                            UpdatedAt = DateUtils.LocalTime
                        };
                        if (tempOldCatItem != null)
                        {
                            // An existing category keeps its position and only newly added ones
                            // take the DTO's OrderIndex: old link in C at 5, DTO sends C at 0 and
                            // D at 2, so C stays 5 and D gets 2.
                            cmi.OrderIndex = tempOldCatItem.OrderIndex;
                        }
                        CategoryMenuItemService.Add(cmi);
                    }
                }
                //菜品配料信息
                IngredientsInfoService.RemoveById(setupDTO.ItemCode);
                IngredientsInfoService.Add(new IngredientsInfo()
                {
                    ItemCode = setupDTO.ItemCode,
                    Ingredients = setupDTO.Ingredients
                });

                #region 菜品标签 "

                // All tag links are cleared first, so an empty ItemTagCodes removes every tag; the
                // list is then rebuilt with positions 0, 1, 2 in string order.
                MenuItemTagService.RemoveByParentId(setupDTO.ItemCode);

                if (!String.IsNullOrEmpty(setupDTO.ItemTagCodes))
                {

                    List<string> strItemTagCodesList = setupDTO.ItemTagCodes.Split(',').Select(s => s.Trim()).ToList();
                    for (int i = 0; i < strItemTagCodesList.Count; ++i)
                    {
                        string itemTagCode = strItemTagCodesList[i];
                        MenuItemTag menuItemTag = new MenuItemTag()
                        {
                            ItemTagCode = itemTagCode,
                            ItemCode = setupDTO.ItemCode,
                            OrderIndex = i
                        };
                        MenuItemTagService.Add(menuItemTag);
                    }
                }
                #endregion

                if (isSoldOutChanged)
                {
                    var license = OrganizationSettingService.GetLocalLicenseSetting();
                    // The change is pushed only when online-order or qrcode-order has a license
                    // count above zero; otherwise no call is made, though the sync flag saved
                    // above stays set.
                    if (license.GetLicenseCount("online-order") > 0 || license.GetLicenseCount("qrcode-order") > 0)
                    {
                        // The time string puts a space before the milliseconds, so 14:05:09 and
                        // 123 ms format as "14:05:09 123" after the date part.
                        var req = new MenuSoldOutReq()
                        {
                            productCode = setupDTO.ItemCode,
                            soldOut = setupDTO.SoldOut,
                            soldOutUpdateTime = now.ToString("yyyy-MM-dd HH:mm:ss fff"),
                            operateBy = "system",
                        };
                        OnlineSettingService.OnlineSoldOut(req);
                    }
                }
            }
            return result;
        }
        public override BooleanResult DeleteEntity(MenuItem entity)
        {
            // Only the category links and the ingredients record are removed with the item, and
            // only after the base delete succeeds; tag links are not touched here.
            BooleanResult result = base.DeleteEntity(entity);
            if (result.Result)
            {
                //菜品分类
                CategoryMenuItemService.RemoveByParentId(entity.ItemCode);
                //菜品配料信息
                IngredientsInfoService.RemoveById(entity.ItemCode);
            }
            return result;

        }


        /// <summary>
        /// 批量更新菜品
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public BooleanResult BatchUpdate(MenuItemBatchEditReq req)
        {
            // All items are updated inside one unit of work, completed only after the loop ends;
            // an exception on any code leaves Complete uncalled.
            using (UnitOfWork unitWork = new UnitOfWork())
            {
                foreach(var itemCode in req.ItemCodes)
                {
                    // A code with no stored item skips the field copy but still goes through the
                    // tag handling below.
                    var entity = GetService().GetById(itemCode);
                    if (entity != null)
                    {
                        // Copies the simple properties of FieldInfo onto the loaded entity, which
                        // is then saved under its own ItemCode.
                        EntityUtils.CopySimplePropeties(req.FieldInfo, entity, true);
                        GetService().UpdateById(entity, entity.ItemCode, null);
                    }
                    // A null ItemTagCodes leaves the tags unchanged; an empty one clears the tags of
                    // every listed item, including codes with no matching item.
                    if (req.FieldInfo.ItemTagCodes != null)
                        MenuItemTagService.RemoveByParentId(itemCode);

                    if (!String.IsNullOrEmpty(req.FieldInfo.ItemTagCodes))
                    {

                        // Same tag format as Add and Update (comma-separated, trimmed, position as
                        // OrderIndex), applied identically to each listed item.
                        List<string> strItemTagCodesList = req.FieldInfo.ItemTagCodes.Split(',').Select(s => s.Trim()).ToList();
                        for (int i = 0; i < strItemTagCodesList.Count; ++i)
                        {
                            string itemTagCode = strItemTagCodesList[i];
                            MenuItemTag menuItemTag = new MenuItemTag()
                            {
                                ItemTagCode = itemTagCode,
                                ItemCode = itemCode,
                                OrderIndex = i
                            };
                            MenuItemTagService.Add(menuItemTag);
                        }
                    }
                }
               
               
                unitWork.Complete();
            }

  
            // Reports true whenever the loop finishes; failures surface as exceptions, not as a
            // false result.
            return BooleanResult.Value(true);
        }


        /// <summary>
        /// 获取分类下的菜品
        /// </summary>
        public IEnumerable<MenuItemDTO> ListCategoryMenuItems(string category)
        {
            // Items are loaded by the category name, which is also used once to look up the
            // category for its CultureCategory.
            IEnumerable<MenuItem> list = GetService().ListCategoryMenuItems(category);

            MenuCategory categoryEntity = MenuCategoryService.GetMenuCategoryByName(category);

            IList<MenuItemDTO> menuItemList = new List<MenuItemDTO>();

            var menuIngredientsList = IngredientsInfoService.ListAll();
            foreach (MenuItem menuItem in list)
            {
                MenuItemDTO menuItemDTO = EntityUtils.Mapper<MenuItem, MenuItemDTO>(menuItem);
                // Category is set to the requested name, so an item linked to several categories
                // shows the one asked for.
                menuItemDTO.Category = category;

                //添加菜品配料信息
                var itemIngredients = menuIngredientsList.FirstOrDefault(x => x.ItemCode == menuItem.ItemCode);
                if (itemIngredients != null)
                {
                    menuItemDTO.Ingredients = itemIngredients.Ingredients;
                }

                // When no category is found by that name, CultureCategory is left untouched on
                // every item.
                if (categoryEntity != null)
                {
                    menuItemDTO.CultureCategory = categoryEntity.CultureCategory;
                }

                menuItemList.Add(menuItemDTO);
            }
            return menuItemList;
        }

        /// <summary>
        /// 获取菜单组下的菜品
        /// </summary>
        public IEnumerable<MenuItemDTO> ListGroupMenuItems(string groupCode)
        {
            var menuItemService = GetService();
            IList<MenuItemDTO> menuItemList = new List<MenuItemDTO>();

            var menuIngredientsList = IngredientsInfoService.ListAll();

            // The group's categories drive both the item query and the CultureCategory lookup
            // below.
            var categoryGroupList = MenuCategoryService.ListByGroupCode(groupCode);

            var list = menuItemService.ListMenuItemByCategories(categoryGroupList.Select(x => x.Category));
            foreach (MenuItem menuItem in list)
            {
                MenuItemDTO menuItemDTO = EntityUtils.Mapper<MenuItem, MenuItemDTO>(menuItem);

                //添加菜品配料信息
                var itemIngredients = menuIngredientsList.FirstOrDefault(x => x.ItemCode == menuItem.ItemCode);
                if (itemIngredients != null)
                {
                    menuItemDTO.Ingredients = itemIngredients.Ingredients;
                }

                // CultureCategory comes from the category matching the item's own CategoryCode,
                // not necessarily the one that brought it into the list; an item whose
                // CategoryCode is outside the group is left untouched.
                var cat = categoryGroupList.FirstOrDefault(x => x.Code == menuItem.CategoryCode);
                if (cat != null)
                {
                    menuItemDTO.CultureCategory = cat.CultureCategory;
                }
                menuItemList.Add(menuItemDTO);
            }
            return menuItemList;
        }

        /// <summary>
        /// 重新排序
        /// </summary>
        /// <param name="items"></param>
        public void RefreshArrange(IEnumerable<ArrangeItemDTO> items)
        {
            var menuItemService = GetService();
            foreach (var item in items)
            {
                // Without MainCode the item is reordered in the main item list; with MainCode its
                // position is changed inside that category's link, with MainCode as the category
                // and KeyCode as the item code.
                if (string.IsNullOrEmpty(item.MainCode))
                {
                    menuItemService.UpdateItemMainPosition(item.KeyCode, item.OrderIndex);
                }
                else
                {
                    CategoryMenuItemService.UpdateOrderIndex(item.MainCode, item.KeyCode, item.OrderIndex);
                }
            }
        }

        /// <summary>
        /// 重新排序
        /// </summary>
        /// <param name="itemCodes"></param>
        public void RefreshArrange(IEnumerable<string> itemCodes)
        {
            var menuItemService = GetService();
            // Positions follow the given order starting at 0: ["A", "B", "C"] sets A to 0, B to 1
            // and C to 2.
            var orderIndex = 0;
            foreach (var x in itemCodes)
            {
                menuItemService.UpdateItemMainPosition(x, orderIndex);
                orderIndex++;
            }
        }

        public void UpdateMenuItemImage(string itemCode, ImageSaveResult imageSaveResult)
        {
            // Stores both the local file path and the network-relative URL from the save result
            // against the item.
            GetService().UpdateItemImageInfo(itemCode, imageSaveResult.LocalFilePath, imageSaveResult.NetworkRelativeUrl);
        }

        /// <summary>
        /// 获取菜单组下的菜品 包括菜品组名和菜单分类的排序号
        /// </summary>
        public IEnumerable<MenuCategoryWithIndexDTO> ListGroupMenuItemsWithOrderIndex(string groupCode)
        {
            var menuItemService = GetService();

            var menuIngredientsList = IngredientsInfoService.ListAll();

            // Group-to-category links supply each category's position within this group, which
            // replaces the category's own OrderIndex below when a link exists.
            var menuGroupLinkCatList = MenuGroupLinkCategoryService.ListMenuGroupByGroupCode(groupCode);

            var categoryGroupList = MenuCategoryService.ListByGroupCode(groupCode);

            // One DTO per category of the group, each filled with its own item list, so the item
            // query runs once per category.
            IList<MenuCategoryWithIndexDTO> menuCategoryList = EntityUtils.MapperList<MenuCategory, MenuCategoryWithIndexDTO>(categoryGroupList);
            foreach (var item in menuCategoryList)
            {
                IList<MenuItemDTO> menuItemList = new List<MenuItemDTO>();
                var linkItem = menuGroupLinkCatList.Where(x => x.CategoryCode == item.Code).FirstOrDefault();
                if (linkItem != null)
                {
                    item.OrderIndex = linkItem.OrderIndex;
                }
                var list = menuItemService.ListCategoryMenuItems(item.Category);
                foreach (var menuItem in list)
                {
                    MenuItemDTO menuItemDTO = EntityUtils.Mapper<MenuItem, MenuItemDTO>(menuItem);

                    //添加菜品配料信息
                    var itemIngredients = menuIngredientsList.FirstOrDefault(x => x.ItemCode == menuItem.ItemCode);
                    if (itemIngredients != null)
                    {
                        menuItemDTO.Ingredients = itemIngredients.Ingredients;
                    }

                    // As in ListGroupMenuItems, CultureCategory follows the item's CategoryCode,
                    // which may differ from the category it is listed under.
                    var cat = categoryGroupList.FirstOrDefault(x => x.Code == menuItem.CategoryCode);
                    if (cat != null)
                    {
                        menuItemDTO.CultureCategory = cat.CultureCategory;
                    }
                    menuItemList.Add(menuItemDTO);
                }
                item.MenuItems = menuItemList;
            }
            // Returned in the order given by ListByGroupCode; the OrderIndex values are set but
            // the list is not sorted by them.
            return menuCategoryList;
        }
    }
}
