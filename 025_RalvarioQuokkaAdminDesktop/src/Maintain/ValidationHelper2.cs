/*
 * Reports whether any visible control in a tree fails validation by running its Validating
 * handlers through reflection. hasValidationErrors recurses into child collections and keeps going
 * after a failure, so every visible control's handlers run. IsValid returns false as soon as one
 * handler sets Cancel.
 */
using System;
using System.Windows.Forms;

namespace Ralvario.Quokka.Admin.Desktop.Maintain
{
  public class ValidationHelper2
  {
    public static Boolean hasValidationErrors(Control.ControlCollection controls)
    {
      Boolean IsHaveError = false;

      foreach (Control c in controls)
      {
        // Skipping a hidden control also skips all of its children, because the recursion below is
        // never reached.
        if (!c.Visible)
          continue;
        if (!IsValid(c))
        {
          IsHaveError = true;
        }
        // Children are still checked when the parent itself has already failed.
        if (c.HasChildren && hasValidationErrors(c.Controls))
        {
          IsHaveError = true;
        }
      }
      return IsHaveError;
    }
    /// <summary>
    /// Finds the static key field "EventValidating" (on Mono "ValidatingEvent") on the control's type
    /// or a base type. It then raises that key's handlers from the protected Events list with fresh
    /// CancelEventArgs.
    /// </summary>
    private static Boolean IsValid(Object eventSource)
    {

      var eventName = "EventValidating";

      var type = eventSource.GetType();

      do
      {
        foreach (var fieldInfo in
            type.GetFields(System.Reflection.BindingFlags.NonPublic |
                         System.Reflection.BindingFlags.Instance |
                         System.Reflection.BindingFlags.Static))
        {
          if (fieldInfo.Name == eventName || fieldInfo.Name == "ValidatingEvent")
          {
            var eventHandlerList = eventSource.GetType().GetProperty(
                "Events",
                System.Reflection.BindingFlags.NonPublic |
                System.Reflection.BindingFlags.Instance |
                System.Reflection.BindingFlags.FlattenHierarchy).GetValue(eventSource, null) as System.ComponentModel.EventHandlerList;
            var d = eventHandlerList[fieldInfo.GetValue(eventSource)];

            // With no handler under this key, the search goes on through the remaining fields and
            // base types, so a control with no handlers counts as valid.
            if (d != null)
            {
              var arrayDelegates = d.GetInvocationList();

              foreach (Delegate del in arrayDelegates)
              {
                // Each handler gets fresh args, so one handler's Cancel does not carry into the
                // next, and the first Cancel stops the remaining handlers.
                var args = new System.ComponentModel.CancelEventArgs { };
                del.DynamicInvoke(eventSource, args);

                if (args.Cancel)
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
