/*
 * Holds a profile's payment settings and converts them to and from SysParameterDTO records spread
 * over several parameter types. QRCodePayType chooses which credential group is written. PayLinx,
 * OmiPay and Huepay each get their own auth type, and any other value gets the RoyalPay codes
 * under EFTPOS; GetParamType reports the same choice. The Shopback, receipt and account settings
 * are written for every pay type. SetSysParamList reads any of these codes back, whatever
 * QRCodePayType is at the time.
 */
using System.Collections.Generic;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.DataModel.Data;

namespace Ralvario.Quokka.Admin.Facade.Dtos;

public class ProfilePaymentDTO : IProfilePartialDTO
{
    /// <summary>
    /// This class never writes LinkEFTPOSType, LinkEFTPOSType2 or QRCodePayType into parameter
    /// records, and never reads them from records. QRCodePayType must be set before calling
    /// GetSysParamList or GetParamType, or the wrong credential group is chosen.
    /// </summary>
    public EFTPOSTypeEnum LinkEFTPOSType { get; set; }
    
    public EFTPOSTypeEnum LinkEFTPOSType2 { get; set; }

    public QRCodePayTypeEnum QRCodePayType { get; set; }
    
    public bool PrintMerchantCopy { get; set; }

    public bool NotPrintCustomerCopy { get; set; }
    
    public bool PrintDeclinedCopy { get; set; }
    
    #region Account

    /// <summary>
    /// The explicit false matches the bool default. SetSysParamList sets this to false for any
    /// value other than "1" or a true boolean text.
    /// </summary>
    public bool ACC_SALSE_ENABLE { get; set; } = false;

    /// <summary>
    /// Integer with no range check; see SetSysParamList for how bad input is read.
    /// </summary>
    public int ACC_SALE_EMAIL_FREQUENCY { get; set; }

    public string ACC_PAYMENT_DETAIL { get; set; }

    public string ACC_PAYMENT_TERMS { get; set; }

    public bool DropTheFraction { get; set; }

    #endregion

    /// <summary>
    /// The RoyalPay codes are written only when QRCodePayType is none of PayLinx, OmiPay or Huepay,
    /// and then under the EFTPOS type.
    /// </summary>
    public string RoyalPayPartnerCode { get; set; }

    public string RoyalPayCredentialCode { get; set; }

    public string PayLinxMerchantID { get; set; }

    public string PayLinxStoreID { get; set; }

    public string PayLinxKey { get; set; }

    public string OmiPayMNumber { get; set; }

    public string OmiPayONumber { get; set; }

    public string OmiPaySecretKey { get; set; }

    public string ShopbackTerminalId { get; set; }

    /// <summary>
    /// Persisted as the enum's integer value. On read, text that does not parse as an int falls
    /// back to Sandbox.
    /// </summary>
    public QRCodePayModeEnum ShopbackMode { get; set; }

    /// <summary>
    /// The client ID associated with the Huepay account.
    /// </summary>
    public string HuepayClientId { get; set; }

    /// <summary>
    /// Chooses by QRCodePayType in the same order as GetSysParamList, so the returned type matches
    /// the credential records written. For example, OmiPay gives OmiPayAuth, and any type other
    /// than the three named ones gives EFTPOS.
    /// </summary>
    public SysParamTypeEnum GetParamType()
    {
        if (this.QRCodePayType == QRCodePayTypeEnum.PayLinx)
        {
            return SysParamTypeEnum.PayLinxAuth;
        }
        else if (this.QRCodePayType == QRCodePayTypeEnum.OmiPay)
        {
            return SysParamTypeEnum.OmiPayAuth;
        }
        else if (this.QRCodePayType == QRCodePayTypeEnum.Huepay)
        {
            return SysParamTypeEnum.HuepayAuth;
        }
        else
        {
            return SysParamTypeEnum.EFTPOS;
        }
    }

