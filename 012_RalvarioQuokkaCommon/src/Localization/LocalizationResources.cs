/*
 * Turns a language choice into a flat table of translated strings, and names the keys that table
 * is expected to hold. GetResourceDictionary maps the enum value to a two-letter code.
 * LoadResourcesFromFile then builds a path through GetResourcesFilePath under the application's
 * base directory, reads that JSON file and deserializes it into a string-to-string dictionary.
 * Nothing is kept between calls, so every request reads and parses the file again. A missing file,
 * an unreadable file or malformed JSON yields an empty dictionary instead of an exception. The
 * nested key classes hold constant strings of the form "Group.NAME" that must match property names
 * inside those JSON files.
 */
using Newtonsoft.Json;

namespace  Ralvario.Quokka.Common.Localization
{
    /// <summary>
    /// Resource provider for localization
    /// Provides language-specific resource dictionaries
    /// </summary>
    public static class LocalizationResources
    {
        /// <summary>
        /// Public method to get resource dictionary by language
        /// </summary>
        /// <param name="language">Supported language</param>
        /// <returns>Resource dictionary</returns>
        public static Dictionary<string, string> GetResourceDictionary(LocalizationManager.SupportedLanguage language)
        {
            // Only English and Japanese have their own arm. Any other enum value falls through the
            // discard arm to the English file, including an integer cast to the enum that it does
            // not name. A new language therefore needs a new arm here and a new loader method, or
            // it quietly receives English text.
            return language switch
            {
                LocalizationManager.SupportedLanguage.English => GetEnglishResources(),
                LocalizationManager.SupportedLanguage.Japanese => GetJapaneseResources(),
                _ => GetEnglishResources()
            };
        }

        /// <summary>
        /// Get English resource dictionary
        /// </summary>
        private static Dictionary<string, string> GetEnglishResources()
        { 
            // The code "en" is inserted into the file name, so this reads localization.en.json.
            // Renaming that file on disk without changing this literal makes the loader return an
            // empty dictionary instead of failing.
            return LoadResourcesFromFile("en");
        }

        /// <summary>
        /// Get Japanese resource dictionary
        /// </summary>
        private static Dictionary<string, string> GetJapaneseResources()
        { 
            // Works like the English loader but passes "ja", so it reads localization.ja.json from
            // the same folder.
            return LoadResourcesFromFile("ja");
        }
        
        /// <summary>
        /// Load resources from JSON file based on language code
        /// </summary>
        private static Dictionary<string, string> LoadResourcesFromFile(string languageCode)
        {
            // The try covers building the path, the existence check, reading and parsing. Every
            // failure in that chain ends in the catch below, so the caller always gets a
            // dictionary: never null and never an exception.
            try
            {
                // For "ja" this gives BaseDirectory/Localization/Resources/localization.ja.json;
                // GetResourcesFilePath shows how the parts are joined.
                var resourceFilePath = GetResourcesFilePath(languageCode);
                // A missing file is treated as a language with no entries. An empty dictionary is
                // returned, and callers cannot tell it apart from a file that exists but holds
                // only "{}".
                if (!File.Exists(resourceFilePath))
                {
                    return new Dictionary<string, string>();
                }

                // The whole file is read into memory on every call, because nothing in this class
                // caches the result. A caller that looks up many keys should keep the returned
                // dictionary rather than calling GetResourceDictionary again for each one.
                // File.ReadAllText reads UTF-8 unless a byte order mark says otherwise, which
                // matters for the Japanese file.
                string jsonContent = File.ReadAllText(resourceFilePath);
                // The JSON must be one flat object whose property names are the full keys, for
                // example {"Bill.TOTAL": "Total"}. A nested object or an array as a value makes
                // the deserializer throw, and that exception lands in the catch below, which
                // discards the whole file.
                var result = JsonConvert.DeserializeObject<Dictionary<string, string>>(jsonContent);
                // A file whose whole content is the JSON literal null deserializes to null. The
                // coalesce turns that into an empty dictionary, so the method never returns null.
                return result ?? new Dictionary<string, string>();
            }
            catch
            {
                // Catches every exception type, including access errors and parse errors, and
                // discards it without logging. A broken translation file is therefore
                // indistinguishable here from an absent one: both give an empty dictionary.
                return new Dictionary<string, string>();
            }
        }
        
        /// <summary>
        /// Get localization resources file path for specified language
        /// </summary>
        /// <param name="languageCode">Language code (en, ja)</param>
        /// <returns></returns>
        private static string GetResourcesFilePath(string languageCode)
        {
            // The folder is anchored to AppContext.BaseDirectory, the directory the running app
            // was loaded from, not the current working directory. The JSON files must therefore be
            // deployed beside the binaries under Localization/Resources. languageCode goes into
            // the file name as given; the callers in this class pass only "en" or "ja".
            return Path.Combine(AppContext.BaseDirectory, "Localization", "Resources", $"localization.{languageCode}.json");
        }

