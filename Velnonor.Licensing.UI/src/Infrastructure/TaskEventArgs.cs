/*
 * Carries the Boolean outcome of a finished task to Finished handlers; Success can still be
 * changed after construction.
 */
using System;
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.ExperimentalFeatures;
using Velnonor.Licensing.I18n.Properties;

namespace Velnonor.Licensing.UI.Infrastructure
{
    public class TaskEventArgs : EventArgs
    {
        public bool Success { get; set; }
        public TaskEventArgs(bool success)
        {
            Success = success;
        }
    }
}
