/*
 * Attaches data-annotation rules from a model type's properties to WinForms controls and enforces
 * them when a control validates. AddTextEditValidate reads the ValidationAttributes on the named
 * property of D. It records one entry per attribute, keyed by control name and property name, and
 * hooks the control's Validating event. The handler clears the control's error and runs the
 * matching entries. On the first failed rule it shows a message through the optional ErrorProvider
 * and cancels validation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows.Forms;

namespace Ralvario.Infrastructure.Platform.Winform
{
    public class ControlBindingHelper<D>
    {
        /// <summary>
        /// Optional; when null, failed rules still cancel validation but no message is shown.
        /// </summary>
        ErrorProvider errorProvider1;

        public ControlBindingHelper(ErrorProvider errorProvider = null)
        {
            errorProvider1 = errorProvider;
        }

        /// <summary>
        /// Created on first use and shared by every control this helper binds.
        /// </summary>
        List<ControlValidationAttr> _controlValidationList = null;
        public void AddTextEditValidate(Control textEdit, string fieldName)
        {
            // Only public properties are searched, so a rule on a non-public property is never
            // found.
            var properties = typeof(D).GetProperties();
            bool isAddValidate = false;

            if (_controlValidationList == null)
                _controlValidationList = new List<ControlValidationAttr>();

            foreach (var p in properties)
            {
                if (p.Name == fieldName)
                {
                    foreach (var attribute in p.GetCustomAttributes(typeof(ValidationAttribute), false))
                    {
                        isAddValidate = true;

                        var validateAttr = new ControlValidationAttr()
                        {
                            ControlName = textEdit.Name,
                            PropertyName = fieldName,
                            ValidationAttribute = attribute as ValidationAttribute
                        };
                        _controlValidationList.Add(validateAttr);
                    }
                }
            }


            // Hooked only when at least one attribute was found; a further call for the same
            // control adds its entries again and hooks the handler again.
            if (isAddValidate)
                textEdit.Validating += TextEdit_Validating;
        }

        void TextEdit_Validating(object sender, CancelEventArgs e)
        {
            var ctr = sender as Control;

            // Reset first so an error from an earlier attempt disappears once the value is fixed.
            e.Cancel = false;
            SetError(ctr, "");
            // Runs only when the control has a Tag and some entry carries its name; the rules then
            // run are those whose PropertyName equals the Tag's text, so the Tag must hold the
            // property name.
            if (_controlValidationList != null && ctr.Tag != null && _controlValidationList.Any(x => x.ControlName == ctr.Name))
            {
                foreach (var validateItem in _controlValidationList.Where(x => x.PropertyName == ctr.Tag.ToString()))
                {
                    var txtEdit = sender as TextBox;
                    if (txtEdit != null)
                    {
                        // Types match exactly, so subclasses of these attributes and any other
                        // ValidationAttribute are skipped.
                        if (validateItem.ValidationAttribute.GetType() == typeof(RequiredAttribute))
                        {
                            // Whitespace-only text counts as empty; the attribute's own message
                            // wins when set, otherwise "Required" is shown.
                            if (txtEdit.Text.Trim() == String.Empty)
                            {
                                if (String.IsNullOrEmpty(validateItem.ValidationAttribute.ErrorMessage))
                                    SetError(ctr, "Required");
                                else
                                    SetError(ctr, validateItem.ValidationAttribute.ErrorMessage);
                                // Cancelling keeps focus on the control; break stops at the first
                                // failed rule, so only one message shows.
                                e.Cancel = true;
                                break;
                            }
                        }
                        else if (validateItem.ValidationAttribute.GetType() == typeof(MaxLengthAttribute))
                        {
                            MaxLengthAttribute validateTypeObj = (MaxLengthAttribute)(validateItem.ValidationAttribute);
                            // Length is measured after trimming: with MaxLength(10), "  hello
                            // world " trims to 11 characters and fails with "Max Length:10".
                            if (txtEdit.Text.Trim().Length > validateTypeObj.Length)
                            {
                                if (String.IsNullOrEmpty(validateItem.ValidationAttribute.ErrorMessage))
                                    SetError(ctr, "Max Length:" + validateTypeObj.Length);
                                else
                                    SetError(ctr, validateTypeObj.ErrorMessage);
                                e.Cancel = true;
                                break;
                            }
                        }
                        else if (validateItem.ValidationAttribute.GetType() == typeof(MinLengthAttribute))
                        {
                            MinLengthAttribute validateTypeObj = (MinLengthAttribute)(validateItem.ValidationAttribute);
                            if (txtEdit.Text.Trim().Length < validateTypeObj.Length)
                            {
                                if (String.IsNullOrEmpty(validateItem.ValidationAttribute.ErrorMessage))
                                    SetError(ctr, "Min Length:" + validateTypeObj.Length);
                                else
                                    SetError(ctr, validateTypeObj.ErrorMessage);

                                e.Cancel = true;
                                break;
                            }
                        }
                    }

                    // For a NumericUpDown the attribute's Length acts as a value bound:
                    // MinLength(1) rejects a Value of 0 with "Min Value:1"; Required is not
                    // checked here.
                    var nudEdit = sender as NumericUpDown;
                    if (nudEdit != null)
                    {
                        if (validateItem.ValidationAttribute.GetType() == typeof(MaxLengthAttribute))
                        {
                            MaxLengthAttribute validateTypeObj = (MaxLengthAttribute)(validateItem.ValidationAttribute);
                            if (nudEdit.Value > validateTypeObj.Length)
                            {
                                if (String.IsNullOrEmpty(validateItem.ValidationAttribute.ErrorMessage))
                                    SetError(ctr, "Max Value:" + validateTypeObj.Length);
                                else
                                    SetError(ctr, validateTypeObj.ErrorMessage);

                                e.Cancel = true;
                                break;
                            }
                        }
                        else if (validateItem.ValidationAttribute.GetType() == typeof(MinLengthAttribute))
                        {
                            MinLengthAttribute validateTypeObj = (MinLengthAttribute)(validateItem.ValidationAttribute);
                            if (nudEdit.Value < validateTypeObj.Length)
                            {
                                if (String.IsNullOrEmpty(validateItem.ValidationAttribute.ErrorMessage))
                                    SetError(ctr, "Min Value:" + validateTypeObj.Length);
                                else
                                    SetError(ctr, validateTypeObj.ErrorMessage);

                                e.Cancel = true;
                                break;
                            }
                        }
                    }
                }
            }
        }

        void SetError(Control ctr, string msg)
        {
            if (errorProvider1 != null)
                errorProvider1.SetError(ctr, msg);
        }
    }

    /// <summary>
    /// One rule bound to one control: the control's Name, the model property it validates and the
    /// attribute carrying the rule.
    /// </summary>
    public class ControlValidationAttr
    {
        public string ControlName { get; set; }
        public string PropertyName { get; set; }
        public ValidationAttribute ValidationAttribute { get; set; }
    }
}