        #region Localization Keys

        /// <summary>
        /// Job list keys
        /// </summary>
        public class JobListKeys
        {
            /// <summary>
            /// Each key value is the group prefix, a dot, then the constant's own name, as in
            /// "JobList.COPY". The JSON files must contain exactly these strings as property names
            /// for a lookup to match. These are const fields, so their values are copied into every
            /// assembly that uses them at compile time. Changing a value therefore means rebuilding
            /// those assemblies and renaming the property in both language files.
            /// </summary>
            public const string COPY = "JobList.COPY";
            public const string SEND_COURSE = "JobList.SEND_COURSE";
            public const string ADD_NEW_ITEM = "JobList.ADD_NEW_ITEM";
            public const string TABLE = "JobList.TABLE";
            /// <summary>
            /// TABLE and TABLE_LABEL are two distinct keys with separate entries in each resource
            /// file. The same holds for other pairs in these groups that differ only by a _LABEL
            /// suffix.
            /// </summary>
            public const string TABLE_LABEL = "JobList.TABLE_LABEL";
            public const string COVER = "JobList.COVER";
            public const string EAT_IN = "JobList.EAT_IN";
            public const string TAKE_AWAY = "JobList.TAKE_AWAY";
            public const string QUICK_SALE = "JobList.QUICK_SALE";
            public const string PAGER_NO = "JobList.PAGER_NO";
            public const string DELIVERY = "JobList.DELIVERY";
            public const string PICK_UP = "JobList.PICK_UP";
            /// <summary>
            /// JobList.STAFF and Invoice.STAFF are separate entries; CheckList uses STAFF_LABEL
            /// instead, so the three can carry different wording.
            /// </summary>
            public const string STAFF = "JobList.STAFF";
            public const string DUE_TIME = "JobList.DUE_TIME";
            public const string DELIVERY_TIME = "JobList.DELIVERY_TIME";
            public const string PICK_UP_TIME = "JobList.PICK_UP_TIME";
            public const string TAKE_AWAY_TIME = "JobList.TAKE_AWAY_TIME";
            public const string DINE_IN_TIME = "JobList.DINE_IN_TIME";
            public const string QUICK_SALE_TIME = "JobList.QUICK_SALE_TIME";
            public const string HOLD = "JobList.HOLD";
            public const string HOLD_LINE = "JobList.HOLD_LINE";
            public const string NOTE_LABEL = "JobList.NOTE_LABEL";
            public const string ONLINE_NO = "JobList.ONLINE_NO";
            /// <summary>
            /// WEIGHT_MANUAL_NOTE also exists in BillKeys and InvoiceKeys. The group prefix makes
            /// the three values different, so each document type can carry its own wording, and
            /// each needs its own entry in every language file.
            /// </summary>
            public const string WEIGHT_MANUAL_NOTE = "JobList.WEIGHT_MANUAL_NOTE";
            public const string VOID = "JobList.VOID";
            public const string INSTRUCTION = "JobList.INSTRUCTION";
        }
        
