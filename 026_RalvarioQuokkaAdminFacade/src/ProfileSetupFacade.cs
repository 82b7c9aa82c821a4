/*
 * Extends the standard profile setup with a boolean printer flag. The flag is stored not in the
 * profile but as a system parameter under the code PRINT_JOB_LIST_ESC_POS_UPSIDE_DOWN. Get and
 * List fill the flag into each DTO after the base read; Update and Add write it only after the
 * base save succeeds.
 */
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;
using Ninject;
using Ralvario.Infrastructure.Common.Utilities;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Infrastructure.Common.DDD;
using System;

namespace Ralvario.Quokka.Admin.Facade
{
    public class ProfileSetupFacade : BaseSetupFacade<IProfileService, ProfileDTO, Profile>, ISetupFacade<ProfileDTO>
    {
        [Inject]
        public ISysParameterRepository SysParameterRepository { get; set; }

        private static void FillPrintJobListEscPosUpsideDown(ProfileDTO dto, ISysParameterRepository repo)
        {
            // Nothing to fill without a DTO or a repository; a missing parameter reads as false.
            if (dto == null || repo == null)
            {
                return;
            }

            var param = repo.GetById("PRINT_JOB_LIST_ESC_POS_UPSIDE_DOWN");
            dto.PrintJobListEscPosUpsideDown = param != null && param.GetBooleanValue();
        }

        private void SavePrintJobListEscPosUpsideDown(bool value)
        {
            // Stored as lower-case "true" or "false". A missing parameter is created under the
            // printer type with order index 57; otherwise only its value changes, saved under the
            // same code.
            var param = SysParameterRepository.GetById("PRINT_JOB_LIST_ESC_POS_UPSIDE_DOWN");
            string strVal = value.ToString().ToLowerInvariant();
            if (param == null)
            {
                SysParameterRepository.Add(new SysParameter
                {
                    ParamCode = "PRINT_JOB_LIST_ESC_POS_UPSIDE_DOWN",
                    ParamValue = strVal,
                    ParamType = DataModel.Data.SysParamTypeEnum.Printer,
                    OrderIndex = 57
                });
            }
            else
            {
                param.ParamValue = strVal;
                SysParameterRepository.UpdateById(param, "PRINT_JOB_LIST_ESC_POS_UPSIDE_DOWN");
            }
        }

        public override ProfileDTO Get(string entityKey, string parentId = null)
        {
            var dto = base.Get(entityKey, parentId);
            FillPrintJobListEscPosUpsideDown(dto, SysParameterRepository);
            return dto;
        }

        public override IEnumerable<ProfileDTO> List()
        {
            // Materialized first so the flag set on each DTO stays on the instances that are
            // returned.
            var list = base.List().ToList();
            foreach (var dto in list)
            {
                FillPrintJobListEscPosUpsideDown(dto, SysParameterRepository);
            }
            return list;
        }

        public override BooleanResult Update(ProfileDTO setupDTO, string entityKey, string parentId = null)
        {
            var result = base.Update(setupDTO, entityKey, parentId);
            // A failed profile save leaves the stored flag unchanged.
            if (result.Result)
            {
                SavePrintJobListEscPosUpsideDown(setupDTO.PrintJobListEscPosUpsideDown);
            }
            return result;
        }

        public override BooleanResult Add(ProfileDTO setupDTO)
        {
            var result = base.Add(setupDTO);
            if (result.Result)
            {
                SavePrintJobListEscPosUpsideDown(setupDTO.PrintJobListEscPosUpsideDown);
            }
            return result;
        }
    }
}
