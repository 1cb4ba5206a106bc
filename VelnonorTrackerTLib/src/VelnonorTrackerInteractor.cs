/*
 * Connects to a tracker through the VELNONOR device interface, attaches event listeners, and
 * starts background point measurement, writing results to debug output.
 * InstantiateTrackerAndConnect is the entry point: it sets the install directory, creates and
 * connects the Tracker, calls AddListeners, then initializes the tracker or turns its motors on
 * before starting background measurement. The nested listener classes receive the library's
 * callbacks. Each keeps a reference to its parent, but they reach the Tracker through the static
 * tkr field, so every instance of this class shares one tracker. Blocking mode is switched on
 * around each synchronous call and back off afterwards, and RemoveListeners detaches the listeners
 * again.
 */
using System;
using System.IO;
using System.Windows.Forms;

using VELNONOR.DeviceInterface;

namespace VelnonorTrackerTLib
{


    public class VelnonorTrackerInteractor
    {
        internal class TrackerConnectListener : ConnectListener
        {
            VelnonorTrackerInteractor parent = null;

            public TrackerConnectListener(VelnonorTrackerInteractor _parent)
            {
                parent = _parent;
            }
            public override void connectionChanged(ConnectEvent cEvent)
            {
                if (cEvent.isConnected())
                {
                }
                else
                {
                }
            }
        }

        /// <summary>
        /// Handles completion of every tracker command once AddListeners registers it. It sorts a
        /// failed command's exception into aborted or other by rethrowing it and letting the catch
        /// clauses match its runtime type.
        /// </summary>
        internal class TrackerCmdCompleteListener : CommandCompleteListener
        {
            VelnonorTrackerInteractor parent = null;
            bool showExp = false;

            public TrackerCmdCompleteListener(VelnonorTrackerInteractor _parent)
            {
                parent = _parent;
            }

            public void showCmdCompleteExp(bool flag)
            {
                showExp = flag;
            }

            public override void commandComplete(CommandCompleteEvent cmdCompleteEvent)
            {
                // Get the exception from the event. It will not be null if something went wrong.
                TrackerException relatedExp = cmdCompleteEvent.getRelatedException();
                if (relatedExp != null)
                {
                    String excText = relatedExp.getText();
                    try
                    {
                        // Rethrowing inside this try is how the catch clauses pick the case; the
                        // AbortedException clause must stay above the TrackerException one, or the
                        // more general clause would take aborted commands too.
                        throw relatedExp;
                    }
                    catch (AbortedException)                    // Command was Aborted
                    {
                        excText = relatedExp.getText();
                    }
                    catch (TrackerException)                    // Command threw an exception internally.
                    {
                        excText = relatedExp.getText();
                    }
                }
            }
        }

        /// <summary>
        /// Reacts to tracker status events by switching on the status code. Only motor and
        /// tracking-beam codes are matched; any other code leaves the switch with no action.
        /// </summary>
        internal class TrackerStatuslistener : StatusListener
        {
            VelnonorTrackerInteractor parent = null;

            public TrackerStatuslistener(VelnonorTrackerInteractor _parent)
            {
                parent = _parent;
            }
            public override void statusChanged(StatusEvent statusEvent)
            {
                Status status_flag = statusEvent.getStatus();
                int code = status_flag.getCode();
                switch (code)
                {
                    case Status.STATUS_MOTOR_ON:
                        // For the motor code, getState gives whether the motors are on.
                        bool motorStatus = status_flag.getState();
                        String[] messageMotor = new String[2];
                        if (motorStatus)
                        {
                        }
                        else
                        {
                        }
                        break;

                    case Status.STATUS_TRACK_BEAM_ON:
                        // For the tracking-beam code, a true state is read as the beam being
                        // locked on a target.
                        bool locked = status_flag.getState();
                        if (locked)
                        {
                        }
                        else
                        {
                        }
                        break;

                }
            }
        }

        internal class TrackerChangelistener : ChangeListener
        {
            VelnonorTrackerInteractor parent = null;

            public TrackerChangelistener(VelnonorTrackerInteractor _parent)
            {
                parent = _parent;
            }