    /// <summary>
    /// The record count depends on QRCodePayType: 3 credentials for PayLinx or OmiPay, 1 for
    /// Huepay, and 2 RoyalPay codes otherwise. Then 2 Shopback records and 7 receipt and account
    /// records always follow, for 12, 12, 10 or 11 in all. Credentials of groups that are not
    /// selected are left out rather than written as empty.
    /// </summary>
    public IEnumerable<SysParameterDTO> GetSysParamList()
    {
        IList<SysParameterDTO> list = new List<SysParameterDTO>();

        if (this.QRCodePayType == QRCodePayTypeEnum.PayLinx)
        {
            list.Add(new SysParameterDTO
            {
                ParamType = SysParamTypeEnum.PayLinxAuth,
                ParamCode = "PayLinxMerchantID",
                ParamValue = PayLinxMerchantID
            });
            list.Add(new SysParameterDTO
            {
                ParamType = SysParamTypeEnum.PayLinxAuth,
                ParamCode = "PayLinxStoreID",
                ParamValue = PayLinxStoreID
            });
            list.Add(new SysParameterDTO
            {
                ParamType = SysParamTypeEnum.PayLinxAuth,
                ParamCode = "PayLinxKey",
                ParamValue = PayLinxKey
            });
        }
        else if (this.QRCodePayType == QRCodePayTypeEnum.OmiPay)
        {
            list.Add(new SysParameterDTO
            {
                ParamType = SysParamTypeEnum.OmiPayAuth,
                ParamCode = "OmiPayMNumber",
                ParamValue = OmiPayMNumber
            });
            list.Add(new SysParameterDTO
            {
                ParamType = SysParamTypeEnum.OmiPayAuth,
                ParamCode = "OmiPayONumber",
                ParamValue = OmiPayONumber
            });
            list.Add(new SysParameterDTO
            {
                ParamType = SysParamTypeEnum.OmiPayAuth,
                ParamCode = "OmiPaySecretKey",
                ParamValue = OmiPaySecretKey
            });
        }
        else if (this.QRCodePayType == QRCodePayTypeEnum.Huepay)
        {
            list.Add(new SysParameterDTO
            {
                ParamType = SysParamTypeEnum.HuepayAuth,
                ParamCode = "HuepayClientId",
                ParamValue = HuepayClientId
            });
        }
        else
        {
            list.Add(new SysParameterDTO
            {
                ParamType = SysParamTypeEnum.EFTPOS,
                ParamCode = "RoyalPayPartnerCode",
                ParamValue = RoyalPayPartnerCode
            });
            list.Add(new SysParameterDTO
            {
                ParamType = SysParamTypeEnum.EFTPOS,
                ParamCode = "RoyalPayCredentialCode",
                ParamValue = RoyalPayCredentialCode
            });
        }

        // The Shopback records come after the credential group, outside the if-else chain, so they
        // never depend on QRCodePayType.
        list.Add(new SysParameterDTO
        {
            ParamType = SysParamTypeEnum.ShopbackConfig,
            ParamCode = "ShopbackTerminalId",
            ParamValue = ShopbackTerminalId
        });

        // Cast to int before ToString so the enum is stored as digits rather than as the member
        // name, which matches the int.TryParse in SetSysParamList.
        list.Add(new SysParameterDTO
        {
            ParamType = SysParamTypeEnum.ShopbackConfig,
            ParamCode = "ShopbackMode",
            ParamValue = ((int)ShopbackMode).ToString()
        });

        // Unlike the branch and print-format settings, booleans here keep .NET casing
        // ("True"/"False"). bool.TryParse accepts either casing.
        list.Add(new SysParameterDTO
        {
            ParamType = SysParamTypeEnum.EFTPOSPrintReceipt,
            ParamCode = "PrintMerchantCopy",
            ParamValue = PrintMerchantCopy.ToString()
        });
        list.Add(new SysParameterDTO
        {
            ParamType = SysParamTypeEnum.EFTPOSPrintReceipt,
            ParamCode = "NotPrintCustomerCopy",
            ParamValue = NotPrintCustomerCopy.ToString()
        });
        list.Add(new SysParameterDTO
        {
            ParamType = SysParamTypeEnum.EFTPOSPrintReceipt,
            ParamCode = "PrintDeclinedCopy",
            ParamValue = PrintDeclinedCopy.ToString()
        });
        // The account settings share the EFTPOSPrintReceipt type with the receipt flags, so
        // grouping records by type puts them together.
        list.Add(new SysParameterDTO
        {
            ParamType = SysParamTypeEnum.EFTPOSPrintReceipt,
            ParamCode = "ACC_SALSE_ENABLE",
            ParamValue = ACC_SALSE_ENABLE.ToString()
        });
        list.Add(new SysParameterDTO
        {
            ParamType = SysParamTypeEnum.EFTPOSPrintReceipt,
            ParamCode = "ACC_SALE_EMAIL_FREQUENCY",
            ParamValue = ACC_SALE_EMAIL_FREQUENCY.ToString()
        });
        // ACC_PAYMENT_DETAIL and ACC_PAYMENT_TERMS are free text with no length check here and may
        // be null.
        list.Add(new SysParameterDTO
        {
            ParamType = SysParamTypeEnum.EFTPOSPrintReceipt,
            ParamCode = "ACC_PAYMENT_DETAIL",
            ParamValue = ACC_PAYMENT_DETAIL
        });
        list.Add(new SysParameterDTO
        {
            ParamType = SysParamTypeEnum.EFTPOSPrintReceipt,
            ParamCode = "ACC_PAYMENT_TERMS",
            ParamValue = ACC_PAYMENT_TERMS
        });
        list.Add(new SysParameterDTO
        {
            ParamType = SysParamTypeEnum.EFTPOSPrintReceipt,
            ParamCode = "DropTheFraction",
            ParamValue = DropTheFraction.ToString()
        });
        return list;
    }