        /// <summary>
        /// Bill keys
        /// </summary>
        public class BillKeys
        {
            /// <summary>
            /// Several names in this group appear twice, once bare and once with a _LABEL suffix:
            /// TOTAL and TOTAL_LABEL, DISCOUNT and DISCOUNT_LABEL, BALANCE and BALANCE_LABEL. Each
            /// of these resolves to its own unrelated entry in the resource files.
            /// </summary>
            public const string BILL_TITLE = "Bill.BILL_TITLE";
            public const string UNPAID = "Bill.UNPAID";
            public const string ORDER_NUMBER_MESSAGE = "Bill.ORDER_NUMBER_MESSAGE";
            public const string NO_LABEL = "Bill.NO_LABEL";
            public const string PEOPLE_LABEL = "Bill.PEOPLE_LABEL";
            /// <summary>
            /// Shares its constant name with JobListKeys.TABLE_LABEL and InvoiceKeys.TABLE_LABEL,
            /// but the prefix makes the value different. The nested-class qualification in calling
            /// code, such as BillKeys.TABLE_LABEL, decides which entry is read.
            /// </summary>
            public const string TABLE_LABEL = "Bill.TABLE_LABEL";
            public const string DESCRIPTION_LABEL = "Bill.DESCRIPTION_LABEL";
            public const string AMOUNT_LABEL = "Bill.AMOUNT_LABEL";
            public const string AMOUNT_LINE_LABEL = "Bill.AMOUNT_LINE_LABEL";
            public const string TOTAL = "Bill.TOTAL";
            public const string SUBTOTAL = "Bill.SUBTOTAL";
            public const string TAX = "Bill.TAX";
            public const string DISCOUNT = "Bill.DISCOUNT";
            public const string CHARGE = "Bill.CHARGE";
            public const string PAYMENT = "Bill.PAYMENT";
            public const string BALANCE = "Bill.BALANCE";
            public const string VOID_ITEM = "Bill.VOID_ITEM";
            public const string PRESET_TARE_REMOVED = "Bill.PRESET_TARE_REMOVED";
            public const string ITEM_DISCOUNT_FORMAT = "Bill.ITEM_DISCOUNT_FORMAT";
            public const string DROP_FRACTION_LABEL = "Bill.DROP_FRACTION_LABEL";
            public const string TOTAL_LABEL = "Bill.TOTAL_LABEL";
            public const string CHANGE_LABEL = "Bill.CHANGE_LABEL";
            public const string PAID_AMOUNT_LABEL = "Bill.PAID_AMOUNT_LABEL";
            public const string BALANCE_LABEL = "Bill.BALANCE_LABEL";
            public const string CREDIT_CARD_NOTE = "Bill.CREDIT_CARD_NOTE";
            public const string SURCHARGE_RATE_LABEL = "Bill.SURCHARGE_RATE_LABEL";
            public const string TIPS_SIGN_LINE = "Bill.TIPS_SIGN_LINE";
            public const string TOTAL_SIGN_LINE = "Bill.TOTAL_SIGN_LINE";
            public const string SIGNATURE_LABEL = "Bill.SIGNATURE_LABEL";
            public const string GIFT_CARD_EXPIRE_DATE_LABEL = "Bill.GIFT_CARD_EXPIRE_DATE_LABEL";
            public const string GIFT_CARD_BALANCE_FORMAT = "Bill.GIFT_CARD_BALANCE_FORMAT";
            public const string WECHAT_PAY_ORDER_ID_LABEL = "Bill.WECHAT_PAY_ORDER_ID_LABEL";
            public const string WEIGHT_MANUAL_NOTE = "Bill.WEIGHT_MANUAL_NOTE";
            public const string ONLINE_NO_LABEL = "Bill.ONLINE_NO_LABEL";
            public const string MEMBER_ID_LABEL = "Bill.MEMBER_ID_LABEL";
            public const string POINTS_LABEL = "Bill.POINTS_LABEL";
            public const string REMAINING_POINTS_LABEL = "Bill.REMAINING_POINTS_LABEL";
            public const string TELEPHONE_LABEL = "Bill.TELEPHONE_LABEL";
            public const string CURRENT_DEPOSIT_BALANCE_LABEL = "Bill.CURRENT_DEPOSIT_BALANCE_LABEL";
            public const string ORDER_NUMBER_LABEL = "Bill.ORDER_NUMBER_LABEL";
            public const string OTHER_CHARGES_LABEL = "Bill.OTHER_CHARGES_LABEL";
            public const string REPRINT = "Bill.REPRINT";
            public const string PRINT_LABEL = "Bill.PRINT_LABEL";
            public const string GST_INCLUDED_IN_TOTAL = "Bill.GST_INCLUDED_IN_TOTAL";
            public const string SUB_TOTAL_LABEL = "Bill.SUB_TOTAL_LABEL";
            public const string DISCOUNT_LABEL = "Bill.DISCOUNT_LABEL";
            public const string DISCOUNT_RATE_LABEL = "Bill.DISCOUNT_RATE_LABEL";
            public const string VOUCHER_DISCOUNT_LABEL = "Bill.VOUCHER_DISCOUNT_LABEL";
            public const string REDEEM_POINTS_LABEL = "Bill.REDEEM_POINTS_LABEL";
            public const string PACKAGE_CHARGE_LABEL = "Bill.PACKAGE_CHARGE_LABEL";
            public const string DELIVERY_CHARGE_LABEL = "Bill.DELIVERY_CHARGE_LABEL";
            public const string TIPS_LABEL = "Bill.TIPS_LABEL";
            public const string SURCHARGE_LABEL = "Bill.SURCHARGE_LABEL";
            public const string NET = "Bill.NET";
        }

