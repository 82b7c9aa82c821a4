/*
 * Serves menu images, picture-meta images and videos from disk paths that ImageHandler resolves. A
 * result Code of "1010" means its Message is used as the file path. Otherwise each action falls
 * back in its own way: an empty jpg, a null result, or 404. The meta endpoints can set the
 * merchant and branch on RequestContext before the lookup is made. LoadingPhoto reads the whole
 * file into memory, while LoadingVideo hands the path to PhysicalFile for range-enabled streaming.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Caching.Memory;
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Quokka.Handler;

namespace Ralvario.Quokka.Api.Controllers;

[Route("api/image/[action]")]
[ApiController]
[AllowAnonymous]
public class ImageController : AbstractController
{
    private ImageHandler ImageHandler => StaticUtility.Kernel.Get<ImageHandler>();

    [HttpGet]
    [ActionName("menu-item-images")]
    public FileContentResult GetMenuItemImage(string path)
    {
        var r= ImageHandler.GetMenuItemImage(path);
        if (r.Code=="1010")
        {
            return LoadingPhoto(r.Message);
        }
        else
        {
            return  new FileContentResult(new byte[] { }, "image/jpg");
        }
    }
    [HttpGet("{typeId}")]
    [ActionName("picture-metas")]
    public RespMessage<IEnumerable<PictureMetaDTO>>  ListPictureMeta(string typeId)
    {
        return  ImageHandler.ListPictureMeta(typeId);
    }
    [HttpGet("{metaId}")]
    [ActionName("meta-images")]
    public FileContentResult GetPictureMataImage([FromRoute]string metaId,[FromQuery] string merchantId, [FromQuery] string branchId)
    {
        // Both query values must be non-blank; if only one is given, neither is applied to
        // RequestContext.
        if(!String.IsNullOrWhiteSpace(merchantId) && !String.IsNullOrWhiteSpace(branchId))
        {
            RequestContext.SetValue(merchantId, branchId);
        }
        
        var r= ImageHandler.GetPictureMeta(metaId);
        if (r.Code=="1010")
        {
            return LoadingPhoto(r.Message);
        }
        else
        {
            return null;
        }
    }
    [HttpGet("{metaId}")]
    [ActionName("meta-videos")]
    public IActionResult GetVideo([FromRoute] string metaId,[FromQuery] string merchantId, [FromQuery] string branchId)
    {
        if(!String.IsNullOrWhiteSpace(merchantId) && !String.IsNullOrWhiteSpace(branchId))
        {
            RequestContext.SetValue(merchantId, branchId);
        }

        var r= ImageHandler.GetVideoMeta(metaId);
        if (r.Code != "1010")
        {
            return NotFound();
        }
        var videoPath =r.Message;

        return LoadingVideo(videoPath);
    }
    
    [NonAction]
    public  IActionResult LoadingVideo(string videoPath)
    {
        System.Diagnostics.Trace.WriteLine("stream video from "+videoPath);
            
        var contentType = "video/mp4";
        // The content type is picked by extension, case-insensitively, and defaults to video/mp4:
        // "Clip.MOV" gives video/quicktime, while "a.avi" falls back to video/mp4.
        if (videoPath.ToLower().EndsWith(".webm"))
        {
            contentType = "video/webm";
        }
        else if (videoPath.ToLower().EndsWith(".mov"))
        {
            contentType = "video/quicktime";
        }
    
        // Return the video file with the appropriate content type
        return PhysicalFile(videoPath, contentType, enableRangeProcessing: true);
        
    }
    [NonAction]
    public  FileContentResult LoadingPhoto(string imgPath)
    {
        System.Diagnostics.Trace.WriteLine("load image from "+imgPath);
        FileInfo imgInfo = new FileInfo(imgPath);
        string type = "image/jpg";
        // The suffix checks have no dot, so "a.jpeg" gives image/jpeg and "a.PNG" gives image/png;
        // anything else, including .gif, stays image/jpg.
        if (imgPath.ToLower().EndsWith("jpeg"))
        {
            type = "image/jpeg";
        }
        else if (imgPath.ToLower().EndsWith("png"))
        {
            type = "image/png";
        }
        // A missing file yields an empty body, still sent with the type derived above.
        if (!imgInfo.Exists)
        {
            return  new FileContentResult(new byte[] { }, type);
        }
        FileStream stream = imgInfo.OpenRead();
        // The buffer is sized to the whole file; Convert.ToInt32 throws OverflowException for a
        // file longer than Int32.MaxValue bytes.
        byte[] buf = new byte[imgInfo.Length];
        stream.Read(buf, 0, Convert.ToInt32(imgInfo.Length));
        var a= File(buf, type);
        stream.Close();
        return  a;
    }
}
