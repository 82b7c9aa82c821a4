/*
 * Exposes the admin HTTP endpoints for menu items under admin/api/menu-item. Most endpoints
 * resolve MenuItemSetupFacade, call one facade method and wrap its result in RespMessage or
 * ResponseMessage. The two form endpoints first save each optional uploaded image through
 * ImageFileManager and copy the returned local path and network-relative URL into the DTO. They
 * then add or update the item, and the first failed upload returns its message and skips the
 * facade. Literal routes such as list-all, batch and arrange take precedence over the {itemCode}
 * templates for the same HTTP verb.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Ninject;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Quokka.Product.Service.Application;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Api.core.Areas.Admin
{
    [Route("admin/api/menu-item")]
    [ApiController]
    [AllowAnonymous]
    public class MenuItemController : AdminControllerBase
    {
        /// <summary>
        /// Resolved through Kernel.Get on every read of the property, so each endpoint fetches the
        /// facade afresh; whether that yields a new instance is set by the kernel's binding.
        /// </summary>
        public MenuItemSetupFacade MenuItemSetupFacade => Kernel.Get<MenuItemSetupFacade>();


        /// <summary>
        /// 获取菜单
        /// </summary>
        /// <returns></returns>
        [HttpGet("list-all")]
        public RespMessage<IEnumerable<MenuItemDTO>> MenuList()
        {
            var list = MenuItemSetupFacade.MenuList();

            return RespMessage<IEnumerable<MenuItemDTO>>.Success(list);
        }

        /// <summary>
        /// 获取菜单信息
        /// </summary>
        /// <returns></returns>
        [HttpGet("{itemCode}")]
        public RespMessage<MenuItemDTO> GetOne(string itemCode)
        {
            // The facade result is wrapped in Success without any check, so what the client sees
            // for an unknown itemCode depends only on what Get returns.
            var data = MenuItemSetupFacade.Get(itemCode);
            return RespMessage<MenuItemDTO>.Success(data);
        }

        /// <summary>
        /// 添加菜单
        /// </summary>
        /// <param name="setupDTO"></param>
        /// <returns></returns>
        [HttpPost]
        public ResponseMessage AddOne([FromBody] MenuItemDTO setupDTO)
        {
           // The boolean from Add alone decides the success flag of the response.
           var success= MenuItemSetupFacade.Add(setupDTO);
            return ResponseMessage.BoolMessage(success);
        }
        
        
        
        /// <summary>
        /// Multipart variant of AddOne: DTO fields and up to six files arrive in one form, and each
        /// file field is optional; a missing file leaves the matching DTO fields as they were bound
        /// from the form.
        /// </summary>
        [HttpPost]
        [Route("form")]
        public ResponseMessage AddOneWithForm([FromForm] MenuItemDTO setupDTO,
            [FromForm(Name = "picOneFile")] IFormFile picOneFile,
            [FromForm(Name = "picTwoFile")] IFormFile picTwoFile,
            [FromForm(Name = "picThreeFile")] IFormFile picThreeFile,
            [FromForm(Name = "picFourFile")] IFormFile picFourFile,
            [FromForm(Name = "file")] IFormFile file,
            [FromForm(Name = "onlineMenuFile")] IFormFile onlineMenuFile)
        {

            // Each upload block follows one pattern: save as a MenuItem image, return the upload's
            // own message on failure, otherwise store the local path and network-relative URL in
            // that slot's pair of fields (picOneFile goes to PricePicture1 and
            // PricePictureCloudAddr1, and so on).
            if (picOneFile != null)
            {
                var saveResult = ImageFileManager.UploadImage(picOneFile, ImageFileManager.ImageFileType.MenuItem);
                if (!saveResult.IsSuccess)
                {
                    // Returning here means the facade is never called, so no item is added.
                    return ResponseMessage.BoolMessage(saveResult.IsSuccess, saveResult.Message);
                }
                setupDTO.PricePicture1 = saveResult.LocalFilePath;
                setupDTO.PricePictureCloudAddr1 = saveResult.NetworkRelativeUrl;

            }
            if (picTwoFile != null)
            {
                var saveResult = ImageFileManager.UploadImage(picTwoFile, ImageFileManager.ImageFileType.MenuItem);
                if (!saveResult.IsSuccess)
                {
                    return ResponseMessage.BoolMessage(saveResult.IsSuccess, saveResult.Message);
                }
                setupDTO.PricePicture2 = saveResult.LocalFilePath;
                setupDTO.PricePictureCloudAddr2 = saveResult.NetworkRelativeUrl;

            }
            if (picThreeFile != null)
            {
                var saveResult = ImageFileManager.UploadImage(picThreeFile, ImageFileManager.ImageFileType.MenuItem);
                if (!saveResult.IsSuccess)
                {
                    return ResponseMessage.BoolMessage(saveResult.IsSuccess, saveResult.Message);
                }
                setupDTO.PricePicture3 = saveResult.LocalFilePath;
                setupDTO.PricePictureCloudAddr3 = saveResult.NetworkRelativeUrl;

            }
            if (picFourFile != null)
            {
                var saveResult = ImageFileManager.UploadImage(picFourFile, ImageFileManager.ImageFileType.MenuItem);
                if (!saveResult.IsSuccess)
                {
                    return ResponseMessage.BoolMessage(saveResult.IsSuccess, saveResult.Message);
                }
                setupDTO.PricePicture4 = saveResult.LocalFilePath;
                setupDTO.PricePictureCloudAddr4 = saveResult.NetworkRelativeUrl;
            }
            // file is the item's main picture and fills PicturePath and PictureCloudAddr.
            if (file != null)
            {
                var saveResult = ImageFileManager.UploadImage(file, ImageFileManager.ImageFileType.MenuItem);
                if (!saveResult.IsSuccess)
                {
                    return ResponseMessage.BoolMessage(saveResult.IsSuccess, saveResult.Message);
                }
                setupDTO.PicturePath = saveResult.LocalFilePath;
                setupDTO.PictureCloudAddr = saveResult.NetworkRelativeUrl;
                // When the item is flagged Instruction and no separate online picture was sent,
                // the main picture doubles as the online picture; e.g. file=a.png,
                // Instruction=true and no onlineMenuFile give OnlinePicturePath equal to a.png's
                // saved path.
                if (setupDTO.Instruction && onlineMenuFile == null)
                {
                    setupDTO.OnlinePicturePath = saveResult.LocalFilePath;
                    setupDTO.OnlinePictureCloudAddr= saveResult.NetworkRelativeUrl;
                }
            }

            // Runs after the main-picture block, so an explicit online picture wins: when it is
            // sent, the fallback above is skipped and these fields take its own upload result.
            if (onlineMenuFile != null)
            {
                var saveResult = ImageFileManager.UploadImage(onlineMenuFile, ImageFileManager.ImageFileType.MenuItem);
                if (!saveResult.IsSuccess)
                {
                    return ResponseMessage.BoolMessage(saveResult.IsSuccess, saveResult.Message);
                }
                setupDTO.OnlinePicturePath = saveResult.LocalFilePath;
                setupDTO.OnlinePictureCloudAddr = saveResult.NetworkRelativeUrl;
            }

            // Reached only when every file that was sent uploaded successfully, so the DTO carries
            // all new paths alongside the form fields.
            var success = MenuItemSetupFacade.Add(setupDTO);
            return ResponseMessage.BoolMessage(success);
        }

        /// <summary>
        /// 更新菜单
        /// </summary>
        /// <param name="itemCode"></param>
        /// <param name="setupDTO"></param>
        /// <returns></returns>
        [HttpPut("{itemCode}")]
        public ResponseMessage UpdateOne(string itemCode, [FromBody] MenuItemDTO setupDTO)
        {
            // The route's itemCode is passed separately from the body, so which of the two
            // identifies the record is decided inside the facade's Update.
            var success = MenuItemSetupFacade.Update(setupDTO, itemCode);
            return ResponseMessage.BoolMessage(success);
        }

        /// <summary>
        /// The literal segment batch outranks the {itemCode} template, so PUT
        /// admin/api/menu-item/batch lands here rather than in the single-item update; the shared
        /// name UpdateOne is a C# overload told apart by its parameters.
        /// </summary>
        [HttpPut("batch")]
        public ResponseMessage UpdateOne( [FromBody] MenuItemBatchEditReq req)
        {
            var success = MenuItemSetupFacade.BatchUpdate(req);
            return ResponseMessage.BoolMessage(success);
        }

        /// <summary>
        /// Same upload sequence as AddOneWithForm, ending in Update for the route's itemCode.
        /// Unlike the add form, the main picture is not copied into the online picture fields when
        /// Instruction is set, so those fields change only when onlineMenuFile is sent.
        /// </summary>
        [HttpPut]
        [Route("form/{itemCode}")]
        public ResponseMessage UpdateOneWithForm( string itemCode,[FromForm] MenuItemDTO setupDTO, 
            [FromForm(Name = "picOneFile")] IFormFile picOneFile,
            [FromForm(Name = "picTwoFile")] IFormFile picTwoFile,
            [FromForm(Name = "picThreeFile")] IFormFile picThreeFile,
            [FromForm(Name = "picFourFile")] IFormFile picFourFile,
            [FromForm(Name = "file")] IFormFile file,
            [FromForm(Name = "onlineMenuFile")] IFormFile onlineMenuFile)
        {
            if (picOneFile != null)
            {
                var saveResult = ImageFileManager.UploadImage(picOneFile, ImageFileManager.ImageFileType.MenuItem);
                if (!saveResult.IsSuccess)
                {
                    // An early return here leaves the stored item unchanged because Update is
                    // never reached.
                    return ResponseMessage.BoolMessage(saveResult.IsSuccess, saveResult.Message);
                }
                setupDTO.PricePicture1 = saveResult.LocalFilePath;
                setupDTO.PricePictureCloudAddr1 = saveResult.NetworkRelativeUrl;

            }
            if (picTwoFile != null)
            {
                var saveResult = ImageFileManager.UploadImage(picTwoFile, ImageFileManager.ImageFileType.MenuItem);
                if (!saveResult.IsSuccess)
                {
                    return ResponseMessage.BoolMessage(saveResult.IsSuccess, saveResult.Message);
                }
                setupDTO.PricePicture2 = saveResult.LocalFilePath;
                setupDTO.PricePictureCloudAddr2 = saveResult.NetworkRelativeUrl;

            }
            if (picThreeFile != null)
            {
                var saveResult = ImageFileManager.UploadImage(picThreeFile, ImageFileManager.ImageFileType.MenuItem);
                if (!saveResult.IsSuccess)
                {
                    return ResponseMessage.BoolMessage(saveResult.IsSuccess, saveResult.Message);
                }
                setupDTO.PricePicture3 = saveResult.LocalFilePath;
                setupDTO.PricePictureCloudAddr3 = saveResult.NetworkRelativeUrl;

            }
            if (picFourFile != null)
            {
                var saveResult = ImageFileManager.UploadImage(picFourFile, ImageFileManager.ImageFileType.MenuItem);
                if (!saveResult.IsSuccess)
                {
                    return ResponseMessage.BoolMessage(saveResult.IsSuccess, saveResult.Message);
                }
                setupDTO.PricePicture4 = saveResult.LocalFilePath;
                setupDTO.PricePictureCloudAddr4 = saveResult.NetworkRelativeUrl;
            }
            if (file != null)
            {
                var saveResult = ImageFileManager.UploadImage(file, ImageFileManager.ImageFileType.MenuItem);
                if (!saveResult.IsSuccess)
                {
                    return ResponseMessage.BoolMessage(saveResult.IsSuccess, saveResult.Message);
                }
                setupDTO.PicturePath = saveResult.LocalFilePath;
                setupDTO.PictureCloudAddr = saveResult.NetworkRelativeUrl;
            }

            if (onlineMenuFile != null)
            {
                var saveResult = ImageFileManager.UploadImage(onlineMenuFile, ImageFileManager.ImageFileType.MenuItem);
                if (!saveResult.IsSuccess)
                {
                    return ResponseMessage.BoolMessage(saveResult.IsSuccess, saveResult.Message);
                }
                setupDTO.OnlinePicturePath = saveResult.LocalFilePath;
                setupDTO.OnlinePictureCloudAddr = saveResult.NetworkRelativeUrl;
            }

            // Only reached once each file that was sent has been saved.
            var success = MenuItemSetupFacade.Update(setupDTO, itemCode);
            return ResponseMessage.BoolMessage(success);
        }

        /// <summary>
        /// 删除指示菜单
        /// </summary>
        /// <param name="itemCode"></param>
        /// <returns></returns>
        [HttpDelete("{itemCode}")]
        public ResponseMessage DeleteOne(string itemCode)
        {
            // The boolean from Delete alone decides the success flag.
            var success = MenuItemSetupFacade.Delete(itemCode);
            return ResponseMessage.BoolMessage(success);
        }

        /// <summary>
        /// 获取菜单组下面的菜单
        /// </summary>
        /// <param name="groupCode"></param>
        /// <returns></returns>
        [HttpGet("group/{groupCode}")]
        public RespMessage<IEnumerable<MenuItemDTO>> ListGroupMenuItem(string groupCode)
        {
            // The group code comes straight from the route and goes to the facade unchecked; the
            // result is always wrapped as a success.
            var items = MenuItemSetupFacade.ListGroupMenuItems(groupCode);
            return RespMessage<IEnumerable<MenuItemDTO>>.Success(items);
        }

        /// <summary>
        /// 获取分类下面的菜单
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        [HttpGet("category/{category}")]
        public RespMessage<IEnumerable<MenuItemDTO>> ListCategoryMenuItems(string category)
        {
            var items = MenuItemSetupFacade.ListCategoryMenuItems(category);
            return RespMessage<IEnumerable<MenuItemDTO>>.Success(items);
        }

        /// <summary>
        /// 保存指示菜单排序
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [HttpPut("arrange")]
        public ResponseMessage RefreshArrange([FromBody] IEnumerable<ArrangeItemDTO> req)
        {
            // The facade's outcome is not inspected, so the response reports success whenever
            // RefreshArrange returns without throwing; the literal arrange segment also outranks
            // {itemCode} for PUT.
            MenuItemSetupFacade.RefreshArrange(req);
            return ResponseMessage.BoolMessage(true);
        }
        /// <summary>
        /// Replaces only the image of an existing item: the whole upload result, not the two path
        /// strings, goes to the facade, and only when the save succeeded. Either way the response
        /// carries the upload's success flag and message, so the facade's own outcome does not
        /// change it unless it throws.
        /// </summary>
        [HttpPost("menu-image/{itemCode}")]
        public ResponseMessage Update(string itemCode, [FromForm(Name = "file")] IFormFile file)
        {
            var saveResult = ImageFileManager.UploadImage(file, ImageFileManager.ImageFileType.MenuItem);

            if (saveResult.IsSuccess)
            {
                MenuItemSetupFacade.UpdateMenuItemImage(itemCode, saveResult);
            }
            return ResponseMessage.BoolMessage(saveResult.IsSuccess, saveResult.Message);
        }

        /// <summary>
        /// 获取菜单组下面的菜单并带有项目分类信息
        /// </summary>
        /// <param name="groupCode"></param>
        /// <returns></returns>
        [HttpGet("group/{groupCode}/with-index")]
        public RespMessage<IEnumerable<MenuCategoryWithIndexDTO>> ListGroupMenuItemWithIndex(string groupCode)
        {
            // Returns MenuCategoryWithIndexDTO entries rather than plain items; the extra
            // with-index segment keeps this route apart from group/{groupCode}.
            var items = MenuItemSetupFacade.ListGroupMenuItemsWithOrderIndex(groupCode);
            return RespMessage<IEnumerable<MenuCategoryWithIndexDTO>>.Success(items);
        }
    }
}
