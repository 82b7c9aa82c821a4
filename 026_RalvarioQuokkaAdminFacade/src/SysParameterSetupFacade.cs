/*
 * Wraps the system parameter service so admin screens can read and write parameters through DTOs,
 * routing each write through the base class `Add` or `Update` depending on whether the parameter
 * already exists. Parameters are keyed by their `ParamCode`, so every write first checks for a
 * record under that code. The two `MemberImageUpload` overloads store member images as up to four
 * fixed parameter codes per image type, with a local value in `ParamValue` and a cloud value in
 * `ParamValueEx`. The batch and bulk update methods pass straight to the service and report
 * success once the calls return.
 */
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.DataModel.Data;

namespace Ralvario.Quokka.Admin.Facade
{
    public class SysParameterSetupFacade : BaseSetupFacade<ISysParameterService, SysParameterDTO, SysParameter>,  ISetupFacade<SysParameterDTO>
    {

        /// <summary>
        /// Reads the entities of one parameter type from the service and maps each one to a DTO.
        /// </summary>
        public IEnumerable<SysParameterDTO> ListByParamType(SysParamTypeEnum paramType)
        {
            return (GetService().ListByParamType(paramType)).MapperList<SysParameter, SysParameterDTO>();
        }

        /// <summary>
        /// Upsert keyed by the route key: `ParamCode` is overwritten with `entityKey` before
        /// saving, so the key in the body is ignored. If `Get` finds nothing, the DTO is added;
        /// otherwise it is updated under the same key.
        /// </summary>
        public BooleanResult UpdateOne(SysParameterDTO setupDTO, string entityKey)
        {
            var dbDto = Get(entityKey);
            setupDTO.ParamCode = entityKey;
            if (dbDto == null)
                return Add(setupDTO);
            else
                return Update(setupDTO, entityKey);
        }

        public BooleanResult UpdateParams(SysParameterTypeDTO sysParameterType)
        {
            GetService().UpdateParams(sysParameterType);
            return BooleanResult.Value(true);
        }

        /// <summary>
        /// The whole collection goes to the service in a single call; the result is true whenever
        /// no exception is thrown.
        /// </summary>
        public BooleanResult UpdateParams(IEnumerable<SysParameterDTO> sysParameters)
        {
            GetService().UpdateParams(sysParameters);
            return BooleanResult.Value(true);
        }

        /// <summary>
        /// Makes one service call per parameter type, in list order, and stops at the first
        /// exception. An empty list makes no calls and still returns true.
        /// </summary>
        public BooleanResult BatchUpdateParams(IList<SysParameterTypeDTO> sysParameterTypes)
        {
            foreach (var type in sysParameterTypes)
            {
                GetService().UpdateParams(type);
            }
            return BooleanResult.Value(true);
        }

