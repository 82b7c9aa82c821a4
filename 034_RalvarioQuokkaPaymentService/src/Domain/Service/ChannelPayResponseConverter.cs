/*
 * Translates the raw status strings returned by each payment channel or EFTPOS terminal type into
 * the shared PayActivityStatusEnum. Each method compares its input exactly, case included, against
 * fixed lists of final states. In most branches a string on no list, null included, is treated as
 * still paying, so unexpected states keep a payment open. The Tyro and PyroV4 branches instead
 * fail anything but their two approval codes, the Yinlian branch can also return Init, and an
 * unlisted terminal type throws NotSupportedException.
 */
using System;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Payment.Service.Domain.Enums;

namespace Ralvario.Quokka.Payment.Service.Domain.Service
{
    public class ChannelPayResponseConverter
    {
        /// <summary>
        /// Any value outside the two lists gives Paying, including a lower-case "success".
        /// </summary>
        public static PayActivityStatusEnum GetRoyalPayStatus(string channelReturnCode)
        {
            if (channelReturnCode == "SUCCESS" || channelReturnCode == "PAY_SUCCESS" || channelReturnCode == "FINISHED")//FINISHED for aliipay
            {
                return PayActivityStatusEnum.Success;
            }
            else if (channelReturnCode == "CREATE_FAIL" || channelReturnCode == "CLOSED" || channelReturnCode == "PAY_FAIL")
            {
                return PayActivityStatusEnum.Fail;
            }
            else//CREATE,PAYING
            {
                return PayActivityStatusEnum.Paying;
            }
        }

        /// <summary>
        /// Only SUCCESS counts as success. REFUND is grouped with CLOSED, REVOKED and PAYERROR as
        /// Fail, so a refunded trade reads as a failed payment. Other values, empty or null
        /// included, give Paying.
        /// </summary>
        public static PayActivityStatusEnum GetPayLinxStatus(string tradeState)
        {
            if (tradeState == "SUCCESS")
            {
                return PayActivityStatusEnum.Success;
            }
            else if (tradeState == "REFUND" || tradeState == "CLOSED" || tradeState == "REVOKED" || tradeState == "PAYERROR")
            {
                return PayActivityStatusEnum.Fail;
            }
            else
            {
                return PayActivityStatusEnum.Paying;
            }
        }

        /// <summary>
        /// Four states count as paid and seven as failed. The lists mix upper-case words with
        /// camel-case names, and matching is exact, so "Paid" matches neither and yields Paying.
        /// </summary>
        internal static PayActivityStatusEnum GetOmiPayStatus(string result_code)
        {
            if(result_code == "PAID" || result_code == "OrganizationPayback" || result_code == "PaymentChannelConfirmed" || result_code == "Cleared")
            {
                return PayActivityStatusEnum.Success;
            }else if (result_code == "CLOSED" || result_code == "CANCELLED" || result_code == "FAILED" 
                || result_code == "MerchantRejected" || result_code == "TimeoutClosed" || result_code == "OrganizationFailed" || result_code == "CustomerCancelled")
            {
                return PayActivityStatusEnum.Fail;
            }
            else {
                return PayActivityStatusEnum.Paying;
            }
        }


        internal static PayActivityStatusEnum GetHuepayStatus(string resultCode)
        {
            // A null or empty code is treated as still paying, the same result the final else
            // gives, so only SUCCEED and FAILED are final.
            if (string.IsNullOrEmpty(resultCode))
            {
                return PayActivityStatusEnum.Paying;
            }
            else
            {
                if (resultCode == "SUCCEED")
                {
                    return PayActivityStatusEnum.Success;
                }
                if (resultCode == "FAILED")
                {
                    return PayActivityStatusEnum.Fail;
                }
                else
                {
                    return PayActivityStatusEnum.Paying;
                }
            }
        }

        /// <summary>
        /// CAPTURED is the only success. FAILED, ABANDONED and CANCELLED fail, and any other
        /// status, null included, stays Paying.
        /// </summary>
        internal static PayActivityStatusEnum GetShopbackStatus(string status)
        {
            if (status == "CAPTURED")
            {
                return PayActivityStatusEnum.Success;
            }
            else if(status == "FAILED" || status == "ABANDONED" || status == "CANCELLED")
            {
                return PayActivityStatusEnum.Fail;
            }
            else
            {
                return PayActivityStatusEnum.Paying;
            }
        }

