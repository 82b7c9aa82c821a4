/*
 * Carries a branch's settings and converts six of them to and from SysParameterDTO records.
 * GetSysParamList writes the four barcode options, BalanceTimeEnabled and WeightUnit as text.
 * SetSysParamList reads the same codes back, so the code strings in the two methods must stay
 * identical. GetParamType reports Other even though WeightUnit is written under another type. The
 * other members, such as special days, charge scopes and the currency fields, take no part in this
 * conversion.
 */
using System.Collections.Generic;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.DataModel.Data;

namespace Ralvario.Quokka.Admin.Facade.Dtos;

/// <summary>
/// Branch settings DTO: the inherited entity fields plus branch options that are stored as
/// Other-type parameter records (the weight unit MeasureUnit-type) rather than entity columns.
/// </summary>
public class ProfileBranchDTO : ProfileBranch, IProfilePartialDTO
{
	/// <summary>
	/// The branch's special-time settings, as the DTO type; ProfileBranch has no such member.
	/// </summary>
	public ProfileSpecialTimeDTO SpecialTimeInfo { get; set; }
	
    /// <summary>
    /// GetSysParamList does not write this and SetSysParamList does not read it; the same holds for
    /// the quick check-out, special-day, charge-scope and currency members below.
    /// </summary>
    public IList<SpecialDayDTO> SpecialDays { get; set; }

    public bool EnableQuickCheckOut { get; set; }

    public bool EnableSpecialDay { get; set; }

    public bool PrintedBarcodeStartWithTwoEnable { get; set; }

    public bool PrintedBarcodeStartWithZeroTwoEnable { get; set; }

    /// <summary>
    /// Stored as plain decimal text, e.g. 3 becomes "3". The ToLower in GetSysParamList changes
    /// nothing for digits.
    /// </summary>
    public int PrintedBarcodeStartWithTwoOption { get; set; }

    public int PrintedBarcodeStartWithZeroTwoOption { get; set; }

    public bool BalanceTimeEnabled { get; set; }

    public IEnumerable<ChargeScopeDTO> ChargeScopes { get; set; }

    public string Currency { get; set; }

    public string Iso2 { get; set; }

    public string Iso3 { get; set; }

    public string CurrencySign { get; set; }

    public string WeightUnit { get; set; }

    public SysParamTypeEnum GetParamType()
    {
        return SysParamTypeEnum.Other;
    }

    public IEnumerable<SysParameterDTO> GetSysParamList()
    {
        var list = new List<SysParameterDTO>();
        // Booleans are written lowercased, so true is stored as "true". bool.Parse in
        // SetSysParamList accepts this in any casing.
        list.Add(new SysParameterDTO
        {
            ParamType = SysParamTypeEnum.Other,
            ParamCode = "PRINTED_BARCODE_START_WITH_TWO_ENABLE",
            ParamValue = PrintedBarcodeStartWithTwoEnable.ToString().ToLower()
        });
        list.Add(new SysParameterDTO
        {
            ParamType = SysParamTypeEnum.Other,
            ParamCode = "PRINTED_BARCODE_START_WITH_ZERO_TWO_ENABLE",
            ParamValue = PrintedBarcodeStartWithZeroTwoEnable.ToString().ToLower()
        });
        list.Add(new SysParameterDTO
        {
            ParamType = SysParamTypeEnum.Other,
            ParamCode = "PRINTED_BARCODE_START_WITH_TWO_OPTION",
            ParamValue = PrintedBarcodeStartWithTwoOption.ToString().ToLower()
        });
        list.Add(new SysParameterDTO
        {
            ParamType = SysParamTypeEnum.Other,
            ParamCode = "PRINTED_BARCODE_START_WITH_ZERO_TWO_OPTION",
            ParamValue = PrintedBarcodeStartWithZeroTwoOption.ToString().ToLower()
        });
        list.Add(new SysParameterDTO
        {
            ParamType = SysParamTypeEnum.Other,
            ParamCode = "BALANCE_TIME_ENABLED",
            ParamValue = BalanceTimeEnabled.ToString().ToLower()
        });
        // WeightUnit is stored as is, under the measure-unit type that printing reads, and may be
        // null when never set.
        list.Add(new SysParameterDTO
        {
            ParamType = SysParamTypeEnum.MeasureUnit,
            ParamCode = "WEIGHT_UNIT",
            ParamValue = WeightUnit
        });
        return list;
    }

    /// <summary>
    /// Matches codes without regard to case and ignores each record's ParamType, so a matching code
    /// under any type is applied. Unknown codes are skipped, and a repeated code lets the last
    /// record win. Members with no matching record keep their current values. ParamCode must be
    /// non-null. bool.Parse and int.Parse throw on a null or unparseable value, which ends the loop
    /// with the earlier records already applied.
    /// </summary>
    public void SetSysParamList(IEnumerable<SysParameterDTO> sysParams)
    {
        foreach (var sysParam in sysParams)
        {
            if (sysParam.ParamCode.ToLower() == "PRINTED_BARCODE_START_WITH_TWO_ENABLE".ToLower())
            {
                PrintedBarcodeStartWithTwoEnable = bool.Parse(sysParam.ParamValue);
            }

            if (sysParam.ParamCode.ToLower() == "PRINTED_BARCODE_START_WITH_ZERO_TWO_ENABLE".ToLower())
            {
                PrintedBarcodeStartWithZeroTwoEnable = bool.Parse(sysParam.ParamValue);
            }

            if (sysParam.ParamCode.ToLower() == "PRINTED_BARCODE_START_WITH_TWO_OPTION".ToLower())
            {
                PrintedBarcodeStartWithTwoOption = int.Parse(sysParam.ParamValue);
            }

            if (sysParam.ParamCode.ToLower() == "PRINTED_BARCODE_START_WITH_ZERO_TWO_OPTION".ToLower())
            {
                PrintedBarcodeStartWithZeroTwoOption = int.Parse(sysParam.ParamValue);
            }

            if (sysParam.ParamCode.ToLower() == "BALANCE_TIME_ENABLED".ToLower())
            {
                BalanceTimeEnabled = bool.Parse(sysParam.ParamValue);
            }

            if (sysParam.ParamCode.ToLower() == "WEIGHT_UNIT".ToLower())
            {
                WeightUnit = sysParam.ParamValue;
            }
        }
    }
}
