/*
 * Binds the WinForms controls of a form to the properties of an entity of type D, and attaches
 * validation driven by the DataAnnotations attributes on those properties. ControlDataBindings
 * walks a control tree and uses each control's Tag as the property name. It binds the control
 * property that suits the control type and locks the control when the state is BROWSER. For text
 * boxes, rich text boxes and check boxes it also calls AddTextEditValidate, which records the
 * property's validation attributes in a list held by the instance and hooks TextEdit_Validating;
 * that handler reads the list when focus leaves the control. Error text is shown only when an
 * ErrorProvider was passed in.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Ralvario.Infrastructure.Common.Entities;

namespace Ralvario.Infrastructure.Platform.Winform
{
    /// <summary>
    /// One instance holds the validation list for the controls it has bound, so the Validating
    /// handlers it subscribes read only that instance's rules; D supplies the property metadata
    /// read by reflection.
    /// </summary>
    public class ControlBindingHelper<D>
    {
        /// <summary>
        /// When this is null, failed validation still cancels the focus change, but no error text
        /// is displayed because SetError then does nothing.
        /// </summary>
        private ErrorProvider errorProvider1 = null;
        public ControlBindingHelper(ErrorProvider errorProvider = null)
        {
            errorProvider1 = errorProvider;
        }

        /// <summary>
        /// Created lazily on the first call to AddTextEditValidate; it stays null if no text-like
        /// control with a Tag is bound, and TextEdit_Validating checks for that before use.
        /// </summary>
        List<ControlValidationAttr> _controlValidationList;
        public void ControlDataBindings(Control control, D Entity, OpState OpState)
        {
            // Only direct children are visited in this loop; nested controls are reached through
            // the container recursion below.
            foreach (Control ctr in control.Controls)
            {
                // A control is bound only once. If it already has any binding, or its Tag is
                // empty, it is left alone, so calling this method twice over the same form adds no
                // duplicate bindings. Example: a TextBox tagged "Name" binds its Text to
                // Entity.Name.
                if (ctr.DataBindings.Count == 0 && ctr.Tag != null && !string.IsNullOrWhiteSpace(ctr.Tag.ToString()))
                {
                    // Types are compared exactly, so a subclass of TextBox or ComboBox matches
                    // none of these branches and gets no binding.
                    if (ctr.GetType() == typeof(TextBox))
                    {
                        // Validation is attached before the binding is added, so the rule list is
                        // already filled when the control first validates.
                        AddTextEditValidate(ctr, ctr.Tag.ToString());
                        ctr.DataBindings.Add("Text", Entity, ctr.Tag.ToString());
                        if (OpState == OpState.BROWSER)
                        {
                            ((TextBox)ctr).ReadOnly = true;
                        }
                    }

                    else if (ctr.GetType() == typeof(RichTextBox))
                    {
                        AddTextEditValidate(ctr, ctr.Tag.ToString());
                        ctr.DataBindings.Add("Text", Entity, ctr.Tag.ToString());
                        if (OpState == OpState.BROWSER)
                        {
                            ((RichTextBox)ctr).ReadOnly = true;
                        }
                    }
                    else if (ctr.GetType() == typeof(CheckBox))
                    {
                        AddTextEditValidate(ctr, ctr.Tag.ToString());
                        ctr.DataBindings.Add("Checked", Entity, ctr.Tag.ToString());
                        if (OpState == OpState.BROWSER)
                        {
                            ((CheckBox)ctr).Enabled = false;
                        }
                    }
                    else if (ctr.GetType() == typeof(NumericUpDown))
                    {
                        // NumericUpDown binds Value and does not go through AddTextEditValidate,
                        // so no validation entries are recorded for it here.
                        ctr.DataBindings.Add("Value", Entity, ctr.Tag.ToString());
                        if (OpState == OpState.BROWSER)
                        {
                            ((NumericUpDown)ctr).ReadOnly = true;
                        }

                    }
                    else if (ctr.GetType() == typeof(ComboBox))
                    {
                        var cb = ((ComboBox)ctr);
                        // A DropDownList combo can only pick from its items, so its selected value
                        // is bound; an editable combo binds its typed text instead.
                        if (cb.DropDownStyle == ComboBoxStyle.DropDownList)
                        {
                            // No choice is written to a text field as "", as .NET does; Mono
                            // would write DBNull, which a string property refuses.
                            ctr.DataBindings.Add("SelectedValue", Entity, ctr.Tag.ToString()).Parse += (s, e) =>
                            {
                                if ((e.Value == null || e.Value is DBNull) && e.DesiredType == typeof(string)) e.Value = "";
                            };
                        }
                        else
                        {
                            ctr.DataBindings.Add("Text", Entity, ctr.Tag.ToString());
                        }
                        if (OpState == OpState.BROWSER)
                        {
                            cb.Enabled = false;
                        }
                    }

                    // A tagged control that is a container is not bound by the branches above, but
                    // its children are still visited recursively.
                    if (ctr.GetType() == typeof(Panel) || ctr.GetType() == typeof(GroupBox) || ctr.GetType() == typeof(TabControl) || ctr.GetType() == typeof(TabPage))
                        ControlDataBindings(ctr, Entity, OpState);
                }
                else
                {
                    // Untagged or already bound containers are not bound themselves, but their
                    // children still are, so tagged fields inside panels, group boxes and tab
                    // pages are found at any depth.
                    if (ctr.GetType() == typeof(Panel) || ctr.GetType() == typeof(GroupBox) || ctr.GetType() == typeof(TabControl) || ctr.GetType() == typeof(TabPage))
                        ControlDataBindings(ctr, Entity, OpState);
                }
            }
        }
        
        /// <summary>
        /// Looks up the property on D named by the Tag and records one entry for each
        /// ValidationAttribute on it. If the name matches no property, or the property has no such
        /// attributes, no handler is hooked and the control is never validated.
        /// </summary>
        private void AddTextEditValidate(Control textEdit, string fieldName)
        {
            PropertyInfo[] properties = typeof(D).GetProperties();
            bool hasValidator = false;
            if (_controlValidationList == null)
            {
                _controlValidationList = new List<ControlValidationAttr>();
            }
            foreach (PropertyInfo prop in properties)
            {
                if (prop.Name == fieldName)
                {
                    
                    // The false argument means attributes declared on an overridden base property
                    // are not read.
                    foreach (var a in prop.GetCustomAttributes(typeof(ValidationAttribute), false))
                    {
                        hasValidator = true;
                        ControlValidationAttr va = new ControlValidationAttr();
                        va.ControlName = textEdit.Name;
                        va.PropertyName = fieldName;
                        va.ValidationAttribute = a as ValidationAttribute;
                        _controlValidationList.Add(va);
                    }
                }
            }

            if (hasValidator)
            {
                // The handler is hooked once per call, and only when at least one attribute was
                // found.
                textEdit.Validating += new CancelEventHandler(TextEdit_Validating);
            }
        }
        
        /// <summary>
        /// Runs the recorded rules for the control's property in list order and stops at the first
        /// failure. On failure it cancels the focus change and shows the rule's own message, or a
        /// default one.
        /// </summary>
        private void TextEdit_Validating(object sender, CancelEventArgs e)
        {
            Control ctr = sender as Control;
            // The previous error text is cleared first, so a control that now passes shows no
            // stale message.
            e.Cancel = false;
            SetError(ctr, "");
            // The control must have been registered under its Name. The rules are then selected by
            // property name, so they include rules recorded for any other control bound to the
            // same property.
            if (_controlValidationList != null && ctr.Tag != null && _controlValidationList.Any(x => x.ControlName == ctr.Name))
            {
                foreach (ControlValidationAttr cv in _controlValidationList.Where(x => x.PropertyName == ctr.Tag.ToString()))
                {
                    var tb = sender as TextBox;
                    if (tb != null)
                    {
                        if (cv.ValidationAttribute.GetType() == typeof(RequiredAttribute))
                        {
                            // Text is trimmed before checking, so a box holding only spaces counts
                            // as empty.
                            if (tb != null && tb.Text.Trim() == string.Empty)
                            {
                                if (string.IsNullOrEmpty(cv.ValidationAttribute.ErrorMessage))
                                {
                                    SetError(ctr, "Required");
                                }
                                else
                                {
                                    SetError(ctr, cv.ValidationAttribute.ErrorMessage);
                                }
                                e.Cancel = true;
                                return;
                            }
                        }
                        else if (cv.ValidationAttribute.GetType() == typeof(MaxLengthAttribute))
                        {
                            MaxLengthAttribute ma = (MaxLengthAttribute)cv.ValidationAttribute;
                            // Example: with MaxLength(10), the text " abcdefghijk " trims to 11
                            // characters, and 11 > 10, so the message is "Max Length:10" unless
                            // the attribute sets its own.
                            if (tb.Text.Trim().Length > ma.Length)
                            {
                                if (string.IsNullOrEmpty(cv.ValidationAttribute.ErrorMessage))
                                {
                                    SetError(ctr, "Max Length:" + ma.Length.ToString());
                                }
                                else
                                {
                                    SetError(ctr, ma.ErrorMessage);
                                }
                                e.Cancel = true;
                                return;
                            }

                        }
                        else if (cv.ValidationAttribute.GetType() == typeof(MinLengthAttribute))
                        {
                            MinLengthAttribute ma = (MinLengthAttribute)cv.ValidationAttribute;
                            if (tb.Text.Trim().Length < ma.Length)
                            {
                                if (string.IsNullOrEmpty(cv.ValidationAttribute.ErrorMessage))
                                {
                                    SetError(ctr, "Min Length:" + ma.Length.ToString());
                                }
                                else
                                {
                                    SetError(ctr, ma.ErrorMessage);
                                }
                                e.Cancel = true;
                                return;
                            }

                        }
                    }
                    // For a NumericUpDown the length attributes are compared against its numeric
                    // Value; a Required rule is not checked for it.
                    var nup16 = sender as NumericUpDown;
                    if (nup16 != null)
                    {
                       
                        if (cv.ValidationAttribute.GetType() == typeof(MaxLengthAttribute))
                        {
                            MaxLengthAttribute ma = (MaxLengthAttribute)cv.ValidationAttribute;
                            if (nup16.Value > ma.Length)
                            {
                                if (string.IsNullOrEmpty(cv.ValidationAttribute.ErrorMessage))
                                {
                                    SetError(ctr, "Max Value:" + ma.Length.ToString());
                                }
                                else
                                {
                                    SetError(ctr, ma.ErrorMessage);
                                }
                                e.Cancel = true;
                                return;
                            }

                        }
                        else if (cv.ValidationAttribute.GetType() == typeof(MinLengthAttribute))
                        {
                            MinLengthAttribute ma = (MinLengthAttribute)cv.ValidationAttribute;
                            if (nup16.Value < ma.Length)
                            {
                                if (string.IsNullOrEmpty(cv.ValidationAttribute.ErrorMessage))
                                {
                                    SetError(ctr, "Min Value:" + ma.Length.ToString());
                                }
                                else
                                {
                                    SetError(ctr, ma.ErrorMessage);
                                }
                                e.Cancel = true;
                                return;
                            }

                        }  

                    }
                }
            }
        }

        /// <summary>
        /// Every error display passes through here, so a missing ErrorProvider is tolerated.
        /// </summary>
        private void SetError(Control ctr,string msg)
        {
            if(errorProvider1!=null)
            {
                errorProvider1.SetError(ctr, msg);
            }
        }
    }

    /// <summary>
    /// Ties one validation rule to the control it was registered for and the property it guards.
    /// </summary>
    public class ControlValidationAttr
    {
        public string ControlName { get; set; }
        public string PropertyName { get; set; }
        public ValidationAttribute ValidationAttribute { get; set; }
    }
}
