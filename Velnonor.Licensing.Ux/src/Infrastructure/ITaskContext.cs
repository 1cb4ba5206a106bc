/*
 * Contract for a background action that reports progress and records whether it succeeded.
 */
using System;
using System.Threading.Tasks;
using Velnonor.Licensing.Core.Infrastructure;

namespace Velnonor.Licensing.Ux.Infrastructure
{
    public interface ITaskContext
    {
        bool Succeeded { get; set; }

        Task<bool> ExecuteAction(IProgress<ProgressState> progress);
    }
}
