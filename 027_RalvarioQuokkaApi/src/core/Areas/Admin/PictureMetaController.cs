/*
 * Serves the admin REST endpoints under admin/api/picture for picture meta records: list, fetch,
 * add, update, delete, replace the image and reorder. Each action gets PictureMetaSetupFacade from
 * the static Ninject kernel and wraps the facade's result in RespMessage or ResponseMessage. The
 * form-based actions first pass an uploaded file to ImageFileManager. They copy the returned local
 * path and network-relative URL onto the DTO and only then hand the DTO to the facade. If the
 * upload fails, the action returns early with the upload's message and saves nothing.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Ninject;
using Ralvario.Infrastructure.Common;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Api.core.Areas.Admin
{
    [Route("admin/api/picture")]
    [ApiController]
    [AllowAnonymous]
    public class PictureMetaController : AdminControllerBase
    {
        /// <summary>
        /// The getter calls Kernel.Get on every read instead of caching the facade in the
        /// controller; whether each read yields a new instance depends on the kernel's binding.
        /// </summary>
        public PictureMetaSetupFacade PictureMetaSetupFacade => StaticUtility.Kernel.Get<PictureMetaSetupFacade>();

        [HttpGet]
        public RespMessage<IEnumerable<PictureMetaDTO>> List()
        {
            var list = PictureMetaSetupFacade.List();
            return RespMessage<IEnumerable<PictureMetaDTO>>.Success(list);
        }

        [HttpGet("{metaId}")]
        public RespMessage<PictureMetaDTO> GetOne(string metaId)
        {
            var one = PictureMetaSetupFacade.Get(metaId);
            return RespMessage<PictureMetaDTO>.Success(one);
        }
        
        [HttpPost]
        public ResponseMessage AddOne([FromBody] PictureMetaDTO setupDTO)
        {
            var res = PictureMetaSetupFacade.Add(setupDTO);
            return ResponseMessage.BoolMessage(res);
        }
        
        [HttpPost("form")]
        public ResponseMessage AddOneWithForm([FromForm] PictureMetaDTO setupDTO, [FromForm(Name = "file")] IFormFile file)
        {
            // The file is optional; without one, the DTO is added with whatever PicturePath and
            // PictureCloudAddr the form itself supplied.
            if (file != null)
            {
                var imageRes = ImageFileManager.UploadImage(file, ImageFileManager.ImageFileType.MetaPicture);
                // Returning here keeps the facade from being called after a failed upload, so no
                // record is added without its file.
                if (!imageRes.IsSuccess) return ResponseMessage.BoolMessage(imageRes.IsSuccess, imageRes.Message);
                setupDTO.PicturePath = imageRes.LocalFilePath;
                // Both fields come from the same upload result, so the stored local path and
                // network URL always refer to the same file.
                setupDTO.PictureCloudAddr = imageRes.NetworkRelativeUrl;
            }
            var res = PictureMetaSetupFacade.Add(setupDTO);
            return ResponseMessage.BoolMessage(res);
        }
        
        /// <summary>
        /// Both limits are 100 * 1024 * 1024 = 104,857,600 bytes, which raises the request and
        /// multipart body caps for video; the other form actions keep the default limits.
        /// </summary>
        [HttpPost("form-video")]
        [RequestSizeLimit(100 * 1024 * 1024)]
        [RequestFormLimits(MultipartBodyLengthLimit = 100 * 1024 * 1024)] 
        public ResponseMessage AddOneVideoWithForm([FromForm] PictureMetaDTO setupDTO, [FromForm(Name = "file")] IFormFile file)
        {
            if (file != null)
            {
                // A video goes into the same PicturePath and PictureCloudAddr fields that images
                // use, so the stored record does not tell the two kinds apart.
                var imageRes = ImageFileManager.UploadVideo(file);
                if (!imageRes.IsSuccess) return ResponseMessage.BoolMessage(imageRes.IsSuccess, imageRes.Message);
                setupDTO.PicturePath = imageRes.LocalFilePath;
                setupDTO.PictureCloudAddr = imageRes.NetworkRelativeUrl;
            }
            var res = PictureMetaSetupFacade.Add(setupDTO);
            return ResponseMessage.BoolMessage(res);
        }
        
        [HttpPut("{metaId}")]
        public ResponseMessage UpdateOne(string metaId, [FromBody] PictureMetaDTO setupDTO)
        {
            var res = PictureMetaSetupFacade.Update(setupDTO, metaId);
            return ResponseMessage.BoolMessage(res);
        }
        
        /// <summary>
        /// This UpdateOne overload is told apart by the form/{metaId} route and form binding. It
        /// uploads and then saves in the same order as AddOneWithForm.
        /// </summary>
        [HttpPut("form/{metaId}")]
        public ResponseMessage UpdateOne(string metaId, [FromForm] PictureMetaDTO setupDTO, [FromForm(Name = "file")] IFormFile file)
        {
            if (file != null)
            {
                var imageRes = ImageFileManager.UploadImage(file, ImageFileManager.ImageFileType.MetaPicture);
                if (!imageRes.IsSuccess) return ResponseMessage.BoolMessage(imageRes.IsSuccess, imageRes.Message);
                setupDTO.PicturePath = imageRes.LocalFilePath;
                setupDTO.PictureCloudAddr = imageRes.NetworkRelativeUrl;
            }
            var res = PictureMetaSetupFacade.Update(setupDTO, metaId);
            return ResponseMessage.BoolMessage(res);
        }
        
        [HttpDelete("{metaId}")]
        public ResponseMessage DeleteOne(string metaId)
        {
            var res = PictureMetaSetupFacade.Delete(metaId);
            return ResponseMessage.BoolMessage(res);
        }

        /// <summary>
        /// 更新图片
        /// </summary>
        [HttpPost("meta-image/{metaId}")]
        public ResponseMessage Update(string metaId, [FromForm(Name = "file")] IFormFile file)
        {
            // Unlike the form actions, this one does not null-check the file; only the upload
            // result decides whether the record is touched.
            var imageRes =
                            ImageFileManager.UploadImage(file, ImageFileManager.ImageFileType.MetaPicture);
            if (imageRes.IsSuccess)
            {
                // The facade receives the whole upload result, not just two paths. Its return
                // value is ignored, so the response reflects only the upload outcome.
                PictureMetaSetupFacade.UpdateMetaItemImage(metaId, imageRes);
            }

            return ResponseMessage.BoolMessage(imageRes.IsSuccess, imageRes.Message);
        }

        [HttpPut("arrange")]
        public ResponseMessage RefreshArrange([FromBody] IEnumerable<ArrangeItemDTO> req)
        {
            PictureMetaSetupFacade.RefreshArrange(req);

            // Reports success as soon as RefreshArrange returns; a failure can only surface as an
            // exception.
            return ResponseMessage.BoolMessage(true);
        }
    }
}