            /// <summary>
            /// Looks at change events by code. Battery-level and target-type changes are matched,
            /// and other codes fall through.
            /// </summary>
            public override void changeOccurred(ChangeEvent changeEvent)
            {
                Change change = changeEvent.getChange();
                int code = change.getCode();

                switch (code)
                {
                    case Change.CHANGE_BATTERY_LEVEL:
                        bool lowbatt = false;
                        if (lowbatt)
                        {
                        }
                        else
                        {
                        }
                        break;

                    case Change.CHANGE_TARGET_TYPE:
                        // getRelatedData returns the changed target type as a general object. The
                        // is tests below select the concrete subtype, and a type that is neither
                        // SMR nor mirror does nothing.
                        TargetType targType = (TargetType)change.getRelatedData();
                        if (targType is SMRTargetType)
                        {
                            SMRTargetType smrTarget = (SMRTargetType)targType;
                            if (smrTarget != null)
                            {
                                // Reads the diameter of the SMR target now in use.
                                double diameter = smrTarget.getDiameter();
                            }
                        }
                        else if (targType is MirrorTargetType)
                        {
                            MirrorTargetType mirrorTarget = (MirrorTargetType)targType;
                            if (mirrorTarget != null)
                            {
                            }
                        }
                        break;
                }
            }
        }

        internal class SearchCmdCompleteListener : CommandCompleteListener
        {
            VelnonorTrackerInteractor parent = null;

            public SearchCmdCompleteListener(VelnonorTrackerInteractor _parent)
            {
                parent = _parent;
            }

            /// <summary>
            /// Returns at once when the search command succeeded. Otherwise it classifies the
            /// exception the same way as TrackerCmdCompleteListener, by rethrowing it and catching
            /// by type.
            /// </summary>
            public override void commandComplete(CommandCompleteEvent cmdCompleteEvent)
            {
                // Get the exception from the event. It will not be null if something went wrong.
                TrackerException relatedExp = cmdCompleteEvent.getRelatedException();
                if (relatedExp == null)
                    return;
                String excText = relatedExp.getText();
                try
                {
                    throw relatedExp;
                }
                catch (AbortedException)                    // Command was Aborted
                {
                    excText = relatedExp.getText();
                }
                catch (TrackerException)                    // Command threw an exception internally.
                {
                    excText = relatedExp.getText();
                }
            }
        }

        internal class TrackerApplicationListener : ApplicationListener
        {
            VelnonorTrackerInteractor parent = null;

            public TrackerApplicationListener(VelnonorTrackerInteractor _parent)
            {
                parent = _parent;
            }

            /// <summary>
            /// Each event carries the name of one tracker application and whether it is now
            /// running.
            /// </summary>
            public override void stateChanged(ApplicationEvent appEvent)
            {
                String appName = appEvent.getAppName();
                bool running = appEvent.isAppRunning();
            }
        }

        internal class ForegndCmdCompleteListener : CommandCompleteListener
        {
            VelnonorTrackerInteractor parent = null;

            public ForegndCmdCompleteListener(VelnonorTrackerInteractor _parent)
            {
                parent = _parent;
            }
            /// <summary>
            /// On success this listener removes itself from the tracker, so it handles just one
            /// completed command.
            /// </summary>
            public override void commandComplete(CommandCompleteEvent cmdCompleteEvent)
            {
                JObject job = cmdCompleteEvent.getSource();
                TrackerException relatedExp = cmdCompleteEvent.getRelatedException();
                // A failed command returns here before the removal, so the listener stays
                // registered and also receives the next completion.
                if( relatedExp != null )
                    return;

                // Removal goes through the parent's field, so that field must hold the same
                // instance that was added to the tracker, or nothing is removed.
                tkr.removeCommandCompleteListener(parent.foregndCmdCompleteListener);
            }
        }

        internal class TrackerMeasureDataListener : MeasureDataListener
        {
            VelnonorTrackerInteractor parent = null;

            public TrackerMeasureDataListener(VelnonorTrackerInteractor _parent)
            {
                parent = _parent;
            }

