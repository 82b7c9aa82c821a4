/*
 * Holds the data for one job-list item and works out which of its stored texts to print. A
 * description config picks one of four descriptions, using the first when the chosen one is empty,
 * then adds the sub-description and, if asked, puts the condition text in front. The category and
 * course helpers take a first and second config number to choose between main and other text, and
 * return empty for the second line when it is off or matches the first.
 */
using Ralvario.Quokka.Common.Enums;

namespace Ralvario.Quokka.Facade.Print.JobList
{
    public class JobListItemData
    {
        public decimal Qty { get; set;}
        public string Category { get; set;}
        public string Category1 { get; set;}
        public string Description1 { get; set;}
        public string Description2 { get; set;}
        public string Description3 { get; set;}
        public string Description4 { get; set;}
        public string VoidReason { get; set;}
        public bool VoidFlag { get; set;}
        public string SpecialOrder { get; set;}
        public string SeatNumber { get; set;}
        public string Ingredients { get; set;}
        public string ItemGroup { get; set;}
        public int IDNo { get; set;}
        public string ParentSerialNo { get; set;}
        public string SerialNo { get; set;}
        public int JobListColor { get; set;}
        public bool Instruction { get; set;}
        public decimal Price { get; set;}
        public decimal DiscountRate { get; set;}
        public int[] PrinterNumber { get; set; }
        public string SubDescription { get; set;}
        public bool SubDescriptionSwap { get; set;}
        public ItemConditionEnum Condition { get; set;}
        public string ConditionStr { get; set;}
        public string CourseCode { get; set;}
        public string CourseDescription1 { get; set;}
        public string CourseDescription2 { get; set;}
        public int CourseIndex { get; set; }
        public bool Scalable { get; set; }
        public bool ManuallyEnterWeight { get; set; }
        public string Barcode {  get; set; }
        public string ItemCode {  get; set; }
        public decimal Cost {  get; set; }

        /// <summary>
        /// Values 0 to 3 pick Description1 to Description4 and any other value leaves desc empty.
        /// Example: descConfig 2 with Description3 "" and Description1 "Soup" gives "Soup", and
        /// with SubDescription "Large" the result is "Soup/Large".
        /// </summary>
        public string GetPrintDescription(int descConfig, bool? addPrex)
        {
            var desc = "";

            switch (descConfig)
            {
                case 0:
                    desc = Description1;
                    break;
                case 1:
                    if (!string.IsNullOrEmpty(Description2))
                    {
                        desc = Description2;
                    }
                    else
                    {
                        desc = Description1;
                    }
                    break;
                case 2:
                    if (!string.IsNullOrEmpty(Description3))
                    {
                        desc = Description3;
                    }
                    else
                    {
                        desc = Description1;
                    }
                    break;
                case 3:
                    if (!string.IsNullOrEmpty(Description4))
                    {
                        desc = Description4;
                    }
                    else
                    {
                        desc = Description1;
                    }
                    break;
            }

            if (!string.IsNullOrEmpty(SubDescription))
            {
                // This is added after the fallback is chosen, so an empty desc still gives a
                // result such as "/Large".
                desc = desc + "/" + SubDescription;
            }

            if (!string.IsNullOrEmpty(ConditionStr) && addPrex == true)
            {
                // The condition text goes in front with no separator, and a null addPrex counts as
                // false.
                desc = ConditionStr + desc;
            }

            return desc;
        }

        public string GetPrintCategory(int firstDescConfig)
        {
            // Category1 is checked only against "", so a null Category1 with a nonzero config
            // returns null.
            if (firstDescConfig == 0 || Category1 == "")
            {
                return Category;
            }
            else
            {
                return Category1;
            }
        }

        public string GetPrintCategory1(int firstDescConfig, int secondDescConfig)
        {
            // The second category shows only when the second config is positive and differs from
            // the first. For example, first 1 and second 1 give "", so the same text is not
            // printed twice.
            if (secondDescConfig > 0 && firstDescConfig != secondDescConfig)
            {
                return Category1;
            }
            else
            {
                return "";
            }
        }

        public string GetPrintCourse1(int firstDescConfig)
        {
            // This follows the same rule as GetPrintCategory, with CourseDescription2 as the other
            // text, so a null value is returned as it is.
            if (firstDescConfig == 0 || CourseDescription2 == "")
            {
                return CourseDescription1;
            }
            else
            {
                return CourseDescription2;
            }
        }

        public string GetPrintCourse2(int firstDescConfig, int secondDescConfig)
        {
            // This mirrors GetPrintCategory1, so a second config of 0, or one equal to the first,
            // gives an empty course line.
            if (secondDescConfig > 0 && firstDescConfig != secondDescConfig)
            {
                return CourseDescription2;
            }
            else
            {
                return "";
            }
        }
    }
}