        /// <summary>
        /// Invoice keys
        /// </summary>
        public class InvoiceKeys
        {
            /// <summary>
            /// Invoice keys often drop the _LABEL suffix that the matching Bill key carries:
            /// Bill.CHANGE_LABEL against Invoice.CHANGE, Bill.SIGNATURE_LABEL against
            /// Invoice.SIGNATURE. An Invoice key therefore cannot be derived from its Bill
            /// counterpart by swapping the prefix.
            /// </summary>
            public const string ORDER_NUMBER_MESSAGE = "Invoice.ORDER_NUMBER_MESSAGE";
            public const string INVOICE_NUMBER = "Invoice.INVOICE_NUMBER";
            public const string DATE = "Invoice.DATE";
            public const string TAX_INVOICE = "Invoice.TAX_INVOICE";
            public const string INVOICE = "Invoice.INVOICE";
            public const string REFUND = "Invoice.REFUND";
            public const string NO_LABEL = "Invoice.NO_LABEL";
            public const string PEOPLE_LABEL = "Invoice.PEOPLE_LABEL";
            public const string TABLE_LABEL = "Invoice.TABLE_LABEL";
            public const string EAT_IN = "Invoice.EAT_IN";
            public const string TAKE_AWAY = "Invoice.TAKE_AWAY";
            public const string QUICK_SALE = "Invoice.QUICK_SALE";
            public const string DELIVERY = "Invoice.DELIVERY";
            /// <summary>
            /// Spelled PICKUP here, while JobListKeys uses PICK_UP. The JSON property names must
            /// follow each constant's value character for character.
            /// </summary>
            public const string PICKUP = "Invoice.PICKUP";
            public const string PAGER_NO = "Invoice.PAGER_NO";
            public const string DUE_TIME = "Invoice.DUE_TIME";
            public const string DELIVERY_TIME = "Invoice.DELIVERY_TIME";
            public const string PICK_UP_TIME = "Invoice.PICK_UP_TIME";
            public const string TAKE_AWAY_TIME = "Invoice.TAKE_AWAY_TIME";
            public const string DINE_IN_TIME = "Invoice.DINE_IN_TIME";
            public const string QUICK_SALE_TIME = "Invoice.QUICK_SALE_TIME";
            public const string DESCRIPTION_LABEL = "Invoice.DESCRIPTION_LABEL";
            public const string AMOUNT_LABEL = "Invoice.AMOUNT_LABEL";
            public const string PRESET_TARE_REMOVED = "Invoice.PRESET_TARE_REMOVED";
            public const string DISCOUNT_FORMAT = "Invoice.DISCOUNT_FORMAT";
            public const string VOUCHER_DISCOUNT = "Invoice.VOUCHER_DISCOUNT";
            public const string REDEEM_POINTS = "Invoice.REDEEM_POINTS";
            public const string PACKAGE_CHARGE = "Invoice.PACKAGE_CHARGE";
            public const string DELIVERY_CHARGE = "Invoice.DELIVERY_CHARGE";
            public const string TIPS = "Invoice.TIPS";
            public const string SURCHARGE = "Invoice.SURCHARGE";
            public const string DROP_FRACTION = "Invoice.DROP_FRACTION";
            public const string TOTAL_LABEL = "Invoice.TOTAL_LABEL";
            public const string CHANGE = "Invoice.CHANGE";
            public const string PAID_AMOUNT = "Invoice.PAID_AMOUNT";
            public const string BALANCE = "Invoice.BALANCE";
            public const string CREDIT_CARD_NOTE = "Invoice.CREDIT_CARD_NOTE";
            /// <summary>
            /// SURCHARGE and SURCHARGE_LABEL both exist in this group as separate keys, each
            /// needing its own entry per language.
            /// </summary>
            public const string SURCHARGE_LABEL = "Invoice.SURCHARGE_LABEL";
            public const string TIPS_SIGN_LINE = "Invoice.TIPS_SIGN_LINE";
            public const string TOTAL_SIGN_LINE = "Invoice.TOTAL_SIGN_LINE";
            public const string SIGNATURE = "Invoice.SIGNATURE";
            public const string WECHAT_PAY_ORDER_ID = "Invoice.WECHAT_PAY_ORDER_ID";
            public const string GIFT_CARD_BALANCE = "Invoice.GIFT_CARD_BALANCE";
            public const string GIFT_CARD_EXPIRE_DATE = "Invoice.GIFT_CARD_EXPIRE_DATE";
            public const string WEIGHT_MANUAL_NOTE = "Invoice.WEIGHT_MANUAL_NOTE";
            public const string ONLINE_NO = "Invoice.ONLINE_NO";
            public const string MEMBER_ID = "Invoice.MEMBER_ID";
            public const string POINTS = "Invoice.POINTS";
            public const string TELEPHONE = "Invoice.TELEPHONE";
            public const string REMAINING_POINTS_LABEL = "Invoice.REMAINING_POINTS_LABEL";
            public const string CURRENT_DEPOSIT_BALANCE_LABEL = "Invoice.CURRENT_DEPOSIT_BALANCE_LABEL";
            public const string INCLUDED_IN_TOTAL = "Invoice.INCLUDED_IN_TOTAL";
            public const string CHECKOUT_TIME = "Invoice.CHECKOUT_TIME";
            public const string CHECKOUT_STAFF = "Invoice.CHECKOUT_STAFF";
            public const string ORDER_NUMBER = "Invoice.ORDER_NUMBER";
            public const string AMOUNT = "Invoice.AMOUNT";
            public const string OTHER_CHARGES = "Invoice.OTHER_CHARGES";
            public const string INDICATES_TAX_FREE = "Invoice.INDICATES_TAX_FREE";
            public const string CUSTOMER_NAME = "Invoice.CUSTOMER_NAME";
            public const string STAFF = "Invoice.STAFF";
        }

