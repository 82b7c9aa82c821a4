/*
 * Runs the Validating handlers of every visible control in a tree without moving focus, and
 * reports whether any of them cancelled. hasValidationErrors recurses through the child
 * collections, and IsValid finds each control's handlers by reflection on the control's Events
 * list.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

namespace Ralvario.Infrastructure.Platform.Winform
{
    public class ValidationHelper
    {
        /// <summary>
        /// Does not stop at the first failure, so the handlers of all visible controls run and each
        /// can show its own error. A hidden control and all of its children are skipped.
        /// </summary>
        public static bool hasValidationErrors(Control.ControlCollection controls)
        {
            bool rtn = false;
            foreach (Control cntrl in controls)
            {
                if (cntrl.Visible)
                {
                    if (!IsValid(cntrl))
                    {
                        rtn = true;
                    }
                    if (cntrl.HasChildren)
                    {
                        if (hasValidationErrors(cntrl.Controls))
                        {
                            rtn = true;
                        }
                    }
                }                
            }
            return rtn;
        }
        /// <summary>
        /// Walks up the type hierarchy until it finds the key field, then invokes each Validating
        /// handler with a fresh CancelEventArgs. It returns false at the first cancel, and true
        /// when no key field or no handler exists.
        /// </summary>
        private static bool IsValid(object eventSource)
        {
            // The private key field that Control uses to store Validating handlers in its Events
            // list; Mono names it ValidatingEvent (there a Binding's own handler resets Cancel).
            const string eventName = "EventValidating";
            Type type = eventSource.GetType();
            do
            {
                var ff = type.GetFields(BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic);
                foreach (var field in ff)
                {
                    if (field.Name == eventName || field.Name == "ValidatingEvent")
                    {
                        EventHandlerList handlerList = (EventHandlerList)eventSource.GetType().GetProperty("Events", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy).GetValue(eventSource, null);
                        // The field holds the key object that the event list is indexed by; for a
                        // static field, the instance passed to GetValue is ignored.
                        Delegate eventDel = handlerList[field.GetValue(eventSource)];

                        if (eventDel != null)
                        {
                            Delegate[] calllist = eventDel.GetInvocationList();
                            foreach (Delegate @delegate in calllist)
                            {
                                object parms = eventSource;
                                var cancelEventArgs = new CancelEventArgs { Cancel = false };
                                // Each handler gets its own args with Cancel set to false, so one
                                // handler's result is not seen by the next.
                                @delegate.DynamicInvoke(new object[] { parms, cancelEventArgs });

                                if (cancelEventArgs.Cancel)
                                {
                                    return false;
                                }

                            }
                            return true;
                        }
                    }
                }
                type = type.BaseType;
            } while (type != null);
            return true;
        }
    }
}
