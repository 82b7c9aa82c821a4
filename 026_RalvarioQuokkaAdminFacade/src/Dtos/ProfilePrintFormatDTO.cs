/*
 * Adds two length-limited condition strings to the inherited print-format settings. It also
 * converts three inherited settings to and from ProfilePrintFormat parameter records, writing
 * booleans as lowercased text.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.DataModel.Data;

namespace Ralvario.Quokka.Admin.Facade.Dtos;

public class ProfilePrintFormatDTO : ProfilePrintFormat, IProfilePartialDTO
{
    /// <summary>
    /// BillCondition and InvoiceCondition take part in no parameter record. MaxLength(255) only
    /// takes effect where data-annotation validation runs.
    /// </summary>
    [MaxLength(255)]
    public string BillCondition { get; set; }

    [MaxLength(255)]
    public string InvoiceCondition { get; set; }

    public SysParamTypeEnum GetParamType()
    {
        return SysParamTypeEnum.ProfilePrintFormat;
    }

    public IEnumerable<SysParameterDTO> GetSysParamList()
    {
        var list = new List<SysParameterDTO>();
        // Written as "true" or "false"; the font size is written as decimal digits.
        list.Add(new SysParameterDTO
        {
            ParamType = SysParamTypeEnum.ProfilePrintFormat,
            ParamCode = "PRINT_LABEL_DIRECTION_FORWARD",
            ParamValue = PrintLabelDirectForward.ToString().ToLower()
        });
        list.Add(new SysParameterDTO
        {
            ParamType = SysParamTypeEnum.ProfilePrintFormat,
            ParamCode = "PRINT_LABEL_FONT_SIZE",
            ParamValue = PrintLabelFontSize.ToString().ToLower()
        });
        list.Add(new SysParameterDTO
        {
            ParamType = SysParamTypeEnum.ProfilePrintFormat,
            ParamCode = "PRINT_JOB_LIST_ESC_POS_UPSIDE_DOWN",
            ParamValue = PrintJobListEscPosUpsideDown.ToString().ToLower()
        });
        return list;
    }

    /// <summary>
    /// Matches codes exactly and ignores ParamType. bool.Parse and int.Parse throw on null or
    /// unparseable values, leaving the earlier records already applied. The lowercased "true"
    /// written by GetSysParamList parses correctly because bool.Parse ignores case.
    /// </summary>
    public void SetSysParamList(IEnumerable<SysParameterDTO> sysParams)
    {
        foreach (var sysParam in sysParams)
        {
            if (sysParam.ParamCode == "PRINT_LABEL_DIRECTION_FORWARD")
            {
                this.PrintLabelDirectForward = bool.Parse(sysParam.ParamValue);
            }

            if (sysParam.ParamCode == "PRINT_LABEL_FONT_SIZE")
            {
                this.PrintLabelFontSize = int.Parse(sysParam.ParamValue);
            }

            if (sysParam.ParamCode == "PRINT_JOB_LIST_ESC_POS_UPSIDE_DOWN")
            {
                this.PrintJobListEscPosUpsideDown = bool.Parse(sysParam.ParamValue);
            }
        }
    }
}