        /// <summary>
        /// Daily report keys
        /// </summary>
        public class DailyReportKeys
        {
            /// <summary>
            /// A constant added to any group has no effect until localization.en.json and
            /// localization.ja.json both gain a matching property. Otherwise that key is simply
            /// absent from the dictionary loaded for the language that lacks it.
            /// </summary>
            public const string DAILY_REPORT_TITLE = "DailyReport.DAILY_REPORT_TITLE";
            public const string JOURNAL_REPORT_TITLE = "DailyReport.JOURNAL_REPORT_TITLE";
            public const string CATEGORY = "DailyReport.CATEGORY";
            public const string QTY = "DailyReport.QTY";
            public const string AMOUNT = "DailyReport.AMOUNT";
            public const string ITEM = "DailyReport.ITEM";
            public const string ORDER = "DailyReport.ORDER";
            public const string ORDER_NO_DATE_AMOUNT_HEADER = "DailyReport.ORDER_NO_DATE_AMOUNT_HEADER";
            public const string TOTAL_SALES_LABEL = "DailyReport.TOTAL_SALES_LABEL";
            public const string TOTAL_SALES_PLUS = "DailyReport.TOTAL_SALES_PLUS";
            public const string TOTAL_RECEIVED = "DailyReport.TOTAL_RECEIVED";
            public const string TOTAL_DONT_INCLUDE_GIFTCARD = "DailyReport.TOTAL_DONT_INCLUDE_GIFTCARD";
            public const string TOTAL_DONT_INCLUDE_DEPOSIT = "DailyReport.TOTAL_DONT_INCLUDE_DEPOSIT";
            public const string DISCOUNT_DOLLAR_MINUS = "DailyReport.DISCOUNT_DOLLAR_MINUS";
            public const string DISCOUNT_PERCENT_MINUS = "DailyReport.DISCOUNT_PERCENT_MINUS";
            public const string DISCOUNT_MINUS = "DailyReport.DISCOUNT_MINUS";
            public const string VOUCHER_DISCOUNT_MINUS = "DailyReport.VOUCHER_DISCOUNT_MINUS";
            public const string DROP_FRACTION_MINUS = "DailyReport.DROP_FRACTION_MINUS";
            public const string POINTS_REDEEM_MINUS = "DailyReport.POINTS_REDEEM_MINUS";
            public const string TOTAL_REFUND_MINUS = "DailyReport.TOTAL_REFUND_MINUS";
            public const string NET_SALES_INC_TAX = "DailyReport.NET_SALES_INC_TAX";
            public const string NET_SALES_LABEL = "DailyReport.NET_SALES_LABEL";
            public const string ROUNDING_BENEFIT_PLUS = "DailyReport.ROUNDING_BENEFIT_PLUS";
            public const string TOTAL_TIPS_PLUS = "DailyReport.TOTAL_TIPS_PLUS";
            public const string SURCHARGE_PLUS = "DailyReport.SURCHARGE_PLUS";
            public const string PREVIOUS_ORDER_PAYMENT_PLUS = "DailyReport.PREVIOUS_ORDER_PAYMENT_PLUS";
            public const string PREPAID_ORDER_MINUS = "DailyReport.PREPAID_ORDER_MINUS";
            public const string OUTSTANDING_ACCT_SALES_MINUS = "DailyReport.OUTSTANDING_ACCT_SALES_MINUS";
            public const string DEPOSIT_PLUS = "DailyReport.DEPOSIT_PLUS";
            public const string GIFTCARD_SALES = "DailyReport.GIFTCARD_SALES";
            public const string GIFTCARD_PAYMENT = "DailyReport.GIFTCARD_PAYMENT";
            public const string RECEIVABLE_EQUALS = "DailyReport.RECEIVABLE_EQUALS";
            public const string RECEIVED_MINUS = "DailyReport.RECEIVED_MINUS";
            public const string BALANCE_EQUALS = "DailyReport.BALANCE_EQUALS";
            public const string CASH_PAY_OUT = "DailyReport.CASH_PAY_OUT";
            public const string CASH_FLOAT_IN = "DailyReport.CASH_FLOAT_IN";
            public const string CASH_FLOAT_OUT = "DailyReport.CASH_FLOAT_OUT";
            public const string CASH_IN_DRAWER = "DailyReport.CASH_IN_DRAWER";
            public const string CASH_LESS_TIPS = "DailyReport.CASH_LESS_TIPS";
            public const string TOTAL_EFTPOS_PAYMENT = "DailyReport.TOTAL_EFTPOS_PAYMENT";
            public const string TOTAL_VOUCHER_RECEIVED = "DailyReport.TOTAL_VOUCHER_RECEIVED";
            public const string TOTAL_SALES_EX_TAX = "DailyReport.TOTAL_SALES_EX_TAX";
            /// <summary>
            /// TOTAL_SALES_EX_TAX and TOTAL_SALES_EX_TAX_HK are independent keys; neither value is
            /// built from the other.
            /// </summary>
            public const string TOTAL_SALES_EX_TAX_HK = "DailyReport.TOTAL_SALES_EX_TAX_HK";
            public const string TOTAL_TAX_LABEL = "DailyReport.TOTAL_TAX_LABEL";
            public const string TOTAL_PEOPLE = "DailyReport.TOTAL_PEOPLE";
            public const string PPH = "DailyReport.PPH";
            public const string AVERAGE_SALES = "DailyReport.AVERAGE_SALES";
            public const string TOTAL_TRANSACTIONS = "DailyReport.TOTAL_TRANSACTIONS";
            public const string WASTAGE_AMOUNT = "DailyReport.WASTAGE_AMOUNT";
            public const string VOID_QTY = "DailyReport.VOID_QTY";
            public const string VOID_AMOUNT = "DailyReport.VOID_AMOUNT";
            public const string NO_SALE_DRAWER_OPENS = "DailyReport.NO_SALE_DRAWER_OPENS";
            public const string CASH_ACTIVITY = "DailyReport.CASH_ACTIVITY";
            public const string EXPECTED = "DailyReport.EXPECTED";
            public const string SIGN_OFF_COUNT = "DailyReport.SIGN_OFF_COUNT";
            public const string OVER_SHORT = "DailyReport.OVER_SHORT";
            public const string ON_ACCOUNT_SALES = "DailyReport.ON_ACCOUNT_SALES";
            public const string ON_ACCOUNT_PAID = "DailyReport.ON_ACCOUNT_PAID";
            public const string PRE_ORDERS_RECEIVED = "DailyReport.PRE_ORDERS_RECEIVED";
            public const string NOT_FULFILLED = "DailyReport.NOT_FULFILLED";
            public const string PRE_ORDERS_FULFILLED = "DailyReport.PRE_ORDERS_FULFILLED";
            public const string TODAY = "DailyReport.TODAY";
            public const string REPORT_DATE = "DailyReport.REPORT_DATE";
            public const string ALL_SALES = "DailyReport.ALL_SALES";
            public const string OPERATOR_LABEL = "DailyReport.OPERATOR_LABEL";
            public const string MACHINE_ID_LABEL = "DailyReport.MACHINE_ID_LABEL";
            public const string PRINT_DATE_LABEL = "DailyReport.PRINT_DATE_LABEL";
            public const string TOTAL_SALES_WITH_VALUE = "DailyReport.TOTAL_SALES_WITH_VALUE";
            public const string NOTE_PARTIAL_UNPAID = "DailyReport.NOTE_PARTIAL_UNPAID";
        }