    /// <summary>
    /// Matches codes exactly and case-sensitively, unlike the branch settings, and ignores each
    /// record's ParamType. The credential and Shopback codes form one else-if chain, so a record
    /// sets at most one of them. A repeated code lets the last record win, unknown codes are
    /// skipped, and members without a record keep their values. String values are assigned as
    /// given, including null.
    /// </summary>
    public void SetSysParamList(IEnumerable<SysParameterDTO> sysParams)
    {
        foreach (var sysParam in sysParams)
        {
            if (sysParam.ParamCode == "RoyalPayPartnerCode")
            {
                this.RoyalPayPartnerCode = sysParam.ParamValue;
            }
            else if (sysParam.ParamCode == "RoyalPayCredentialCode")
            {
                this.RoyalPayCredentialCode = sysParam.ParamValue;
            }
            else if (sysParam.ParamCode == "PayLinxMerchantID")
            {
                this.PayLinxMerchantID = sysParam.ParamValue;
            }
            else if (sysParam.ParamCode == "PayLinxStoreID")
            {
                this.PayLinxStoreID = sysParam.ParamValue;
            }
            else if (sysParam.ParamCode == "PayLinxKey")
            {
                this.PayLinxKey = sysParam.ParamValue;
            }
            else if (sysParam.ParamCode == "OmiPayMNumber")
            {
                this.OmiPayMNumber = sysParam.ParamValue;
            }
            else if (sysParam.ParamCode == "OmiPayONumber")
            {
                this.OmiPayONumber = sysParam.ParamValue;
            }
            else if (sysParam.ParamCode == "OmiPaySecretKey")
            {
                this.OmiPaySecretKey = sysParam.ParamValue;
            }
            else if (sysParam.ParamCode == "HuepayClientId")
            {
                this.HuepayClientId = sysParam.ParamValue;
            }
            else if (sysParam.ParamCode == "ShopbackTerminalId")
            {
                this.ShopbackTerminalId = sysParam.ParamValue;
            }
            else if (sysParam.ParamCode == "ShopbackMode")
            {
                if (int.TryParse(sysParam.ParamValue, out int shopbackMode))
                {
                    // Casting an int to an enum does not check its range, so a number with no
                    // named member, such as 99, is kept as is.
                    this.ShopbackMode = (QRCodePayModeEnum)shopbackMode;
                }
                else
                {
                    this.ShopbackMode = QRCodePayModeEnum.Sandbox;
                }
            }

            // This chain is separate from the else-if chain above. The receipt flags take "1" or
            // "True"/"False" in any case, anything else reads as false; the frequency and fraction
            // settings below tolerate bad input too.
            if (sysParam.ParamCode == "PrintMerchantCopy")
            {
                this.PrintMerchantCopy = sysParam.ParamValue == "1" || (bool.TryParse(sysParam.ParamValue, out var flag) && flag);
            }
            
            if (sysParam.ParamCode == "NotPrintCustomerCopy")
            {
                this.NotPrintCustomerCopy = sysParam.ParamValue == "1" || (bool.TryParse(sysParam.ParamValue, out var flag) && flag);
            }
            
            if (sysParam.ParamCode == "PrintDeclinedCopy")
            {
                this.PrintDeclinedCopy = sysParam.ParamValue == "1" || (bool.TryParse(sysParam.ParamValue, out var flag) && flag);
            }

            if (sysParam.ParamCode == "ACC_SALSE_ENABLE")
            {
                this.ACC_SALSE_ENABLE = sysParam.ParamValue == "1" || (bool.TryParse(sysParam.ParamValue, out var flag) && flag);
            }
            
            if (sysParam.ParamCode == "ACC_SALE_EMAIL_FREQUENCY")
            {
                // A null, empty or non-numeric value resets the frequency to 0 rather than keeping
                // its previous value.
                if (int.TryParse(sysParam.ParamValue, out int r1))
                {
                    this.ACC_SALE_EMAIL_FREQUENCY = r1;
                }
                else
                {
                    this.ACC_SALE_EMAIL_FREQUENCY = 0;
                }
            }
            
            if (sysParam.ParamCode == "ACC_PAYMENT_DETAIL")
            {
                this.ACC_PAYMENT_DETAIL = sysParam.ParamValue;
            }
            
            if (sysParam.ParamCode == "ACC_PAYMENT_TERMS")
            {
                this.ACC_PAYMENT_TERMS = sysParam.ParamValue;
            }

            // A value that bool.TryParse rejects, such as "1", leaves DropTheFraction as it was,
            // unlike the receipt flags above, which accept "1".
            if (sysParam.ParamCode == "DropTheFraction")
            {
                if (bool.TryParse(sysParam.ParamValue, out bool dropTheFraction))
                {
                    this.DropTheFraction = dropTheFraction;
                }
            }
        }
    }
}