            /// <summary>
            /// Reads the foreground measurement points waiting on the tracker when notified and
            /// logs each point's time stamp. Tracker errors while reading are caught and dropped.
            /// </summary>
            public override void dataAvailable(MeasureDataEvent dataEvent)
            {
                JObjectArray objArr = null;
                MeasurePointData dataPoint = null;

                // Ideally screen drawing should be in a different thread
                // and a request done here.
                try
                {
                    // The measure event rate is passed as the number of points to read per event.
                    // With the rate of 1 set in InstantiateTrackerAndConnect, each call reads one
                    // point.
                    int eventRate = tkr.getMeasureEventRate();
                    // Read all the data from the buffer.
                    objArr = tkr.readMeasurePointData(eventRate);
                    // A null array or zero elements means no points were returned, and the loop is
                    // skipped.
                    if (objArr != null)
                    {
                        int numObj = objArr.numElements;
                        if (numObj > 0)
                        {
                            for (int i = 0; i < numObj; i++)
                            {
                                dataPoint = (MeasurePointData)objArr.getElement(i);
                                if (dataPoint != null)
                                {
                                    double timeValue = dataPoint.time();
                                    // The point's time is logged in seconds, going by the format
                                    // string.
                                    System.Diagnostics.Debug.WriteLine("Meas Time Stamp: {0}sec", timeValue);
                                }
                            }
                        }
                    }
                }
                catch (TrackerException) { }
            }
        }

        internal class TrackerBkndMeasureDataListener : BkndMeasureDataListener
        {
            VelnonorTrackerInteractor parent = null;

            public TrackerBkndMeasureDataListener(VelnonorTrackerInteractor _parent)
            {
                parent = _parent;
            }

            /// <summary>
            /// Handles background measurement events, which InstantiateTrackerAndConnect starts. It
            /// reads the buffered points and logs each one's time and position.
            /// </summary>
            public override void dataAvailable(BkndMeasureDataEvent dataEvent)
            {
                // tkr is static and stays null until InstantiateTrackerAndConnect creates the
                // Tracker, so events arriving before that are ignored.
                if (tkr == null)
                    return;

                JObjectArray objArr = null;
                MeasurePointData dataPoint = null;

                // Ideally screen drawing should be in a different thread and
                // a request done here.
                try
                {
                    int eventRate = tkr.getMeasureEventRate();
                    // Read all the data from the buffer.
                    objArr = tkr.readBkndMeasurePointData(eventRate);
                    if (objArr != null)
                    {
                        int numObj = objArr.numElements;
                        if (numObj > 0)
                        {
                            for (int i = 0; i < numObj; i++)
                            {
                                dataPoint = (MeasurePointData)objArr.getElement(i);
                                if (dataPoint != null)
                                {
                                    System.Diagnostics.Debug.WriteLine("Bkgnd Time Stamp: {0} sec", dataPoint.time());
                                    // Position is logged as distance, azimuth and zenith, the
                                    // tracker's spherical coordinates.
                                    System.Diagnostics.Debug.WriteLine("Bkgnd Pos: r= {0}, az={1}, zen={2}", dataPoint.distance(),
                                                         dataPoint.azimuth(), dataPoint.zenith());
                                }
                                else if (dataPoint != null && ((dataPoint.status() == JObject.NPSTATUS_INACCURATE) ||
                                    (dataPoint.status() == JObject.NPSTATUS_ERROR)))
                                {
                                    System.Diagnostics.Debug.WriteLine("Data Inaccurate or Data Error", dataPoint.time());
                                }
                            }
                        }
                    }
                }
                catch (TrackerException e)
                {
                    // A read failure is logged by its text, and the event is otherwise dropped.
                    System.Diagnostics.Debug.WriteLine(e.getText());
                }
            }
        }

        internal class ABusyListener : BusyListener
        {
            VelnonorTrackerInteractor parent = null;

            public ABusyListener(VelnonorTrackerInteractor _parent)
            {
                parent = _parent;
            }

            /// <summary>
            /// getMeasureState reports whether the tracker has entered or left its measuring busy
            /// state.
            /// </summary>
            public override void stateChanged(BusyEvent evt)
            {
                if (evt.getMeasureState())
                {
                }
                else
                {
                }
            }
        }

        /// <summary>
        /// ForeGnd is 0 and BackGnd takes the next value, 1. The enum mirrors the integer values
        /// used by MeasurementType.
        /// </summary>
        public enum Measurements
        {
            ForeGnd = 0,
            BackGnd
        };