        /// <summary>
        /// Cash float keys
        /// </summary>
        public class CashFloatKeys
        {
            /// <summary>
            /// The CashFloat, PayOut and Deposit groups each define their own OPERATOR_LABEL,
            /// DATE_LABEL and PRINT_LABEL. That gives three separate entries per language rather
            /// than one shared one.
            /// </summary>
            public const string CASH_IN_TITLE = "CashFloat.CASH_IN_TITLE";
            public const string CASH_OUT_TITLE = "CashFloat.CASH_OUT_TITLE";
            public const string TOTAL_LABEL = "CashFloat.TOTAL_LABEL";
            public const string OPERATOR_LABEL = "CashFloat.OPERATOR_LABEL";
            public const string REASON_LABEL = "CashFloat.REASON_LABEL";
            public const string DATE_LABEL = "CashFloat.DATE_LABEL";
            public const string PRINT_LABEL = "CashFloat.PRINT_LABEL";
        }

        /// <summary>
        /// Pay out keys
        /// </summary>
        public class PayOutKeys
        {
            public const string PAID_OUT_TITLE = "PayOut.PAID_OUT_TITLE";
            public const string CASH_LABEL = "PayOut.CASH_LABEL";
            public const string TOTAL_LABEL = "PayOut.TOTAL_LABEL";
            public const string OPERATOR_LABEL = "PayOut.OPERATOR_LABEL";
            public const string DATE_LABEL = "PayOut.DATE_LABEL";
            public const string PRINT_LABEL = "PayOut.PRINT_LABEL";
        }

