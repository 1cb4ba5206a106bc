/*
 * Runs license container updates one at a time on a single background task that drains a
 * concurrent queue of container ids. Queuing an id raises LicenseQueued and wakes the worker
 * through a manual-reset event. For each id the worker raises LicenseUpdateStart, runs the update,
 * then raises LicenseUpdateEnd with the result. UpdateLicensesAsync queues a batch and waits for
 * those end events. Stop ends the loop and waits for the worker to exit.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Velnonor.Licensing.Core;
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.Logging;
using Velnonor.Licensing.Server.Logic;
using Velnonor.Licensing.Server.Models;

namespace Velnonor.Licensing.Server.Managers;

/// <inheritdoc />
public class LicensingUpdateManager: ILicensingUpdateManager
{
    /// <inheritdoc />
    public event EventHandler<string?> LicenseQueued;

    /// <inheritdoc />
    public event EventHandler<string?> LicenseUpdateStart;

    /// <inheritdoc />
    public event EventHandler<LicenseUpdateResultModel?> LicenseUpdateEnd;

    private readonly ConcurrentQueue<string> _updateQueue;
    /// <summary>
    /// The id being processed by the worker, reset to an empty string between updates, which is why
    /// the checks use IsNullOrWhiteSpace.
    /// </summary>
    private string? _updatingLicenseId;
    private readonly Task _updateLicensesWorker;
    private bool _stopped;
    /// <summary>
    /// Stays set while items may be waiting. Only the worker resets it, and only after a dequeue
    /// finds the queue empty.
    /// </summary>
    private readonly ManualResetEvent _queueHasElements;
    private readonly ILogicLicenseManager _logicLicenseManager;
    private readonly IReadonlyLicenseManager _readonlyLicenseManager;
    
    /// <summary>
    /// Default constructor
    /// </summary>
    public LicensingUpdateManager(ILogicLicenseManager logicLicenseManager, IReadonlyLicenseManager readonlyLicenseManager)
    {
        _updateQueue = new ConcurrentQueue<string>();
        _queueHasElements = new ManualResetEvent(false);
        _stopped = false;
        // The worker starts before the managers below are assigned. It blocks on the event until
        // an id is queued, so it does not touch them earlier.
        _updateLicensesWorker = Task.Run(UpdateLicensesWork);
        _logicLicenseManager = logicLicenseManager;
        _readonlyLicenseManager = readonlyLicenseManager;
    }
    
    /// <inheritdoc />
    public Task<IEnumerable<LicenseUpdateResultModel>> UpdateLicensesAsync(IEnumerable<string> containerIds)
    {
        var results = new List<LicenseUpdateResultModel>();
        // An empty batch returns at once, because no end event would ever come to release the wait
        // below.
        if (!containerIds.Any())
        {
            return Task.FromResult<IEnumerable<LicenseUpdateResultModel>>(results);
        }
        // Duplicates are collapsed into the outstanding set. For example, ids a, b, a wait for two
        // end events: one for a and one for b.
        var idsToUpdate = containerIds.Distinct().ToList();

        var allUpdatesEvent = new ManualResetEvent(false);
        // Runs on the worker thread for every finished update, including ids outside this batch,
        // which it ignores.
        EventHandler<LicenseUpdateResultModel?> onFinishHandler = (_, result) =>
        {
            if (idsToUpdate.Contains(result.Id))
            {
                results.Add(result);
                idsToUpdate.Remove(result.Id);
            }

            if (!idsToUpdate.Any())
            {
                allUpdatesEvent.Set();
            }
        };
        // The handler is subscribed before anything is queued, so an update that finishes quickly
        // still reaches it.
        this.LicenseUpdateEnd += onFinishHandler;

        try
        {
            foreach (var id in containerIds)
            {
                AddLicenseToUpdateQueue(id);
            }

            // Blocks the calling thread until every id has ended. The returned task is already
            // complete.
            allUpdatesEvent.WaitOne();
        }
        finally
        {
            // The handler is removed even if queuing throws, so it does not stay attached to later
            // updates.
            this.LicenseUpdateEnd -= onFinishHandler;
        }

        return Task.FromResult<IEnumerable<LicenseUpdateResultModel>>(results);
    }

    /// <inheritdoc />
    public UpdateManagerLicenseStatus GetLicenseUpdateStatus(string containerId)
    {
        // A license that is being updated reports Updating even if it has been queued again.
        if (!string.IsNullOrWhiteSpace(_updatingLicenseId) && _updatingLicenseId.Equals(containerId))
        {
            return UpdateManagerLicenseStatus.Updating;
        }

        if (_updateQueue.Contains(containerId)) 
        {
            return UpdateManagerLicenseStatus.Queued;
        }

        return UpdateManagerLicenseStatus.None;
    }

    /// <inheritdoc />
    public void Stop()
    {
        // The flag is set first, then the event wakes a waiting worker, then Wait returns once the
        // loop has exited.
        _stopped = true;
        _queueHasElements.Set();
        _updateLicensesWorker.Wait();
    }
    
    private void AddLicenseToUpdateQueue(string? containerId)
    {
        // An id that is already updating or already queued is skipped. Its pending end event still
        // lets a batch waiter complete.
        if (!string.IsNullOrWhiteSpace(_updatingLicenseId) && _updatingLicenseId.Equals(containerId))
        {
            // The license is already being updated
            return;
        }

        if (_updateQueue.Contains(containerId))
        {
            //The license is already in the queue
            return;
        }

        _updateQueue.Enqueue(containerId);
        LicenseQueued?.Invoke(null, containerId);
        // The event is set only after the enqueue, so a woken worker always finds the item.
        _queueHasElements.Set();
    }

    private void UpdateLicensesWork()
    {
        do
        {
            _queueHasElements.WaitOne();
            if (!_updateQueue.TryDequeue(out var containerId))
            {
                // The continue statement jumps to the loop condition. After Stop, an empty queue
                // ends the loop here instead of blocking again.
                _queueHasElements.Reset();
                continue;
            }
            // Start is raised before the id is recorded as updating, and End only after the id is
            // cleared.
            this.LicenseUpdateStart?.Invoke(null, containerId);
            _updatingLicenseId = containerId;
            var result = UpdateLicense(containerId);
            _updatingLicenseId = string.Empty;
            this.LicenseUpdateEnd?.Invoke(null,
                new LicenseUpdateResultModel()
                {
                    Id = containerId, 
                    Status = result
                });

            // UpdateApplied and NoUpdates are logged as information; any other result is logged as a
            // warning.
            if (result == LicenseUpdateResultStatus.UpdateApplied || result == LicenseUpdateResultStatus.NoUpdates)
            {
                Log.For(this).Information($"Updating License: {containerId} - {result}");
            }
            else
            {
                Log.For(this).Warning($"Updating License: {containerId} - {result}");
            }
        } while (!_stopped);
    }

    private LicenseUpdateResultStatus UpdateLicense(string containerId)
    {
        var licenseInfo = _readonlyLicenseManager.GetLicensesInfo(containerId);
        // Missing license info yields Error without calling the logic manager.
        if (licenseInfo is null)
        {
            return LicenseUpdateResultStatus.Error;
        }

        try
        {
            var result = LicenseUpdateResultStatus.Error;
            // The call blocks on Result. An empty result list makes First throw, and the catch
            // below turns that into Error.
            result = _logicLicenseManager.UpdateLicenseContainers(new List<LicenseModel>() {licenseInfo}).Result.First().Status;
            if (result != LicenseUpdateResultStatus.Error)
            {
                Log.For(this).Debug($"[{containerId}] Request completed");
            }
            else
            {
                Log.For(this).Debug($"[{containerId}] Error encountered");
            }

            return result;
        }
        catch (Exception e)
        {
            // Any exception is logged and turned into Error so the worker loop keeps running.
            Log.For(this).Here(e).Error(e, string.Empty);
            return LicenseUpdateResultStatus.Error;
        }
    }
}
