/*
 * Converts a menu item entity into its DTO by copying display, stock and pricing flags field by
 * field, then flattening the entity's numbered price slots into a PriceList. The base price is
 * always added as PriceKind 0. Up to three further prices are added, but only when the item is
 * marked Multiple and the slot has a non-blank sub-description. Each price entry carries its
 * barcode, package, weekend and happy-hour prices and required points from the matching slot.
 */
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Facade.Dtos;
using System;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Facade.Assemblers
{
    public class MenuItemAssemler
    {
        public static  MenuItemDTO MapperMenuItem(MenuItem menuItem)
        {
            // Every scalar property is copied one by one, so a field added to both classes must
            // also be added here or it stays at its default in the DTO.
            var item = new MenuItemDTO
            {
                AutoPopSpellInstructionKeyboard = menuItem.AutoPopSpellInstructionKeyboard,
                AllowDiscount = menuItem.AllowDiscount,
                BorderColor = menuItem.BorderColor,
                CanBeRedeemItem = menuItem.CanBeRedeemItem,
                CategoryCode = menuItem.CategoryCode,
                CourseCode = menuItem.CourseCode,
                CultureDescription = menuItem.CultureDescription,
                CultureItemDescription = menuItem.CultureItemDescription,
                DefaultQty = menuItem.DefaultQty,
                Description1 = menuItem.Description1,
                Description2 = menuItem.Description2,
                Instruction = menuItem.Instruction,
                ItemCode = menuItem.ItemCode,
                ItemDescription1 = menuItem.ItemDescription1,
                ItemDescription2 = menuItem.ItemDescription2,
                MaximumQty = menuItem.MaximumQty,
                Multiple = menuItem.Multiple,
                NoteGroupCode = menuItem.NoteGroupCode,
                OnlyShowOnSubMenu = menuItem.OnlyShowOnSubMenu,
                OpenPrice = menuItem.OpenPrice,
                OrderIndex = menuItem.OrderIndex,
                OtherChargeItem = menuItem.OtherChargeItem,
                PictureCloudAddr = menuItem.PictureCloudAddr,
                PicturePath = menuItem.PicturePath,
                PromotionItem = menuItem.PromotionItem,
                Scalable = menuItem.Scalable,
                Recommended = menuItem.Recommended,
                PricePicture1 = menuItem.PricePicture1,
                PricePictureCloudAddr1 = menuItem.PricePictureCloudAddr1,
                PricePicture2 = menuItem.PricePicture2,
                PricePictureCloudAddr2 = menuItem.PricePictureCloudAddr2,
                PricePicture3 = menuItem.PricePicture3,
                PricePictureCloudAddr3 = menuItem.PricePictureCloudAddr3,
                PricePicture4 = menuItem.PricePicture4,
                PricePictureCloudAddr4 = menuItem.PricePictureCloudAddr4,
                SoldOut = menuItem.SoldOut,
                StockControl = menuItem.StockControl,
                StockQty = menuItem.StockQty,
                SubCategory = menuItem.SubCategory,
                TaxRate = menuItem.TaxRate,
                TimeConsumingItem = menuItem.TimeConsumingItem,
                AllowGift = menuItem.AllowGift,
                TareWeight = menuItem.TareWeight,
                DoNotAutoEnterSubmenuPage = menuItem.DoNotAutoEnterSubmenuPage,
                BgColor = menuItem.BgColor,
                ItemFontColor = menuItem.ItemFontColor
            };

            // Adds to the PriceList the new DTO must already hold. The base slot pairs Price with
            // HappyHourPrice1 and RequiredPoints1: happy-hour and points fields are numbered one
            // higher than the price slot, so slot n uses HappyHourPrice(n+1) and
            // RequiredPoints(n+1). OriPrice starts equal to Price, and CultureSubDescription is
            // seeded from SubDescription rather than from a culture-specific field.
            item.PriceList.Add(new MenuItemPriceDTO
            {
                SubDescription = menuItem.SubDescription, CultureSubDescription = menuItem.SubDescription,
                Price = menuItem.Price, OriPrice = menuItem.Price,PackagePrice = menuItem.PackagePrice,WeekendPrice = menuItem.WeekendPrice,HappyHourPrice = menuItem.HappyHourPrice1,
                BarCode = menuItem.BarCode, PriceKind = 0,RequiredPoints = menuItem.RequiredPoints1
            });
            // Multiple is read from the DTO just copied. When it is false, any SubDescription1–3
            // values on the entity are ignored and the list has exactly one entry.
            if (item.Multiple)
            {
                // Each extra slot is checked on its own, so a blank SubDescription1 skips only
                // slot 1. For example, with SubDescription1 empty and SubDescription2 and 3
                // filled, the PriceKind values are 0, 2, 3, with a gap.
                if (!String.IsNullOrWhiteSpace(menuItem.SubDescription1))
                {
                    item.PriceList.Add(new MenuItemPriceDTO
                    {
                        SubDescription = menuItem.SubDescription1, CultureSubDescription = menuItem.SubDescription1,
                        Price = menuItem.Price1, OriPrice = menuItem.Price1,PackagePrice = menuItem.PackagePrice1,WeekendPrice = menuItem.WeekendPrice1,HappyHourPrice = menuItem.HappyHourPrice2,
                        BarCode = menuItem.BarCode1, PriceKind = 1,RequiredPoints = menuItem.RequiredPoints2
                    });
                }

                // Slot 2 takes Price2, PackagePrice2, WeekendPrice2 and BarCode2, but
                // HappyHourPrice3 and RequiredPoints3, following the one-higher numbering.
                if (!String.IsNullOrWhiteSpace(menuItem.SubDescription2))
                {
                    item.PriceList.Add(new MenuItemPriceDTO
                    {
                        SubDescription = menuItem.SubDescription2, CultureSubDescription = menuItem.SubDescription2,
                        Price = menuItem.Price2, OriPrice = menuItem.Price2,PackagePrice = menuItem.PackagePrice2,WeekendPrice = menuItem.WeekendPrice2,HappyHourPrice = menuItem.HappyHourPrice3,
                        BarCode = menuItem.BarCode2, PriceKind = 2,RequiredPoints = menuItem.RequiredPoints3
                    });
                }

                // Slot 3 is the last one, so the list never exceeds four entries.
                if (!String.IsNullOrWhiteSpace(menuItem.SubDescription3))
                {
                    item.PriceList.Add(new MenuItemPriceDTO
                    {
                        SubDescription = menuItem.SubDescription3, CultureSubDescription = menuItem.SubDescription3,
                        Price = menuItem.Price3, OriPrice = menuItem.Price3,PackagePrice = menuItem.PackagePrice3,WeekendPrice = menuItem.WeekendPrice3,HappyHourPrice = menuItem.HappyHourPrice4,
                        BarCode = menuItem.BarCode3, PriceKind = 3,RequiredPoints = menuItem.RequiredPoints4
                    });
                }
            }

            // The returned DTO is new, but any reference-typed values copied above are shared with
            // the entity.
            return item;
        }
    }
}