        /// <summary>
        /// Deposit keys
        /// </summary>
        public class DepositKeys
        {
            public const string DEPOSIT_RECEIPT_TITLE = "Deposit.DEPOSIT_RECEIPT_TITLE";
            public const string CUSTOMER_NAME_LABEL = "Deposit.CUSTOMER_NAME_LABEL";
            public const string DATE_LABEL = "Deposit.DATE_LABEL";
            public const string DEPOSIT_LABEL = "Deposit.DEPOSIT_LABEL";
            public const string MEMBER_ID_LABEL = "Deposit.MEMBER_ID_LABEL";
            public const string OPERATOR_LABEL = "Deposit.OPERATOR_LABEL";
            public const string PRINT_LABEL = "Deposit.PRINT_LABEL";
        }

        /// <summary>
        /// Giftcard payment keys
        /// </summary>
        public class GiftCardPaymentKeys
        {
            /// <summary>
            /// The prefix is written into each value as a literal, here "GiftCardPayment", and is
            /// never derived from the class name at run time. Renaming the class alone changes no
            /// key.
            /// </summary>
            public const string RECEIPT_TITLE = "GiftCardPayment.RECEIPT_TITLE";
            public const string GIFT_CARD_ID_LABEL = "GiftCardPayment.GIFT_CARD_ID_LABEL";
            public const string AVAILABLE_AMOUNT_LABEL = "GiftCardPayment.AVAILABLE_AMOUNT_LABEL";
            public const string PAYMENT_AMOUNT_LABEL = "GiftCardPayment.PAYMENT_AMOUNT_LABEL";
            public const string MACHINE_ID_LABEL = "GiftCardPayment.MACHINE_ID_LABEL";
            public const string ACTIVATION_TIME_LABEL = "GiftCardPayment.ACTIVATION_TIME_LABEL";
            public const string EXPIRATION_TIME_LABEL = "GiftCardPayment.EXPIRATION_TIME_LABEL";
            public const string PRINT_LABEL = "GiftCardPayment.PRINT_LABEL";
        }

        /// <summary>
        /// Go with message keys
        /// </summary>
        public class GoWithMessageKeys
        {
            /// <summary>
            /// A group with a single key still follows the Group.NAME pattern, so the JSON property
            /// must be "GoWithMessage.GO_WITH_TABLE_LABEL".
            /// </summary>
            public const string GO_WITH_TABLE_LABEL = "GoWithMessage.GO_WITH_TABLE_LABEL";
        }

        /// <summary>
        /// Parking voucher keys
        /// </summary>
        public class ParkingVoucherKeys
        {
            public const string PARKING_VOUCHER_TITLE = "ParkingVoucher.PARKING_VOUCHER_TITLE";
        }

        /// <summary>
        /// Pickup keys
        /// </summary>
        public class PickupKeys
        {
            /// <summary>
            /// Pickup.TEL_LABEL and CommonPrinterUtil.TEL are separate keys, so the two may
            /// translate differently.
            /// </summary>
            public const string TEL_LABEL = "Pickup.TEL_LABEL";
        }

        /// <summary>
        /// Check list keys
        /// </summary>
        public class CheckListKeys
        {
            /// <summary>
            /// The time keys in this group (DUE_TIME through QUICK_SALE_TIME) repeat names found in
            /// JobListKeys and InvoiceKeys. Each group still has its own entries because of its
            /// prefix.
            /// </summary>
            public const string CHECK_LIST_TITLE = "CheckList.CHECK_LIST_TITLE";
            public const string STAFF_LABEL = "CheckList.STAFF_LABEL";
            public const string DUE_TIME = "CheckList.DUE_TIME";
            public const string DELIVERY_TIME = "CheckList.DELIVERY_TIME";
            public const string PICK_UP_TIME = "CheckList.PICK_UP_TIME";
            public const string TAKE_AWAY_TIME = "CheckList.TAKE_AWAY_TIME";
            public const string DINE_IN_TIME = "CheckList.DINE_IN_TIME";
            public const string QUICK_SALE_TIME = "CheckList.QUICK_SALE_TIME";
            public const string TOTAL_LABEL = "CheckList.TOTAL_LABEL";
            public const string TELEPHONE_LABEL = "CheckList.TELEPHONE_LABEL";
            public const string NOTE_LABEL = "CheckList.NOTE_LABEL";
            public const string PRINT_LABEL = "CheckList.PRINT_LABEL";
        }

