/*
 * Converts the print settings to flat system parameter records and back. GetSysParamList writes
 * one BusinessComponent entry per setting. Each entry's key is the property name or a fixed code,
 * and its value is a lower-case "true" or "false". SetSysParamList reads such a list and assigns
 * the matching properties. NotPrintVoidItemOnBill is declared here and the other seven flags come
 * from ProfilePrintOption. Feeding the output of GetSysParamList into SetSysParamList restores the
 * same eight flags.
 */
using System.Collections.Generic;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.DataModel.Data;

namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    /// <summary>
    /// 参数设置--打印设定 服务端专用
    /// </summary>
    public class ProfilePrintOptionDTO : ProfilePrintOption, IProfilePartialDTO
    {
        /// <summary>
        /// 不在分单上打印已确认作废的菜品，为True则不打印，为False时打印出菜品，但显示为作废。
        /// </summary>
        public bool NotPrintVoidItemOnBill { get; set; }



        /// <summary>
        /// Reports the same type that GetSysParamList puts on each of its entries.
        /// </summary>
        public SysParamTypeEnum GetParamType()
        {
            return SysParamTypeEnum.BusinessComponent;
        }

        public IEnumerable<SysParameterDTO> GetSysParamList()
        {
            // Most keys come from nameof, so renaming a property changes the stored code, and
            // SetSysParamList then only recognises the new name. bool.ToString gives "True" or
            // "False", which is lowered here to "true" or "false".
            var list = new List<SysParameterDTO>();
            list.Add(new SysParameterDTO()
            {
                ParamType = SysParamTypeEnum.BusinessComponent,
                ParamCode = nameof(NotPrintVoidItemOnBill),
                ParamValue = this.NotPrintVoidItemOnBill.ToString().ToLower()
            });
            list.Add(new SysParameterDTO()
            {
                ParamType = SysParamTypeEnum.BusinessComponent,
                ParamCode = nameof(AutoPrintDeliveryChecklist),
                ParamValue = this.AutoPrintDeliveryChecklist.ToString().ToLower()
            });
            list.Add(new SysParameterDTO()
            {
                ParamType = SysParamTypeEnum.BusinessComponent,
                ParamCode = nameof(AutoPrintTableChecklist),
                ParamValue = this.AutoPrintTableChecklist.ToString().ToLower()
            });
            list.Add(new SysParameterDTO()
            {
                ParamType = SysParamTypeEnum.BusinessComponent,
                ParamCode = nameof(AutoPrintPickUpChecklist),
                ParamValue = this.AutoPrintPickUpChecklist.ToString().ToLower()
            });
            list.Add(new SysParameterDTO()
            {
                ParamType = SysParamTypeEnum.BusinessComponent,
                ParamCode = nameof(AutoPrintQuickChecklist),
                ParamValue = this.AutoPrintQuickChecklist.ToString().ToLower()
            });
            list.Add(new SysParameterDTO()
            {
                ParamType = SysParamTypeEnum.BusinessComponent,
                ParamCode = nameof(AutoPrintTakeAwayChecklist),
                ParamValue = this.AutoPrintTakeAwayChecklist.ToString().ToLower()
            });
            list.Add(new SysParameterDTO()
            {
                ParamType = SysParamTypeEnum.BusinessComponent,
                ParamCode = nameof(PrintNoteOnBill),
                ParamValue = this.PrintNoteOnBill.ToString().ToLower()
            });
            // Unlike the other keys, this one is a fixed string, so it stays the same if the
            // property is renamed. SetSysParamList compares against the same literal.
            list.Add(new SysParameterDTO()
            {
                ParamType = SysParamTypeEnum.BusinessComponent,
                ParamCode = "PRINT_CUSTOMER_NAME_ON_JOB_LIST_TOP",
                ParamValue = this.PrintCustomerNameOnJoblistTOP.ToString().ToLower()
            });
            return list;
        }

        public void SetSysParamList(IEnumerable<SysParameterDTO> sysParams)
        {
            // Each item is tested against every code with separate ifs, so an unknown code is
            // ignored. When a code appears twice, the later item's value wins. A null list or a
            // null ParamCode throws NullReferenceException.
            foreach (var item in sysParams)
            {
                // Both sides are lowered, so "notprintvoiditemonbill" and "NotPrintVoidItemOnBill"
                // match alike.
                if (item.ParamCode.ToLower() == nameof(NotPrintVoidItemOnBill).ToLower())
                {
                    // bool.Parse ignores case and surrounding white space. It throws
                    // FormatException for any other text, such as "1" or "", and
                    // ArgumentNullException for null. An exception ends the loop, and the items
                    // before it have already been applied.
                    this.NotPrintVoidItemOnBill = bool.Parse(item.ParamValue);
                }
                if (item.ParamCode.ToLower() == nameof(AutoPrintTableChecklist).ToLower())
                {
                    this.AutoPrintTableChecklist = bool.Parse(item.ParamValue);
                }
                if (item.ParamCode.ToLower() == nameof(AutoPrintDeliveryChecklist).ToLower())
                {
                    this.AutoPrintDeliveryChecklist = bool.Parse(item.ParamValue);
                }
                if (item.ParamCode.ToLower() == nameof(AutoPrintPickUpChecklist).ToLower())
                {
                    this.AutoPrintPickUpChecklist = bool.Parse(item.ParamValue);
                }
                if (item.ParamCode.ToLower() == nameof(AutoPrintQuickChecklist).ToLower())
                {
                    this.AutoPrintQuickChecklist = bool.Parse(item.ParamValue);
                }
                if (item.ParamCode.ToLower() == nameof(AutoPrintTakeAwayChecklist).ToLower())
                {
                    this.AutoPrintTakeAwayChecklist = bool.Parse(item.ParamValue);
                }
                if (item.ParamCode.ToLower() == nameof(PrintNoteOnBill).ToLower())
                {
                    this.PrintNoteOnBill = bool.Parse(item.ParamValue);
                }
                if (item.ParamCode.ToLower() == "PRINT_CUSTOMER_NAME_ON_JOB_LIST_TOP".ToLower())
                {
                    this.PrintCustomerNameOnJoblistTOP = bool.Parse(item.ParamValue);
                }
            }
        }
    }
}
