/*
 * Runs every Validating handler in a control tree on demand and reports whether any handler
 * cancelled. hasValidationErrors walks visible controls recursively and calls IsValid on each.
 * IsValid finds the control's Validating handlers through reflection and invokes them with fresh
 * arguments. Handlers such as ControlBindingHelper's therefore also set their error messages as a
 * side effect.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

namespace Ralvario.Infrastructure.Platform.Winform
{
    public class ValidationHelper
    {
        public static bool hasValidationErrors(Control.ControlCollection controls)
        {
            bool hasErrors = false;

            // No early exit: every visible control is checked so all error indicators refresh; a
            // hidden control and all its children are skipped.
            foreach (Control ctr in controls)
            {
                if (ctr.Visible)
                {
                    //check control
                    if (!IsValid(ctr))
                        hasErrors = true;

                    //check child
                    if (ctr.HasChildren && hasValidationErrors(ctr.Controls))
                        hasErrors = true;
                }
            }
            return hasErrors;
        }

        private static bool IsValid(object eventSource)
        {
            const string handlerName = "EventValidating";

            // Walks from the runtime type up through its base types looking for the
            // EventValidating field, whose value is the key of the Validating handlers in the
            // non-public Events list.
            Type type = eventSource.GetType();
            do
            {
                FieldInfo[] fields = type.GetFields(BindingFlags.NonPublic |
                          BindingFlags.Instance | BindingFlags.Static);

                foreach (FieldInfo field in fields)
                {
                    if (field.Name == handlerName)
                    {
                        EventHandlerList list = (EventHandlerList)
                             eventSource.GetType().GetProperty("Events",
                                  BindingFlags.NonPublic | BindingFlags.Instance |
                                  BindingFlags.FlattenHierarchy).GetValue(eventSource, null);

                        // A null entry means no handler, and the search goes on; a control with no
                        // handlers counts as valid.
                        Delegate eventDelegate = list[field.GetValue(eventSource)];
                        if (eventDelegate != null)
                        {
                            Delegate[] delegates = eventDelegate.GetInvocationList();
                            // Every handler runs; any handler that sets Cancel makes the
                            // control invalid.
                            bool valid = true;
                            foreach (Delegate del in delegates)
                            {
                                //delegates
                                object[] args = new object[] { eventSource, new CancelEventArgs() { Cancel = false } };
                                del.DynamicInvoke(args);

                                if (((CancelEventArgs)args[1]).Cancel)
                                    valid = false;
                            }
                            return valid;
                        }
                    }
                }
                type = type.BaseType;
            } while (type != null);
            return true;
        }
    }
}
