/*
 * Exposes admin HTTP endpoints for cash drawers: reading and saving a single drawer setting,
 * creating, reading, updating and deleting drawer devices keyed by drawerNo, sending a test
 * open-drawer command through the print facade, and returning a drawer manifest list. Each action
 * hands its input to a facade taken from the static Ninject kernel and wraps the outcome in
 * RespMessage or ResponseMessage. Boolean facade results become BoolMessage responses, so a false
 * outcome is carried in the response body.
 */
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Facade.Print;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Enums;
using Ralvario.Quokka.Data.Service.Application;
using Microsoft.AspNetCore.Mvc;
using Ninject;
using Microsoft.AspNetCore.Authorization;
using Ralvario.Infrastructure.Common.Utilities;
using System.Collections.Generic;

namespace Ralvario.Quokka.Api.core.Areas.Admin
{
    [Route("admin/api/drawer-device")]
    [ApiController]
    [AllowAnonymous]
    public class DrawerDeviceController : AdminControllerBase
    {
        /// <summary>
        /// Resolved from the static kernel on every property access rather than injected through
        /// the constructor, so the instance's lifetime follows whatever binding the kernel holds.
        /// </summary>
        public DrawerDeviceSetupFacade DrawerDeviceSetupFacade => StaticUtility.Kernel.Get<DrawerDeviceSetupFacade>();
        public PrintFacade PrintFacade => StaticUtility.Kernel.Get<PrintFacade>();

        [HttpGet]
        public RespMessage<DrawerSettingDTO> GetDrawerSetting()
        {
            var result = DrawerDeviceSetupFacade.GetDrawerSetting();
            return RespMessage<DrawerSettingDTO>.Success(result);
        }

        [HttpPut]
        public ResponseMessage SaveDrawerSetting([FromBody] DrawerSettingDTO setupDTO)
        {
            DrawerDeviceSetupFacade.SaveDrawerSetting(setupDTO);
            return ResponseMessage.BoolMessage(true);
        }

        [HttpGet("{drawerNo}")]
        public RespMessage<DrawerDeviceDTO> GetOne(string drawerNo)
        {
            var result = DrawerDeviceSetupFacade.Get(drawerNo);
            return RespMessage<DrawerDeviceDTO>.Success(result);
        }

        [HttpPost]
        public ResponseMessage AddOne([FromBody] DrawerDeviceDTO setupDTO)
        {
            var result = DrawerDeviceSetupFacade.Add(setupDTO);
            return ResponseMessage.BoolMessage(result);
        }

        [HttpPut("{drawerNo}")]
        public ResponseMessage UpdateOne(string drawerNo, [FromBody] DrawerDeviceDTO setupDTO)
        {
            // The drawerNo from the route is passed next to the body DTO. The facade takes the DTO
            // first and the key second.
            var result = DrawerDeviceSetupFacade.Update(setupDTO, drawerNo);
            return ResponseMessage.BoolMessage(result);
        }

        [HttpDelete("{drawerNo}")]
        public ResponseMessage DeleteOne(string drawerNo)
        {
            var result = DrawerDeviceSetupFacade.Delete(drawerNo);
            return ResponseMessage.BoolMessage(result);
        }

        [HttpPost("test-open-drawer/{machineId}/{opName}")]
        public ResponseMessage TestOpenDrawerDevice(string machineId, string opName, [FromBody] DrawerDeviceDTO setupDTO)
        {
            // The body is mapped to the DrawerDevice entity, but only its DrawerNo goes into the
            // request. The other submitted device fields play no part in the test.
            var drawerDevice = setupDTO.Mapper<DrawerDeviceDTO, DrawerDevice>();
            var openDrawerReq = new OpenDrawerReq()
            {
                OpName = opName,
                MachineID = machineId,
                Reason = "Open test",
                DrawerNo = drawerDevice.DrawerNo
            };

            // The call uses PrintInvokeTypeEnum.Synchronization and its Result is read straight
            // away. Any value other than SUCCESS becomes a false BoolMessage with PrintMessage
            // appended to the text.
            PrintResp resp = PrintFacade.OpenDrawerDevice(openDrawerReq, PrintInvokeTypeEnum.Synchronization);
            if (resp.Result == Hardware.Service.PrintProcessResultEnum.SUCCESS)
            {
                return ResponseMessage.BoolMessage(true, "Open drawer command has sent.");
            }
            else
            {
                return ResponseMessage.BoolMessage(false, "Open drawer fail:" + resp.PrintMessage);
            }
        }

        [HttpGet("drawer-manifest")]
        public RespMessage<IEnumerable<DrawerManifestDTO>> Manifest()
        {
            // The list comes from the static DrawerManifestDTO.List() rather than from a facade.
            return RespMessage<IEnumerable<DrawerManifestDTO>>.Success(DrawerManifestDTO.List());
        }
    }
}