        // This is only a static variable for this simple test sample: do NOT use in production code.
        static private Tracker tkr = null;
        /// <summary>
        /// Public and static, so one value is shared by every instance and by any caller.
        /// </summary>
        public static int MeasurementType = 0;

        /// <summary>
        /// Listener instances are kept in fields so RemoveListeners can pass the same objects back
        /// to the tracker's remove methods.
        /// </summary>
        TrackerConnectListener connectListener = null; // Listener for connection succeed or failed.
        TrackerCmdCompleteListener cmdCompleteListener = null; // Listener for command activated
        TrackerChangelistener changelistener = null; // Listener for changes in status.
        SearchCmdCompleteListener searchCmdCompleteListener = null;
        TrackerApplicationListener velnonorApplicationListener = null; // Listener for application started and stopping.
        ForegndCmdCompleteListener foregndCmdCompleteListener = null;
        TrackerMeasureDataListener measureDataListener = null; // Listener for Measure data event.
        TrackerBkndMeasureDataListener bkndMeasureDataListener = null; // Listener for Measure data event.
        ABusyListener busyListener = null;


        /// <summary>
        /// MessageBox.Show is modal, so the calling thread waits until the user closes the box.
        /// </summary>
        public void ADLLMethod()
        {
            MessageBox.Show("OK, VelnonorTrackerInteractor DLL has been called.");
        }


        /// <summary>
        /// Runs the whole startup sequence. If connecting fails it returns before any listener is
        /// added. If initialization fails it returns with listeners attached but measurement not
        /// started.
        /// </summary>
        public void InstantiateTrackerAndConnect()
        {
            string s = Directory.GetCurrentDirectory();


            // The install directory is set before any Tracker object is constructed.
            Cfg.setInstallDir("C:\\VelnonorJRE42");

            try
            {
                // Instantiate the Tracker object. At this point the trker has *not* been connected to Platform
                // or to a tracker.
                tkr = new Tracker("TrackerKeystone");

                // Create the blocking mode for Tracker commands.
                // All Tracker command' calls will block until the operation is done.
                tkr.setBlocking(true);

                // Blocking mode is on, so this call returns only once the connection attempt has
                // finished or thrown.
                tkr.connect("203.0.113.100", "user", "");

                // Switching back to non-blocking means later calls return at once unless a step
                // sets blocking again.
                tkr.setBlocking(false);
            }
           
            catch (TrackerException exc)
            {
                // The exception text goes to debug output only, and no listeners are added after a
                // failed connection.
                ShowException(exc.getText());

                return;
            }

            // Listeners go in before initialization and measurement, so busy, command-completion
            // and data events from the steps below reach them.
            AddListeners();

            // A tracker that is not initialized gets the smart initialization. One that already is
            // only needs its motors checked.
            if (!tkr.initialized())
            {
                try
                {
                    tkr.setBlocking(true);
                    // Runs with blocking set, so the startup sequence waits for initialization to
                    // finish.
                    tkr.initializeSmart(false);     //TRS will only do as much as necessary
                    tkr.setBlocking(false);
                }
                catch (TrackerException exp)
                {
                    // On failure the method stops here, and background measurement is not started.
                    System.Diagnostics.Debug.WriteLine(exp.Message);
                    return;
                }
            }
            else if (!tkr.motorsOn())            // If tracker already connected, then check for motor status.
            {
                // Turning the motors on also runs in blocking mode, so measurement below starts
                // only after the call returns.
                tkr.setBlocking(true);
                tkr.changeMotorState(true);         
                tkr.setBlocking(false);
            }

            // Start the measure data API
            tkr.setBlocking(true);
            // The filter and the two triggers are combined into one MeasureCfg, and that config is
            // what starts the background measurement.
            AverageFilter flt = new AverageFilter();
            NullStartTrigger nst = new NullStartTrigger();
            IntervalTrigger itr = new IntervalTrigger(0.1);
            MeasureCfg mcfg = new MeasureCfg(1, flt, nst, itr);
            // A rate of 1 makes each data listener read one point per event, because the listeners
            // use this rate as their read count.
            tkr.setMeasureEventRate(1);
            // From here on, points are delivered to bkndMeasureDataListener, which logs them.
            tkr.startBkndMeasurePoint(mcfg);
            tkr.setBlocking(false);
        }