        /// <summary>
        /// Taking detail keys
        /// </summary>
        public class TakingDetailKeys
        {
            public const string TAKING_BY_SITE_TITLE = "TakingDetail.TAKING_BY_SITE_TITLE";
            public const string STAFF_NAME_LABEL = "TakingDetail.STAFF_NAME_LABEL";
            public const string MACHINE_ID_LABEL = "TakingDetail.MACHINE_ID_LABEL";
            public const string SUMMARY_TITLE = "TakingDetail.SUMMARY_TITLE";
            public const string PAYMENT_TYPE_HEADER = "TakingDetail.PAYMENT_TYPE_HEADER";
            public const string COUNTED_HEADER = "TakingDetail.COUNTED_HEADER";
            public const string RECORDED_HEADER = "TakingDetail.RECORDED_HEADER";
            public const string DIFF_HEADER = "TakingDetail.DIFF_HEADER";
            public const string TOTAL_LABEL = "TakingDetail.TOTAL_LABEL";
            public const string BREAKDOWN_BY_PAYMENT_MEANS = "TakingDetail.BREAKDOWN_BY_PAYMENT_MEANS";
            public const string PAYMENTS_LABEL = "TakingDetail.PAYMENTS_LABEL";
            public const string RETURNS_LABEL = "TakingDetail.RETURNS_LABEL";
            public const string SALES_SUMMARY_TITLE = "TakingDetail.SALES_SUMMARY_TITLE";
            public const string NUMBER_OF_SALES_LABEL = "TakingDetail.NUMBER_OF_SALES_LABEL";
            public const string REFUND_NUMBER_LABEL = "TakingDetail.REFUND_NUMBER_LABEL";
            public const string REFUND_AMOUNT_LABEL = "TakingDetail.REFUND_AMOUNT_LABEL";
            public const string DISCOUNT_LABEL = "TakingDetail.DISCOUNT_LABEL";
            public const string SALES_AMOUNT_LABEL = "TakingDetail.SALES_AMOUNT_LABEL";
            public const string SALES_AVERAGE_LABEL = "TakingDetail.SALES_AVERAGE_LABEL";
            public const string TAX_SUMMARY_TITLE = "TakingDetail.TAX_SUMMARY_TITLE";
            public const string GST_LABEL = "TakingDetail.GST_LABEL";
            public const string PRINT_LABEL = "TakingDetail.PRINT_LABEL";
        }
        
        /// <summary>
        /// Declaration keys
        /// </summary>
        public class DeclarationKeys
        {
            /// <summary>
            /// Opening and closing declarations use two separate title keys; the time, staff and
            /// machine labels below belong to this group alone.
            /// </summary>
            public const string CASH_OPENING_DECLARATION = "Declaration.CASH_OPENING_DECLARATION";
            public const string CASH_CLOSING_DECLARATION = "Declaration.CASH_CLOSING_DECLARATION";
            public const string OPEN_TIME_LABEL = "Declaration.OPEN_TIME_LABEL";
            public const string START_TIME_LABEL = "Declaration.START_TIME_LABEL";
            public const string END_TIME_LABEL = "Declaration.END_TIME_LABEL";
            public const string STAFF_NAME_LABEL = "Declaration.STAFF_NAME_LABEL";
            public const string MACHINE_ID_LABEL = "Declaration.MACHINE_ID_LABEL";
        }

        /// <summary>
        /// CommonPrinterUtil keys
        /// </summary>
        public class CommonPrinterUtilKeys
        {
            /// <summary>
            /// These keys carry the CommonPrinterUtil prefix. Like every group here, they map to
            /// entries in the same two JSON files and are simply missing from the loaded dictionary
            /// if the file lacks them.
            /// </summary>
            public const string TAX_NO = "CommonPrinterUtil.TAX_NO";
            public const string ABN = "CommonPrinterUtil.ABN";
            public const string UEN = "CommonPrinterUtil.UEN";
            public const string GST = "CommonPrinterUtil.GST";
            public const string TEL = "CommonPrinterUtil.TEL";
            public const string FAX = "CommonPrinterUtil.FAX";
        }

        #endregion
    }
}
