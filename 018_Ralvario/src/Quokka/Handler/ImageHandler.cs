/*
 * Checks requested media paths and returns an accepted path in the Message of a RespMessage.
 * GetMenuItemImage decodes its argument with Base64DecodeNoEqual. GetPictureMeta and GetVideoMeta
 * instead resolve a metadata id to a local path through DataQueryFacade. Image paths pass on their
 * file extension alone, through PathIsImageFile. Video paths must also exist on disk. Accepted
 * paths come back with code "1010"; empty input gets "1404", and any other rejection gets "1001".
 */
using Ninject;
using System.Collections.Generic;
using System.IO;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Quokka.Facade.Product;

namespace Ralvario.Quokka.Handler
{
    public class ImageHandler : IRequestHandler
    {
        
        [Inject]
        public MenuQueryFacade MenuQueryFacade { get; set; }
        [Inject]
        public Facade.Data.DataQueryFacade DataQueryFacade { get; set; }

        /// <summary>
        /// Validates the decoded path by extension only; the file itself is never opened or checked
        /// for existence.
        /// </summary>
        public RespMessage<string> GetMenuItemImage(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return new RespMessage<string>() { Code = "1404", Message = Common.Config.QuokkaMessage.GetMessage(Common.QuokkaMessageType.Mi001) };
            }
            // The decoded string, not the encoded argument, is both tested and returned to the
            // caller.
            string deBase64 = Base64Helper.Base64DecodeNoEqual(path);
            if (PathIsImageFile(deBase64))
            {
                return new RespMessage<string>() { Code = "1010", Message = deBase64 };
            }
            return new RespMessage<string>() { Code = "1001", Message = "Not support the format." };
        }

        
        private bool PathIsImageFile(string localPath)
        {
            // Lowercasing makes the test case-insensitive, so "Dish.JPG" passes. Only the suffix
            // is compared, so "a.jpg.txt" fails and "a.jpg" passes even if no such file exists.
            if (localPath.ToLower().EndsWith(".jpg")
                || localPath.ToLower().EndsWith(".jpeg")
                || localPath.ToLower().EndsWith(".png")
                || localPath.ToLower().EndsWith(".gif"))
            {
                return true;
            }
            return false;
        }

        public RespMessage<IEnumerable<PictureMetaDTO>> ListPictureMeta(string typeId)
        {
            // int.Parse throws on a null or non-numeric typeId, so bad input surfaces as an
            // exception rather than an error RespMessage.
            return RespMessage<IEnumerable<PictureMetaDTO>>.Success(  DataQueryFacade.ListPictureMeta(int.Parse(typeId)));
        }

        public RespMessage<string> GetPictureMeta(string metaId)
        {
            if (string.IsNullOrEmpty(metaId))
            {
                return new RespMessage<string>() { Code = "1404", Message = Common.Config.QuokkaMessage.GetMessage(Common.QuokkaMessageType.Mi001) };
            }
            
            // The path comes from the metadata store, so this method trusts whatever the facade
            // returns and applies only the extension test.
            string typeIdPath = DataQueryFacade.GetPictureMetaLocalPath(metaId);
            if (PathIsImageFile(typeIdPath))
            {
                return new RespMessage<string>() { Code = "1010", Message = typeIdPath };
            }
            return new RespMessage<string>() { Code = "1001", Message = "Not support the format." };
        }
        
        public RespMessage<string> GetVideoMeta(string metaId)
        {
            if (string.IsNullOrEmpty(metaId))
            {
                return new RespMessage<string>() { Code = "1404", Message = "Not Found" };
            }
            
            // Video ids are resolved with the same picture-metadata lookup as GetPictureMeta.
            string localPath = DataQueryFacade.GetPictureMetaLocalPath(metaId);
            
            // Unlike the image methods, existence is checked first, so a missing file yields "File
            // not exists" whatever its extension.
            if (!File.Exists(localPath))
            {
                return new RespMessage<string>() { Code = "1001", Message = "File not exists" };
            }
            
            // Path.GetExtension returns the last extension including its dot, so "clip.MOV"
            // becomes ".mov" and is accepted. A name without an extension gives an empty string
            // and falls through to the rejection.
            string ext = Path.GetExtension(localPath).ToLower();
            if (ext == ".mp4" || ext == ".webm" || ext == ".mov")
            {
                return new RespMessage<string>() { Code = "1010", Message = localPath };
            }
            return new RespMessage<string>() { Code = "1001", Message = "Not a video format." };
        }
    }
}