        /// <summary>
        /// Errors are only written to debug output and are never shown to the user.
        /// </summary>
        private void ShowException(String s)
        {
            System.Diagnostics.Debug.WriteLine(s);
        }


        /// <summary>
        /// Logs the names of the applications the tracker reports. It does nothing when no Tracker
        /// has been created.
        /// </summary>
        public void GetAvailableApplications()
        {
            if (tkr == null)
                return;
            JObjectArray objArr = null;
            try
            {
                objArr = tkr.availableApplications();
                if (objArr != null)
                {
                    System.Diagnostics.Debug.WriteLine("Available Apps:");
                    string[] values = new string[objArr.numElements];
                    for (int i = 0; i < objArr.numElements; i++)
                    {
                        // Each element is cast to String. An element of another type would raise
                        // InvalidCastException, which the TrackerException catch does not handle.
                        values[i] = (String)objArr.getElement(i);
                        System.Diagnostics.Debug.WriteLine(values[i]);
                    }
                }
            }
            catch (TrackerException exp)
            {
                ShowException(exp.getText());
            }
        }

        public void OnRunApplication(String appName)
        {
        }

        /// <summary>
        /// Creates the listeners and registers the busy, command-completion, application and both
        /// measure-data listeners with the tracker. It returns true on success and false on any
        /// exception, after logging it.
        /// </summary>
        public bool AddListeners()
        {
            try
            {
                // Create and add the listener for completion of a search command.
                searchCmdCompleteListener = new SearchCmdCompleteListener(this);

                // Create and add the listener for Measure data event.
                measureDataListener = new TrackerMeasureDataListener(this);

                // Create and add the listener for Measure data event.
                bkndMeasureDataListener = new TrackerBkndMeasureDataListener(this);

                // Create and add the listener for commands completed.
                cmdCompleteListener = new TrackerCmdCompleteListener(this);

                // Create and add the listener for application changed.
                velnonorApplicationListener = new TrackerApplicationListener(this);

                // Create and add the listener to check if Busy state changed.
                busyListener = new ABusyListener(this);

                // Registration runs in blocking mode so every add call has finished before
                // startAsync.
                tkr.setBlocking(true);

                tkr.addBusyListener(busyListener);
                tkr.addCommandCompleteListener(cmdCompleteListener);
                tkr.addApplicationListener(velnonorApplicationListener);
                tkr.addBkndMeasureDataListener(bkndMeasureDataListener);
                tkr.addMeasureDataListener(measureDataListener);
                // startAsync is called only after every listener has been added.
                tkr.startAsync();

                // Change the blocking mode for Tracker commands.
                // All Tracker command' calls will *not* block until the operation is done.
                tkr.setBlocking(false);
            }
            catch (TrackerException exp)
            {
                System.Diagnostics.Debug.WriteLine(exp.getText());
                return false;
            }

            catch (JException jexp)
            {
                String errMesg = jexp.Message + "\nPlease check that the JRE folder and the jar files\n" +
                "are installed, and restart the application.";
                System.Diagnostics.Debug.WriteLine(errMesg);
                return false;
            }
            // .NET exception
            catch (Exception exc)
            {
                System.Diagnostics.Debug.WriteLine(exc.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Detaches listeners from the tracker when one exists, then clears the listener fields
        /// whether or not a tracker exists. Listeners need to be recreated by AddListeners before
        /// they can be registered again.
        /// </summary>
        public void RemoveListeners()
        {
            if (tkr != null)
            {
                tkr.removeConnectListener(connectListener);
                tkr.removeCommandCompleteListener(cmdCompleteListener);
                tkr.removeBkndMeasureDataListener(bkndMeasureDataListener);
                tkr.removeBusyListener(busyListener);
                tkr.removeApplicationListener(velnonorApplicationListener);
                tkr.removeMeasureDataListener(measureDataListener);
            }

            // The fields are cleared after the remove calls, since those calls need the same
            // instances that were added.
            connectListener = null;
            searchCmdCompleteListener = null;
            foregndCmdCompleteListener = null;
            measureDataListener = null;
            bkndMeasureDataListener = null;
            cmdCompleteListener = null;
            busyListener = null;
        }
        
        
    }
}
