/*
 * Admin endpoints for instruction items: fetch, create, update and delete by itemCode, list by
 * group, category or in full, and replace an item's menu image. The form variants take multipart
 * data with up to two images, the main picture in "file" and the online menu picture in
 * "onlineMenuFile". Each image is saved through ImageFileManager.UploadImage as a MenuItem image,
 * and the resulting local paths and cloud addresses are written onto the DTO before the facade is
 * called. If an upload fails, its message is returned and the facade is not called, so nothing is
 * added or updated.
 */
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Infrastructure.Common.Entities;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Ninject;
using Microsoft.AspNetCore.Authorization;
using Ralvario.Infrastructure.Common.Utilities;
using System.Collections.Generic;

namespace Ralvario.Quokka.Api.core.Areas.Admin
{
    [Route("admin/api/instruction-item")]
    [ApiController]
    [AllowAnonymous]
    public class InstructionItemController : AdminControllerBase
    {
        /// <summary>
        /// Fetched from the static kernel on each access, in the same way as the other admin
        /// controllers here.
        /// </summary>
        public InstructionItemSetupFacade InstructionItemSetupFacade => StaticUtility.Kernel.Get<InstructionItemSetupFacade>();

        [HttpGet("{itemCode}")]
        public RespMessage<InstructionItemDTO> GetOne(string itemCode)
        {
            var result = InstructionItemSetupFacade.GetOne(itemCode);
            return RespMessage<InstructionItemDTO>.Success(result);
        }

        [HttpPost]
        public ResponseMessage AddOne([FromBody] InstructionItemDTO setupDTO)
        {
            var result = InstructionItemSetupFacade.Add(setupDTO);
            return ResponseMessage.BoolMessage(result);
        }

        /// <summary>
        /// Cases: with only file, one upload fills both the main and the online picture fields.
        /// With both files, each is uploaded separately. With only onlineMenuFile, the main picture
        /// fields keep whatever the form bound.
        /// </summary>
        [HttpPost("form")]
        public ResponseMessage AddOneWithForm([FromForm] InstructionItemDTO setupDTO, [FromForm(Name = "file")] IFormFile file, [FromForm(Name = "onlineMenuFile")] IFormFile onlineMenuFile)
        {
            if (file != null)
            {
                var uploadResult = ImageFileManager.UploadImage(file, ImageFileManager.ImageFileType.MenuItem);
                if (!uploadResult.IsSuccess)
                {
                    return ResponseMessage.BoolMessage(uploadResult.IsSuccess, uploadResult.Message);
                }

                setupDTO.PicturePath = uploadResult.LocalFilePath;
                setupDTO.PictureCloudAddr = uploadResult.NetworkRelativeUrl;

                // Without a separate online image, the online fields reuse the main upload's
                // result so both point at the same saved file.
                if (onlineMenuFile == null)
                {
                    setupDTO.OnlinePicturePath = uploadResult.LocalFilePath;
                    setupDTO.OnlinePictureCloudAddr = uploadResult.NetworkRelativeUrl;
                }
            }

            // Handle online menu image
            if (onlineMenuFile != null)
            {
                // This runs after the main upload. If it fails, the main image already written
                // earlier stays where it was saved, and the facade is not called.
                var uploadResult = ImageFileManager.UploadImage(onlineMenuFile, ImageFileManager.ImageFileType.MenuItem);
                if (!uploadResult.IsSuccess)
                {
                    return ResponseMessage.BoolMessage(uploadResult.IsSuccess, uploadResult.Message);
                }

                setupDTO.OnlinePicturePath = uploadResult.LocalFilePath;
                setupDTO.OnlinePictureCloudAddr = uploadResult.NetworkRelativeUrl;
            }

            var result = InstructionItemSetupFacade.Add(setupDTO);
            return ResponseMessage.BoolMessage(result);
        }

        [HttpPut("{itemCode}")]
        public ResponseMessage UpdateOne(string itemCode, [FromBody] InstructionItemDTO setupDTO)
        {
            var result = InstructionItemSetupFacade.Update(setupDTO, itemCode);
            return ResponseMessage.BoolMessage(result);
        }

