/*
 * Serves admin HTTP endpoints under admin/api/parameter for system parameters. Each action calls a
 * setup facade and returns the result: read actions pass facade results to RespMessage.Success,
 * and write actions pass them to ResponseMessage.BoolMessage. The member-image endpoint first
 * saves an optional uploaded file through ImageFileManager. It then hands the saved file's local
 * path and relative URL to the facade. The two special-charge-name endpoints use the
 * payment-method facade instead of the parameter facade.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Quokka.DataModel.Data;

namespace Ralvario.Quokka.Api.core.Areas.Admin;

[Route("admin/api/parameter")]
[ApiController]
[AllowAnonymous]
public class SysParameterController:AdminControllerBase
{
    /// <summary>
    /// Resolved from the static Ninject kernel on every property read, so each call gets whatever
    /// instance the kernel's binding supplies.
    /// </summary>
    public  SysParameterSetupFacade SysParameterSetupFacade=>StaticUtility.Kernel.Get<SysParameterSetupFacade>();
    public PaymentMethodSetupFacade PaymentMethodSetupFacade=>StaticUtility.Kernel.Get<PaymentMethodSetupFacade>();
     
    [HttpGet]
    public RespMessage<IEnumerable<SysParameterDTO>> List()
    {
      var outDTOs=  SysParameterSetupFacade.List();
        return RespMessage<IEnumerable<SysParameterDTO>>.Success(outDTOs);
    }
    /// <summary>
    /// paramType comes from the route segment and is converted to SysParamTypeEnum by model
    /// binding, which accepts a member name or a numeric value.
    /// </summary>
    [HttpGet("list-type/{paramType}")]
    public RespMessage<IEnumerable<SysParameterDTO>> ListType(SysParamTypeEnum paramType)
    {
      var outDTOs=  SysParameterSetupFacade.ListByParamType(paramType);
        return RespMessage<IEnumerable<SysParameterDTO>>.Success(outDTOs);
    }
    [HttpGet("{paramCode}")]
    public RespMessage<SysParameterDTO> GetOne(string paramCode)
    {
      var outDTO=  SysParameterSetupFacade.Get(paramCode);
        return RespMessage<SysParameterDTO>.Success(outDTO);
    }
    [HttpPut("{paramCode}")]
    public ResponseMessage UpdateOne(string paramCode, [FromBody] SysParameterDTO setupDTO)
    {
       // The route's paramCode is passed alongside the body DTO, with the DTO as the first
       // argument.
       var outDTO= SysParameterSetupFacade.UpdateOne(setupDTO, paramCode) ; 
       return ResponseMessage.BoolMessage(outDTO);
    }

    /// <summary>
    /// The literal segment "batch" outranks the "{paramCode}" template, so PUT batch never reaches
    /// UpdateOne.
    /// </summary>
    [HttpPut("batch")]
    public ResponseMessage UpdateBatch([FromBody] SysParameterTypeDTO sysParameterType)
    {
       var outDTO= SysParameterSetupFacade.UpdateParams(sysParameterType) ; 
       return ResponseMessage.BoolMessage(outDTO);
    }

    [HttpDelete("{paramCode}")]
    public ResponseMessage DeleteOne(string paramCode)
    {
       var outDTO= SysParameterSetupFacade.Delete(paramCode) ; 
       return ResponseMessage.BoolMessage(outDTO);
    }
    /// <summary>
    /// The literal "manifest" outranks "{paramCode}", so GET manifest reaches this action and not
    /// GetOne. The list comes from SysParameterManifest and bypasses the facade.
    /// </summary>
    [HttpGet("manifest")]
    public RespMessage<IEnumerable<SysParameterManifest>> Manifest()
    {
        return RespMessage<IEnumerable<SysParameterManifest>>.Success(SysParameterManifest.List());
    }
    /// <summary>
    /// Shares the UpdateBatch name with the single-type action. C# allows this because the
    /// parameter types differ, and the two are told apart by their routes.
    /// </summary>
    [HttpPut("type-batch")]
    public ResponseMessage UpdateBatch([FromBody] IList<SysParameterTypeDTO> sysParameterTypes)
    {
        var outDTO = SysParameterSetupFacade.BatchUpdateParams(sysParameterTypes);  
        return  ResponseMessage.BoolMessage(outDTO);
    }
    /// <summary>
    /// The file is read from the multipart form field named "image" and may be absent.
    /// </summary>
    [HttpPost("member-image-form/{code}")]
    public  ResponseMessage MemberImageUpload(string code, [FromForm(Name = "image")] IFormFile image)
    {
        
        // Both values stay empty when no file is sent, so the facade is still called with the code
        // and blank path and URL.
        var filePath=string.Empty;
        var relativeUrl=string.Empty;
        if (image != null)
        {
            var imageSaveResult= ImageFileManager.UploadImage( image, ImageFileManager.ImageFileType.MemberPicture);  
            // A failed save returns the upload's own message and skips the facade call.
            if (!imageSaveResult.IsSuccess)
            {
                return ResponseMessage.BoolMessage(imageSaveResult.IsSuccess,imageSaveResult.Message);
            }
            // Both the local path and the network-relative URL go to the facade, one for storage
            // on disk and one for clients.
            filePath= imageSaveResult.LocalFilePath;
            relativeUrl = imageSaveResult.NetworkRelativeUrl;
          

        }
         
       var result= (SysParameterSetupFacade.MemberImageUpload(code, filePath,relativeUrl) );
        return ResponseMessage.BoolMessage(result);
    }

    [HttpGet("GetSpecialChargeName")]
    public RespMessage<string> GetSpecialChargeName()
    {
        var result = PaymentMethodSetupFacade.GetSpecialChargeName();
        return RespMessage<string>.Success(result);
    }
    
    /// <summary>
    /// specialChargeName has no binding attribute. As a simple type under ApiController it is read
    /// from the query string, not the body.
    /// </summary>
    [HttpPost("UpdateSpecialChargeName")]
    public ResponseMessage UpdateSpecialChargeName(string specialChargeName)
    {
        var result = PaymentMethodSetupFacade.UpdateSpecialChargeName(specialChargeName);
        return ResponseMessage.BoolMessage(result);
    }
}
