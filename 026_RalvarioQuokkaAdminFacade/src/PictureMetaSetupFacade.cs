/*
 * Adjusts picture metadata DTOs before passing them to the base setup operations. It also forwards
 * image-save results and reorder requests to the picture meta service.
 */
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Admin.Facade
{
    public class PictureMetaSetupFacade : BaseSetupFacade<IPictureMetaService, PictureMetaDTO, PictureMeta>, ISetupFacade<PictureMetaDTO>
    {
        public override BooleanResult Add(PictureMetaDTO setupDTO)
        {
            // A missing or whitespace-only MetaId is replaced by a new GUID string, so every added
            // record has an id.
            if (string.IsNullOrWhiteSpace(setupDTO.MetaId))
            {
                setupDTO.MetaId = Guid.NewGuid().ToString();
            }
            // The update time is stamped on both add and update, overwriting any value the caller
            // sent.
            setupDTO.UpdateAt = DateUtils.LocalTime;
            return base.Add(setupDTO);
        }

        public override BooleanResult Update(PictureMetaDTO setupDTO, string entityKey, string parentId = null)
        {
            setupDTO.UpdateAt = DateUtils.LocalTime;
            return base.Update(setupDTO, entityKey, parentId);
        }

        public void UpdateMetaItemImage(string metaId, ImageSaveResult imageSaveResult)
        {
            GetService().UpdateMetaItemImage(metaId, imageSaveResult.LocalFilePath, imageSaveResult.NetworkRelativeUrl);
        }

        public void RefreshArrange(IEnumerable<ArrangeItemDTO> arrangeItems)
        {
            var service = GetService();
            foreach (var item in arrangeItems)
            {
                // The service takes the order index as a string, so the integer is converted here.
                service.UpdateOrderIndex(item.KeyCode, item.OrderIndex.ToString());
            }
        }
    }
}