        /// <summary>
        /// Mirrors AddOneWithForm, but ends with Update using the route's itemCode. Picture fields
        /// not set by an upload keep the values bound from the form.
        /// </summary>
        [HttpPut("form/{itemCode}")]
        public ResponseMessage UpdateOneWithForm(string itemCode, [FromForm] InstructionItemDTO setupDTO, [FromForm(Name = "file")] IFormFile file, [FromForm(Name = "onlineMenuFile")] IFormFile onlineMenuFile)
        {
            if (file != null)
            {
                var uploadResult = ImageFileManager.UploadImage(file, ImageFileManager.ImageFileType.MenuItem);
                if (!uploadResult.IsSuccess)
                {
                    return ResponseMessage.BoolMessage(uploadResult.IsSuccess, uploadResult.Message);
                }

                setupDTO.PicturePath = uploadResult.LocalFilePath;
                setupDTO.PictureCloudAddr = uploadResult.NetworkRelativeUrl;

                if (onlineMenuFile == null)
                {
                    setupDTO.OnlinePicturePath = uploadResult.LocalFilePath;
                    setupDTO.OnlinePictureCloudAddr = uploadResult.NetworkRelativeUrl;
                }
            }

            // Handle online menu image
            if (onlineMenuFile != null)
            {
                var uploadResult = ImageFileManager.UploadImage(onlineMenuFile, ImageFileManager.ImageFileType.MenuItem);
                if (!uploadResult.IsSuccess)
                {
                    return ResponseMessage.BoolMessage(uploadResult.IsSuccess, uploadResult.Message);
                }

                setupDTO.OnlinePicturePath = uploadResult.LocalFilePath;
                setupDTO.OnlinePictureCloudAddr = uploadResult.NetworkRelativeUrl;
            }

            var result = InstructionItemSetupFacade.Update(setupDTO, itemCode);
            return ResponseMessage.BoolMessage(result);
        }

        [HttpDelete("{itemCode}")]
        public ResponseMessage DeleteOne(string itemCode)
        {
            var result = InstructionItemSetupFacade.Delete(itemCode);
            return ResponseMessage.BoolMessage(result);
        }

        [HttpGet("group/{groupCode}")]
        public RespMessage<IEnumerable<InstructionItemDTO>> ListGroupInstructionItem(string groupCode)
        {
            var result = InstructionItemSetupFacade.ListGroupInstructionItems(groupCode);
            return RespMessage<IEnumerable<InstructionItemDTO>>.Success(result);
        }

        [HttpGet("category/{category}")]
        public RespMessage<IEnumerable<InstructionItemDTO>> ListCategoryInstructionItems(string category)
        {
            var result = InstructionItemSetupFacade.ListCategoryInstructionItems(category);
            return RespMessage<IEnumerable<InstructionItemDTO>>.Success(result);
        }

        [HttpPost("menu-image/{itemCode}")]
        public ResponseMessage Update(string itemCode, [FromForm(Name = "file")] IFormFile file)
        {
            // No null check on file here, and UploadImage reads its FileName at once, so the
            // request must carry a file. On success, the whole ImageSaveResult goes to the facade.
            // The response carries IsSuccess and Message, and Message is null on success because
            // UploadImage sets none then.
            var uploadResult = ImageFileManager.UploadImage(file, ImageFileManager.ImageFileType.MenuItem);
            if (uploadResult.IsSuccess)
            {
                InstructionItemSetupFacade.UpdateInstructionItemImage(itemCode, uploadResult);
            }
            return ResponseMessage.BoolMessage(uploadResult.IsSuccess, uploadResult.Message);
        }

        [HttpGet("list-all")]
        public RespMessage<IEnumerable<InstructionItemDTO>> ListInstructionItems()
        {
            var result = InstructionItemSetupFacade.ListInstructionItems();
            return RespMessage<IEnumerable<InstructionItemDTO>>.Success(result);
        }
    }
}
