/*
 * Builds the shop profile view and seeds a default profile. GetProfileRootCache takes the first
 * cached Profile and maps it into a ProfileRoot. It then loads several groups of system parameters
 * into that root and sets the branch ISO3 code from the default organisation setting. Print
 * option, business function and security parameters all go to one SysPrintOption object, and
 * mobile and advance payment parameters go to one SysPaymentOption object. CheckInitialData adds a
 * default profile only when none exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ninject;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Enums;
using Ralvario.Quokka.Data.Service.Domain.Repository;
using Ralvario.Quokka.DataModel.Data;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Data.Service.Application.Impl;

public class ProfileService : BaseService<Profile, IProfileRepository>, IProfileService
{
    /// <summary>
    /// Supplies the parameter lists, by SysParamTypeEnum type, that GetProfileRootCache reads.
    /// </summary>
    [Inject]
    public ISysParameterRepository sysParameterRepository { get; set; }

    [Inject]
    public IOrganizationSettingRepository organizationSettingRepository { get; set; }
    public override bool EnableCache()
    {
        return true;
    }

    /// <summary>
    /// 取缓存
    /// </summary>
    /// <returns></returns>
    public ProfileRoot GetProfileRootCache()
    {
        // With no profile, Profile is null and ProfileRootBuilder returns
        // ProfileRoot.NewInstance(), so the fill steps below still get a root.
        Profile Profile = ListAll(true).FirstOrDefault();
        ProfileRoot root = ProfileRootBuilder(Profile);
        
        var syslst = sysParameterRepository.ListByParamType(SysParamTypeEnum.EXTPRINTOPTIONEXTPARAMS);
        FillExtProperties(root, syslst);

        var syslstPrintFormat = sysParameterRepository.ListByParamType(SysParamTypeEnum.EXTPRINTFORMATEXTPARAMS);
        // Unlike the other fills, this always replaces SysPrintFormat with a new object.
        FillPrintFormatExtProperties(root, syslstPrintFormat);

        var syslstBusinessFunction = sysParameterRepository.ListByParamType(SysParamTypeEnum.EXTBUSINESSFUNCTIONPARAMS);
        // This reuses the SysPrintOption created two steps above, because FillExtProperties only
        // creates one when the root has none.
        FillExtProperties(root, syslstBusinessFunction);

        var syslstSecurity = sysParameterRepository.ListByParamType(SysParamTypeEnum.EXTSECURITYPARAMS);
        FillExtProperties(root, syslstSecurity);

        var syslstMoblePayment = sysParameterRepository.ListByParamType(SysParamTypeEnum.EXTMobilePAYMENT);
        FillPaymentExtProperties(root, syslstMoblePayment);

        //adv payment
        var sysADVMoblePayment = sysParameterRepository.ListByParamType(SysParamTypeEnum.ADVMobilePAYMENTPARAMS);
        // This second call finds the SysPaymentOption made for mobile payment and runs init on
        // that same object with the advance parameters.
        FillPaymentExtProperties(root, sysADVMoblePayment);

        var org = organizationSettingRepository.GetDefaultOrgSetting();
        FillBranchProperties(root, org);

        return root;
    }

    /// <summary>
    /// branch
    /// </summary>
    /// <param name="profileRoot"></param>
    /// <param name="org"></param>
    private void FillBranchProperties(ProfileRoot profileRoot, OrganizationSetting org)
    { 
        // A missing organisation setting or an empty Iso3 gives "AUS", so BranchInfo.Iso3 is set
        // on every path.
        if(org == null || string.IsNullOrEmpty(org.Iso3))
        {
            profileRoot.BranchInfo.Iso3 = "AUS";
            return;
        }
        profileRoot.BranchInfo.Iso3 = org.Iso3;
    }


    /// <summary>
    /// 取数据库
    /// </summary>
    /// <returns></returns>
    private ProfileRoot GetProfileRootFromDB()
    {
        // This reads ListAll without the cache flag. It returns the mapped root without the
        // parameter and branch fills done in GetProfileRootCache.
        Profile Profile = ListAll().FirstOrDefault();
        return ProfileRootBuilder(Profile);
    }

    private ProfileRoot ProfileRootBuilder(Profile profile)
    {
        // Every section is mapped from the same profile.
        if (profile != null)
        {
            return new ProfileRoot
            {
                GeneralInfo = ProfileGeneral.Map(profile),
                BranchInfo = ProfileBranch.Map(profile),
                SpecialTimeInfo = ProfileSpecialTime.Map(profile),
                PrintFormatInfo = ProfilePrintFormat.Map(profile),
                PrintOptionInfo = ProfilePrintOption.Map(profile),
                PrinterInfo = ProfilePrinter.Map(profile),
            };
        }
        return ProfileRoot.NewInstance();
    }

    /// <summary>
    /// 取数据库时间
    /// </summary>
    /// <returns></returns>

    public DateTime GetDBCurrentTime()
    {
       return GetRepository().GetDBCurrentTime();
    }

    /// <summary>
    /// Check Machine Initial Data
    /// </summary>
    /// <returns>true：initial data was added，false:data already existed</returns>

    public bool CheckInitialData()
    {
        // The default profile is seeded only when ListAll returns null or nothing. Any existing
        // profile leaves the data as it is, and false is returned.
        IEnumerable<Profile> profiles = ListAll();
        if (profiles == null || profiles.Count() == 0)
        {
            Quokka.Data.Service.Domain.Entity.Profile profile = GetDefault();
            this.Add(profile);
            return true;
        }
        return false;
    }

    private Quokka.Data.Service.Domain.Entity.Profile GetDefault()
    {
        // BeginTime and EndTime run from 00:00 to 23:59 on one fixed date. Every happy-hour,
        // surcharge and backup time is midnight of that same date, so each start equals its end.
        var profile= new Quokka.Data.Service.Domain.Entity.Profile

        {

            BuzId = 1,
            BeginTime = DateTime.Parse("1970-12-30 00:00:00"),
            EndTime = DateTime.Parse("1970-12-30 23:59:00"),
            CompanyName ="Ralvario DEMO Shop",
            Telephone = "(06) 123 4567",
            ABN = "11 111 111 111",
            Initial = "A",

            HappyHourStartTime = DateTime.Parse("1970-12-30 00:00:00"),
            HappyHourEndTime = DateTime.Parse("1970-12-30 00:00:00"),
            HappyHourStartTime1 = DateTime.Parse("1970-12-30 00:00:00"),
            HappyHourEndTime1 = DateTime.Parse("1970-12-30 00:00:00"),
            HappyHourStartTime2 = DateTime.Parse("1970-12-30 00:00:00"),
            HappyHourEndTime2 = DateTime.Parse("1970-12-30 00:00:00"),
            HappyHourStartTime3 = DateTime.Parse("1970-12-30 00:00:00"),
            HappyHourEndTime3 = DateTime.Parse("1970-12-30 00:00:00"),
            HappyHourStartTime4 = DateTime.Parse("1970-12-30 00:00:00"),
            HappyHourEndTime4 = DateTime.Parse("1970-12-30 00:00:00"),
            HappyHourStartTime5 = DateTime.Parse("1970-12-30 00:00:00"),
            HappyHourEndTime5 = DateTime.Parse("1970-12-30 00:00:00"),
            HappyHourStartTime6 = DateTime.Parse("1970-12-30 00:00:00"),
            HappyHourEndTime6 = DateTime.Parse("1970-12-30 00:00:00"),

            SurchargeStartTime = DateTime.Parse("1970-12-30 00:00:00"),
            SurchargeEndTime = DateTime.Parse("1970-12-30 00:00:00"),

            SurchargeName = "Surcharge",
            OtherChargeName = "Cooking Fees",

            BackupOnceTime = DateTime.Parse("1970-12-30 00:00:00")

        };
        return profile;
            
    }




    /// <summary>
    /// 填充拓展位属性
    /// </summary>
    /// <param name="profileRoot"></param>
    /// <param name="sysParameter"></param>
    /// <returns></returns>
    public ProfileRoot FillExtProperties(ProfileRoot profileRoot, IEnumerable<SysParameter> sysParameter)
    {
        // A SysPrintOption is created only when the root lacks one. Otherwise init runs on the
        // existing object, so successive calls feed a single instance.
        var result = new SysPrintOption();
        if (profileRoot.SysPrintOption != null)
            result = profileRoot.SysPrintOption;

        result.init(sysParameter);
        profileRoot.SysPrintOption = result;
        return profileRoot;
    }

    public ProfileRoot FillPaymentExtProperties(ProfileRoot profileRoot, IEnumerable<SysParameter> sysParameter)
    {
        // This follows the same reuse rule as FillExtProperties, but for SysPaymentOption.
        var result = new SysPaymentOption();
        if (profileRoot.SysPaymentOption != null)
            result = profileRoot.SysPaymentOption;

        result.init(sysParameter);
        profileRoot.SysPaymentOption = result;
        return profileRoot;
    }
    /// <summary>
    /// 填充打印拓展位属性
    /// </summary>
    /// <param name="profileRoot"></param>
    /// <param name="sysParameter"></param>
    /// <returns></returns>
    public ProfileRoot FillPrintFormatExtProperties(ProfileRoot profileRoot, IEnumerable<SysParameter> sysParameter)
    {
        var result = new SysPrintFormat();
        result.init(sysParameter);
        profileRoot.SysPrintFormat = result;
        return profileRoot;
    }
}