        /// <summary>
        /// The terminal type is checked first, so the same code can mean different things.
        /// "APPROVED" is success for Yinlian and Linkly but Fail for Tyro, and an Omise terminal
        /// needs "Success" with exactly that casing.
        /// </summary>
        public static PayActivityStatusEnum GetEftPayStatus(EFTPOSTypeEnum eftposType, string channelReturnCode)
        {
            if (eftposType == EFTPOSTypeEnum.Yinlian)
            {
                if (channelReturnCode == "APPROVED")
                {
                    return PayActivityStatusEnum.Success;
                }
                else if (channelReturnCode == "CANCELLED" || channelReturnCode == "DECLINED" || 
                    channelReturnCode == "REVERSED" || channelReturnCode == "SYSTEM ERROR" || 
                    channelReturnCode == "UNKNOWN")
                {
                    return PayActivityStatusEnum.Fail;
                }
                else if (channelReturnCode == "NOT STARTED")
                {
                    // NOT STARTED is the only code in this class that maps to Init.
                    return PayActivityStatusEnum.Init;
                }
                else
                {
                    return PayActivityStatusEnum.Paying;
                }
            }
            else if (eftposType == EFTPOSTypeEnum.Omise)
            {
                if (channelReturnCode == "Success")
                {
                    return PayActivityStatusEnum.Success;
                }
                else if (channelReturnCode == "Failed")
                {
                    return PayActivityStatusEnum.Fail;
                }
                else
                {
                    return PayActivityStatusEnum.Paying;
                }
            }
            else if (eftposType == EFTPOSTypeEnum.Tyro)
            {
                // Tyro has no pending state, so any code other than "00" or "08", null included,
                // is Fail.
                if (channelReturnCode == "00" || channelReturnCode == "08")
                {
                    return PayActivityStatusEnum.Success;
                }
                else
                {
                    return PayActivityStatusEnum.Fail;
                }
            }
            else if (eftposType == EFTPOSTypeEnum.PyroV4)
            {
                // PyroV4 uses the same two-code rule as Tyro.
                if (channelReturnCode == "00" || channelReturnCode == "08")
                {
                    return PayActivityStatusEnum.Success;
                }
                else
                {
                    return PayActivityStatusEnum.Fail;
                }
            }
            else if (eftposType == EFTPOSTypeEnum.Linkly)
            {
                // Linkly fails only on FAIL, so a DECLINED string stays Paying here.
                if (channelReturnCode == "APPROVED")
                {
                    return PayActivityStatusEnum.Success;
                }
                else if (channelReturnCode == "FAIL")
                {
                    return PayActivityStatusEnum.Fail;
                }
                else
                {
                    return PayActivityStatusEnum.Paying;
                }
            }
            else if (eftposType == EFTPOSTypeEnum.EFTSimulator || eftposType == EFTPOSTypeEnum.IngenicoRbaMPE ||
                eftposType == EFTPOSTypeEnum.Eftpos_Int || eftposType == EFTPOSTypeEnum.Verifone || 
                eftposType == EFTPOSTypeEnum.IngenicoIWL || eftposType == EFTPOSTypeEnum.Eftpos_Simulator ||
                eftposType == EFTPOSTypeEnum.Pax || eftposType == EFTPOSTypeEnum.Kore || eftposType == EFTPOSTypeEnum.Windcave)
            {
                // These terminal types share Linkly's rule: APPROVED is success, FAIL is failure,
                // and anything else is Paying.
                if (channelReturnCode == "APPROVED")
                {
                    return PayActivityStatusEnum.Success;
                }
                else if (channelReturnCode == "FAIL")
                {
                    return PayActivityStatusEnum.Fail;
                }
                else
                {
                    return PayActivityStatusEnum.Paying;
                }
            }
            else
            {
                // Any terminal type not named in the branches above throws. Adding an enum member
                // without a branch here therefore makes status mapping fail at run time.
                throw new NotSupportedException();
            }
        }
    }
}
