/*
 * Runs a parameterless delegate on the thread that owns a Windows Forms control, with or without a
 * return value. Each Invoke overload checks its arguments, then marshals through Control.Invoke
 * when InvokeRequired is true or calls the delegate directly. Every exception, including the
 * argument checks, is logged instead of rethrown.
 */
using System;
using System.Windows.Forms;
using BBS.TracerX;

namespace Melretro.PointAdmin.Common
{
    public static class CrossThreadOperation
    {
        private static readonly Logger Log = Logger.GetLogger("CrossThreadOperation");

        /// <summary>
        /// These delegates shadow System.Func inside this class, so callers pass methods or lambdas
        /// taking no arguments.
        /// </summary>
        public delegate void Func();

        public delegate TResult Func<TResult>();

        public static void Invoke(Control control, Func del)
        {
            using (Log.InfoCall())
            {
                try
                {
                    if (control == null)
                    {
                        throw new ArgumentNullException("control");
                    }
                    if (del == null)
                    {
                        throw new ArgumentNullException("del");
                    }
                    if (control.InvokeRequired)
                    {
                        control.Invoke(del);
                    }
                    else
                    {
                        del();
                    }
                }
                catch (Exception e)
                {
                    Log.ErrorFormat("Exception occurred: {0}", e);
                }
            }
        }

        public static TResult Invoke<TResult>(Control control, Func<TResult> del)
        {
            using (Log.InfoCall())
            {
                try
                {
                    if (control == null)
                    {
                        throw new ArgumentNullException("control");
                    }
                    if (del == null)
                    {
                        throw new ArgumentNullException("del");
                    }
                    if (control.InvokeRequired)
                    {
                        // Control.Invoke blocks until the delegate finishes on the control's
                        // thread and returns its result as object, hence the cast.
                        return (TResult) control.Invoke(del);
                    }
                    return del();
                }
                catch (Exception e)
                {
                    Log.ErrorFormat("Exception occurred: {0}", e);
                    // A failure yields default(TResult), for example null for a string or 0 for an
                    // int, so callers cannot tell it apart from a real default result.
                    return default(TResult);
                }
            }
        }
    }
}
