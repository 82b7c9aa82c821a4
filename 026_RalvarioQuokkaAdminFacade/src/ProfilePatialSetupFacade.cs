/*
 * Reads and writes one slice of the profile record, chosen by the DTO type D, together with the
 * data that some slices carry alongside it. GetOne maps the first stored profile to D. Depending
 * on the runtime DTO type, it then adds special-time info, special days, charge scopes, currency
 * details and system parameters. UpdateOne reverses this inside one unit of work: it adds or
 * updates the profile and saves special days. Only if the profile save succeeded does it then save
 * the system parameters and charge scopes.
 */
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;
using Ninject;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.DataModel.Data;
using System;
using System.Linq;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Admin.Facade
{
    public class ProfilePatialSetupFacade<D> : BaseSetupFacade<IProfileService, D, Profile>, ISetupFacade<D> where D : IProfilePartialDTO
    {
        /// <summary>
        /// Gets or sets the SysParameterSetupFacade facade
        /// </summary>
        [Inject]
        public SysParameterSetupFacade SysParameterSetupFacade { get; set; }

        /// <summary>
        /// Gets or sets the special day service
        /// </summary>
        [Inject]
        public ISpecialDayService SpecialDayService { get; set; }

        /// <summary>
        /// Gets or sets the charge scope service
        /// </summary>
        [Inject]
        public IChargeScopeService ChargeScopeService { get; set; }

        /// <summary>
        /// Gets or sets the organization setting service
        /// </summary>
        [Inject]
        public IOrganizationSettingService OrganizationSettingService { get; set; }

        /// <summary>
        /// Get Setup Item
        /// </summary>
        /// <returns>Setup Item</returns>
        public D GetOne()
        {
            var list = GetService().ListAll(false);
            if (list == null || list.Count() == 0)
            {
                // No profile yet: D is mapped from an empty entity, so callers get defaults, and
                // none of the branch or parameter data below is loaded.
                return new Profile().Mapper<Profile, D>();
            }

            var ret = list.First().Mapper<Profile, D>();

            // Only branch DTOs get the extra data: special-time fields mapped from the same
            // profile, all special days, all charge scopes, and currency details from the
            // organization setting of the current branch and merchant.
            var branchDetail = ret as ProfileBranchDTO;
            if (branchDetail != null)
            {
                if (list.Count() > 0)
                {
                    branchDetail.SpecialTimeInfo = list.First().Mapper<Profile, ProfileSpecialTimeDTO>();
                    branchDetail.SpecialDays = SpecialDayService.ListAll(false).MapperList<SpecialDay, SpecialDayDTO>();
                    var x = ChargeScopeService.ListAll(false);
                    branchDetail.ChargeScopes = x.MapperList<ChargeScope, ChargeScopeDTO>();

                    var roundingMethod = OrganizationSettingService.GetById(RequestContext.BranchId, RequestContext.MerchantId);
                    if (roundingMethod != null)
                    {
                        // Currency fields stay as mapped when no organization setting is found.
                        // The sign comes from the local system currency, not from the setting.
                        branchDetail.Currency = roundingMethod?.Currency;
                        branchDetail.Iso2 = roundingMethod?.Iso2;
                        branchDetail.Iso3 = roundingMethod?.Iso3;
                        branchDetail.CurrencySign = FormatHelper.LocalSystemCurrency();
                    }
                }
            }

            // D decides its own parameter type; branch and payment DTOs also get further parameter
            // types passed in after their own.
            if (ret.GetParamType() != SysParamTypeEnum.None)
            {
                var paramList = SysParameterSetupFacade.ListByParamType(ret.GetParamType());
                ret.SetSysParamList(paramList);
                // The branch's weight unit is kept under the measure-unit type.
                if (ret is ProfileBranchDTO)
                    ret.SetSysParamList(SysParameterSetupFacade.ListByParamType(SysParamTypeEnum.MeasureUnit));

                // 因跨模块，单独添加：特定功能配置
                if (ret is ProfilePaymentDTO)
                {
                    // NOTE: 加载特定功能配置
                    var paramList_Pay = SysParameterSetupFacade.ListByParamType(SysParamTypeEnum.Payment);
                    ret.SetSysParamList(paramList_Pay);

                    var paramList_Upsell = SysParameterSetupFacade.ListByParamType(SysParamTypeEnum.PaymentUpsell);
                    ret.SetSysParamList(paramList_Upsell);
                }
            }

            return ret;
        }

        /// <summary>
        /// update profile
        /// </summary>
        /// <param name="setupDTO">profile</param>
        /// <returns>BooleanResult</returns>
        public BooleanResult UpdateOne(D setupDTO)
        {
            // All writes below share one unit of work. Complete is reached whether or not the
            // profile save succeeded, but an exception skips it.
            using (var unit = new UnitOfWork())
            {
                var list = GetService().ListAll(false);
                BooleanResult uptResult;
                ProfileBranchDTO branchDetail;
                if (list == null || list.Count() == 0)
                {
                    // Add path: for a branch DTO, special days are saved whether or not
                    // SpecialTimeInfo is set.
                    var entity = setupDTO.Mapper<D, Profile>();
                    branchDetail = setupDTO as ProfileBranchDTO;
                    if (branchDetail != null)
                    {
                        if (branchDetail.SpecialTimeInfo != null)
                        {
                            branchDetail.SpecialTimeInfo.CopySimplePropeties<ProfileSpecialTimeDTO, Profile>(entity);
                        }

                        SpecialDayService.SaveList(branchDetail.SpecialDays.MapperList<SpecialDayDTO, SpecialDay>());
                    }

                    uptResult = GetService().Add(entity);
                }
                else
                {
                    // Update path: the DTO's simple properties are copied onto the stored profile,
                    // and special days are saved only when SpecialTimeInfo is present.
                    var entity = list.First();
                    setupDTO.CopySimplePropeties<D, Profile>(entity);

                    branchDetail = setupDTO as ProfileBranchDTO;
                    if (branchDetail != null)
                    {
                        if (branchDetail.SpecialTimeInfo != null)
                        {
                            branchDetail.SpecialTimeInfo.CopySimplePropeties<ProfileSpecialTimeDTO, Profile>(entity);
                            SpecialDayService.SaveList(branchDetail.SpecialDays.MapperList<SpecialDayDTO, SpecialDay>());
                        }
                    }

                    uptResult = GetService().UpdateById(entity, entity.BuzId.ToString());
                }

                // Parameters and charge scopes are written only after a successful profile save; a
                // null or empty parameter list is skipped.
                if (uptResult.Result == true)
                {
                    var pList = setupDTO.GetSysParamList();
                    if (pList != null && pList.Count() != 0)
                    {
                        SysParameterSetupFacade.UpdateParams(pList);
                    }

                    if (branchDetail != null)
                    {
                        ChargeScopeService.SaveScope(branchDetail?.ChargeScopes);
                    }
                }

                unit.Complete();

                return uptResult;
            }
        }
    }
}