        /// <summary>
        /// Any `type` other than the integer value of `MemberImageOnJoin` is treated as
        /// `MemberImage`. For example, passing `(int)SysParamTypeEnum.MemberImageOnJoin` selects
        /// the `CRM_JOIN_MEMBER_IMAGEn_CODE` codes. The existing parameters are fetched once here,
        /// and all four slot checks below use that same list.
        /// </summary>
        public BooleanResult MemberImageUpload(int type, MemberImageUploadDTO memberImages)
        {
            var memberImageTypes = SysParamTypeEnum.MemberImage;
            if(type == (int)SysParamTypeEnum.MemberImageOnJoin)
                memberImageTypes = SysParamTypeEnum.MemberImageOnJoin;
            var sysParas = GetService().ListByParamType(memberImageTypes);

            // Slot 1 of 4; each slot builds a fresh DTO so that no value carries over from the
            // previous slot. An empty or null input field is not assigned and stays at the DTO
            // default.
            var image = new SysParameterDTO();
            if (memberImageTypes == SysParamTypeEnum.MemberImage)
                image.ParamCode = "CRM_MEMBER_IMAGE1_CODE";
            else
                image.ParamCode = "CRM_JOIN_MEMBER_IMAGE1_CODE";
            var existPara = sysParas.Where(x => x.ParamCode == image.ParamCode).FirstOrDefault();

            image.ParamType = memberImageTypes;
            if (!String.IsNullOrEmpty(memberImages.image1))
                image.ParamValue = memberImages.image1;
            if (!String.IsNullOrEmpty(memberImages.cloudImage1))
                image.ParamValueEx = memberImages.cloudImage1;

            // A code missing from the fetched list is added; otherwise it is updated by its own
            // code with no parent id.
            if (existPara == null)
                base.Add(image);
            else
                base.Update(image, image.ParamCode, null);

            // Slots 2 to 4 repeat the slot 1 steps with their own code and image fields.
            image = new SysParameterDTO();
            if (memberImageTypes == SysParamTypeEnum.MemberImage)
                image.ParamCode = "CRM_MEMBER_IMAGE2_CODE";
            else
                image.ParamCode = "CRM_JOIN_MEMBER_IMAGE2_CODE";
            existPara = sysParas.Where(x => x.ParamCode == image.ParamCode).FirstOrDefault();
            image.ParamType = memberImageTypes;
            if (!String.IsNullOrEmpty(memberImages.image2))
                image.ParamValue = memberImages.image2;
            if (!String.IsNullOrEmpty(memberImages.cloudImage2))
                image.ParamValueEx = memberImages.cloudImage2;
            if (existPara == null)
                base.Add(image);
            else
                base.Update(image, image.ParamCode, null);

            image = new SysParameterDTO();
            if (memberImageTypes == SysParamTypeEnum.MemberImage)
                image.ParamCode = "CRM_MEMBER_IMAGE3_CODE";
            else
                image.ParamCode = "CRM_JOIN_MEMBER_IMAGE3_CODE";
            existPara = sysParas.Where(x => x.ParamCode == image.ParamCode).FirstOrDefault();
            image.ParamType = memberImageTypes;
            if (!String.IsNullOrEmpty(memberImages.image3))
                image.ParamValue = memberImages.image3;
            if (!String.IsNullOrEmpty(memberImages.cloudImage3))
                image.ParamValueEx = memberImages.cloudImage3;
            if (existPara == null)
                base.Add(image);
            else
                base.Update(image, image.ParamCode, null);

            image = new SysParameterDTO();
            if (memberImageTypes == SysParamTypeEnum.MemberImage)
                image.ParamCode = "CRM_MEMBER_IMAGE4_CODE";
            else
                image.ParamCode = "CRM_JOIN_MEMBER_IMAGE4_CODE";
            existPara = sysParas.Where(x => x.ParamCode == image.ParamCode).FirstOrDefault();
            image.ParamType = memberImageTypes;
            if (!String.IsNullOrEmpty(memberImages.image4))
                image.ParamValue = memberImages.image4;
            if (!String.IsNullOrEmpty(memberImages.cloudImage4))
                image.ParamValueEx = memberImages.cloudImage4;
            if (existPara == null)
                base.Add(image);
            else
                base.Update(image, image.ParamCode, null);

            return BooleanResult.Value(true);
        }

        /// <summary>
        /// Only the eight known member image codes are accepted, and the code prefix decides the
        /// parameter type. Any other code throws a `MessageException`. Unlike the slot-based
        /// overload, both paths are written as given, even when they are null or empty.
        /// </summary>
        public BooleanResult MemberImageUpload(string paramCode, string localPath, string cloudPath)
        {
            var memberImageTypes = SysParamTypeEnum.MemberImage;
            if (paramCode == "CRM_JOIN_MEMBER_IMAGE1_CODE"
                || paramCode == "CRM_JOIN_MEMBER_IMAGE2_CODE"
                || paramCode == "CRM_JOIN_MEMBER_IMAGE3_CODE"
                || paramCode == "CRM_JOIN_MEMBER_IMAGE4_CODE")
                memberImageTypes = SysParamTypeEnum.MemberImageOnJoin;
            else if(paramCode == "CRM_MEMBER_IMAGE1_CODE"
                    || paramCode == "CRM_MEMBER_IMAGE2_CODE"
                    || paramCode == "CRM_MEMBER_IMAGE3_CODE"
                    || paramCode == "CRM_MEMBER_IMAGE4_CODE")
            {
                memberImageTypes = SysParamTypeEnum.MemberImage;
            }
            else
                throw new MessageException(QuokkaMessageType.MemberImageUploadFailedParaCode, "");

            // The parameter code is the entity id, so this lookup decides between add and update.
            var sysPara = GetService().GetById(paramCode);
            var image = new SysParameterDTO()
            {
                ParamCode = paramCode,
                ParamValue = localPath,
                ParamValueEx = cloudPath,
                ParamType = memberImageTypes
            };

            if (sysPara == null)
                return Add(image);
            else
                return Update(image, paramCode);
        }
    }
}
