/*
 * Manages one session with a tracker device from the VELNONOR library.
 * InstantiateTrackerAndConnect creates the shared static Tracker, connects it and registers
 * listeners through AddListeners. It then makes sure the tracker is initialized with its motors
 * on, and starts background point measurement. After that, readings arrive through library
 * callbacks on the nested listener classes, which reach the shared tracker directly and write what
 * they read to debug output. Because the tracker field is static, every instance and every
 * listener uses the same connection. The connect method must therefore run before the other
 * methods do anything, and RemoveListeners undoes the registration.
 */
using System;
using VELNONOR.DeviceInterface;
using System.Diagnostics;

namespace VelnonorTrackerDLL
{
    public class VelnonorTrackerInteractor
    {
        /// <summary>
        /// Static, so one Tracker is shared by every instance and read directly by the nested
        /// listeners. It is set as soon as the Tracker constructor returns, even if connect fails
        /// right after.
        /// </summary>
        private static Tracker tkr = null;

        /// <summary>
        /// Compared against Status.getCode() in TrackerStatuslistener to pick the motors case and
        /// the busy case.
        /// </summary>
        private const int MotorsOnStatusCode = 6;
        private const int BusyStatusCode = 2;
        /// <summary>
        /// Compared against Change.getCode() in TrackerChangelistener to pick the search case and
        /// the track case.
        /// </summary>
        private const int SearchChangeCode = 1;
        private const int TrackChangeCode = 4;
        /// <summary>
        /// Compared against MeasurePointData.status() when background points are logged. A point
        /// matching either value gets an extra warning line.
        /// </summary>
        private const int DataInaccurateStatus = 1;
        private const int DataErrorStatus = 2;

        /// <summary>
        /// The listener instances are kept in fields so that RemoveListeners can hand the same
        /// objects back to the tracker's remove calls.
        /// </summary>
        private TrackerConnectListener connectListener;
        private TrackerCmdCompleteListener cmdCompleteListener;
        private TrackerChangelistener changelistener;
        private SearchCmdCompleteListener searchCmdCompleteListener;
        private TrackerApplicationListener velnonorApplicationListener;
        private ForegndCmdCompleteListener foregndCmdCompleteListener;
        private TrackerMeasureDataListener measureDataListener;
        private TrackerBkndMeasureDataListener bkndMeasureDataListener;
        private ABusyListener busyListener;

        public enum Measurements
        {
            ForeGnd,
            BackGnd
        }
        /// <summary>
        /// Holds the integer of a Measurements value and starts at ForeGnd, which is 0.
        /// </summary>
        public static int MeasurementType = (int)Measurements.ForeGnd;

        public void ADLLMethod()
        {
            Debug.WriteLine("OK, dll called.");
        }

        public void InstantiateTrackerAndConnect()
        {
            // The install directory is set before the Tracker is constructed. If the JRE folder or
            // jar files are wrong, AddListeners reports a JException with a hint pointing back to
            // them.
            Cfg.setInstallDir("C:\\VelnonorJRE42");
            try
            {
                tkr = new Tracker("TrackerKeystone");
                // Blocking is switched on only for connect and switched off right after. The same
                // bracket of setBlocking(true) and setBlocking(false) surrounds each later group
                // of setup calls in this class.
                tkr.setBlocking(true);
                tkr.connect("203.0.113.100", "user", "");
                tkr.setBlocking(false);
            }
            catch (TrackerException ex)
            {
                // Any TrackerException from construction or connect returns here, before listeners
                // are added, so none of the later setup runs.
                ShowException(ex.getText());
                return;
            }
            // Listeners are registered before the initialization and motor checks, so their
            // callbacks are in place for the commands that follow. The boolean result is not
            // checked here.
            AddListeners();

            /* confirm that tracker is initialized and that motors are on */
            bool flag = tkr.initialized();
            // There are two paths. An uninitialized tracker gets initializeSmart(false), and on
            // success the motors check is skipped. An initialized tracker only has its motors
            // switched on when motorsOn() reports them off.
            if (!flag)
            {
                try
                {
                    tkr.setBlocking(true);
                    tkr.initializeSmart(false);
                    tkr.setBlocking(false);
                }
                catch (TrackerException ex)
                {
                    Debug.WriteLine(ex.Message);
                    // A failed initialization returns here, so background measurement is never
                    // started.
                    return;
                }
            }
            else
            {
                flag = tkr.motorsOn();
                if (!flag)
                {
                    tkr.setBlocking(true);
                    tkr.changeMotorState(true);
                    tkr.setBlocking(false);
                }
            }
            
            // Blocking stays on while the measurement configuration is built and background
            // measurement is started.
            tkr.setBlocking(true);

            AverageFilter fltr = new AverageFilter();
            NullStartTrigger startTrigger = new NullStartTrigger();
            IntervalTrigger intTrigger = new IntervalTrigger(0.1);
            // The MeasureCfg combines 1, the average filter, a null start trigger and an interval
            // trigger built with 0.1.
            MeasureCfg mcfg = new MeasureCfg(1, fltr, startTrigger, intTrigger);

            // Both data listeners later pass this event rate of 1 as the number of points to read,
            // so each callback asks for one point.
            tkr.setMeasureEventRate(1);
            tkr.startBkndMeasurePoint(mcfg);
            tkr.setBlocking(false);
        }

        private void ShowException(string s)
        {
            Debug.WriteLine(s);
        }

        public void GetAvailableApplications()
        {
            // Does nothing until a tracker exists.
            if (tkr == null)
                return;

            JObjectArray applist = null;
            try
            {
                applist = tkr.availableApplications();
                if (applist != null)
                {
                    Debug.WriteLine("Available Apps:");
                    // Each element of the returned array is cast to String and logged. The names
                    // array is filled only for that logging and is not returned.
                    string[] name = new String[applist.numElements];
                    for (int i = 0; i < applist.numElements; i++)
                    {
                        name[i] = (String)applist.getElement(i);
                        Debug.WriteLine(name[i]);
                    }
                }
            }
            catch (TrackerException tE)
            {
                ShowException(tE.getText());
            }
        }

        public void OnRunApplication(string appName)
        {
        }

        /// <summary>
        /// Returns true only when all listeners were created and registered and startAsync ran. Any
        /// exception makes it return false, and the three catch clauses differ only in the text
        /// they log.
        /// </summary>
        public bool AddListeners()
        {
            try
            {
                searchCmdCompleteListener = new SearchCmdCompleteListener(this);
                measureDataListener = new TrackerMeasureDataListener(this);
                bkndMeasureDataListener = new TrackerBkndMeasureDataListener(this);

                cmdCompleteListener = new TrackerCmdCompleteListener(this);
                velnonorApplicationListener = new TrackerApplicationListener(this);
                busyListener = new ABusyListener(this);

                tkr.setBlocking(true);
                tkr.addBusyListener(busyListener);
                tkr.addCommandCompleteListener(cmdCompleteListener);
                tkr.addApplicationListener(velnonorApplicationListener);
                tkr.addBkndMeasureDataListener(bkndMeasureDataListener);
                tkr.addMeasureDataListener(measureDataListener);
                // startAsync is called only after all five registrations have been made.
                tkr.startAsync();
                tkr.setBlocking(false);
            }
            catch (TrackerException ex)
            {
                Debug.WriteLine(ex.getText());
                return false;
            }
            catch (JException jex)
            {
                // Errors from the Java bridge layer get extra text telling the user to check the
                // JRE folder and jar files and to restart.
                string strException = jex.Message + "\nPlease check that the JRE folder and the jar files\nare installed, and restart the application.";
                Debug.WriteLine(strException);
                return false;
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Requires tkr to be set, because it is dereferenced without a check. Every listener that
        /// AddListeners registered is unregistered from the tracker.
        /// </summary>
        public void RemoveListeners()
        {
            tkr.removeConnectListener(connectListener);
            tkr.removeCommandCompleteListener(cmdCompleteListener);
            tkr.removeBkndMeasureDataListener(bkndMeasureDataListener);
            tkr.removeBusyListener(busyListener);
            tkr.removeApplicationListener(velnonorApplicationListener);
            tkr.removeMeasureDataListener(measureDataListener);

            // Clearing the fields drops this object's references to the listeners. The next call
            // to AddListeners creates fresh instances.
            connectListener = null;
            searchCmdCompleteListener = null;
            foregndCmdCompleteListener = null;
            measureDataListener = null;
            bkndMeasureDataListener = null;
            cmdCompleteListener = null;
            busyListener = null;
        }

        /// <summary>
        /// Each nested listener keeps its owning interactor in parent. The tracker itself is
        /// reached through the static tkr field instead.
        /// </summary>
        internal class TrackerConnectListener : ConnectListener
        {
            private VelnonorTrackerInteractor parent = null;

            public TrackerConnectListener(VelnonorTrackerInteractor _parent)
            {
                parent = _parent;
            }

            public override void connectionChanged(ConnectEvent cEvent)
            {
                if (cEvent.isConnected() == true)
                {
                    //do nothing
                }
            }
        }

        internal class TrackerCmdCompleteListener : CommandCompleteListener
        {
            private VelnonorTrackerInteractor parent = null;
            private Boolean showExp = false;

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
                // When a command finishes without a related exception, nothing happens.
                TrackerException cmdException = cmdCompleteEvent.getRelatedException();
                if (cmdException != null)
                {
                    String msg = cmdException.getText();
                    try
                    {
                        // Rethrowing lets the catch clauses sort the exception by type. An
                        // AbortedException is taken by the first clause and any other
                        // TrackerException by the second. Both keep only the text in msg and
                        // return.
                        throw cmdException;
                    }
                    catch (AbortedException axe)
                    {
                        msg = axe.getText();
                        return;
                    }
                    catch (TrackerException tEx)
                    {
                        msg = tEx.getText();
                        return;
                    }
                }//end of cmdException != null
            }//end of comman complete
        }

        internal class TrackerStatuslistener : StatusListener
        {
            private VelnonorTrackerInteractor parent = null;

            public TrackerStatuslistener(VelnonorTrackerInteractor _parent)
            {
                parent = _parent;
            }

            public override void statusChanged(StatusEvent statusEvent)
            {
                Status trackerStatus = statusEvent.getStatus();
                // Only the motors-on and busy codes are handled, each by reading getState(). Any
                // other status code falls through untouched.
                int statuscode = trackerStatus.getCode();
                string[] statusArr = new String[2];
                if (statuscode == MotorsOnStatusCode)
                {
                    bool btemp = trackerStatus.getState();   // Returns true if motors are on
                    if (btemp == true)
                    {
                        //do nothing
                    }
                }
                else if (statuscode == BusyStatusCode)
                {
                    bool btemp = trackerStatus.getState();
                    if (btemp == true)
                    {
                        //do nothing
                    }
                    else
                    {
                        //do nothing
                    }
                }
            }
        }

        internal class TrackerChangelistener : ChangeListener
        {
            private VelnonorTrackerInteractor parent = null;

            public TrackerChangelistener(VelnonorTrackerInteractor _parent)
            {
                parent = _parent;
            }

            public override void changeOccurred(ChangeEvent changeEvent)
            {
                Change change = changeEvent.getChange();
                int changeCode = change.getCode();
                // Only the search and track change codes are examined.
                if (changeCode == SearchChangeCode)
                {
                    bool foundTarget = false;
                    if (foundTarget == true)
                    {
                        //do nothing
                    }
                    else
                    {
                        //do nothing
                    }                    
                }
                else if (changeCode == TrackChangeCode)
                {
                    // For a track change, the related data is cast to TargetType. The is checks
                    // then tell an SMR target, whose diameter is read, from a mirror target.
                    TargetType target = (TargetType)change.getRelatedData();
                    if (target is SMRTargetType)
                    {
                        SMRTargetType smr = (SMRTargetType)target;
                        if (smr != null)
                        {
                            double diameter = smr.getDiameter();
                        }
                    }
                    else if (target is MirrorTargetType)
                    {
                        MirrorTargetType mirror = (MirrorTargetType)target;
                        if (mirror != null)
                        {
                            //do nothing
                        }
                    }
                }
            }//end of changeOccurred method
        }//end of TrackerChaneListener

        internal class SearchCmdCompleteListener : CommandCompleteListener
        {
            private VelnonorTrackerInteractor parent = null;

            public SearchCmdCompleteListener(VelnonorTrackerInteractor _parent)
            {
                parent = _parent;
            }

            public override void commandComplete(CommandCompleteEvent cmdCompleteEvent)
            {
                TrackerException cmdException = cmdCompleteEvent.getRelatedException();

                // Unlike TrackerCmdCompleteListener, this listener calls getText on the related
                // exception before any null check. It expects every event it receives to carry an
                // exception.
                String msg = cmdException.getText();
                try
                {
                    throw cmdException;
                }
                catch (AbortedException axe)
                {
                    msg = axe.getText();
                    return;
                }
                catch (TrackerException tEx)
                {
                    msg = tEx.getText();
                    return;
                }
            }//end of comman complete
        }//end of class SearchCmdCompleteListener

        internal class TrackerApplicationListener : ApplicationListener
        {
            private VelnonorTrackerInteractor parent = null;

            public TrackerApplicationListener(VelnonorTrackerInteractor _parent)
            {
                parent = _parent;
            }

            public override void stateChanged(ApplicationEvent appEvent)
            {
                string strApp = appEvent.getAppName();
                bool isRunning = appEvent.isAppRunning();

                if (isRunning == true)
                {
                    //do nothing
                }
                else
                {
                    //do nothing
                }
            }
        }

        internal class ForegndCmdCompleteListener : CommandCompleteListener
        {
            private VelnonorTrackerInteractor parent = null;
            public ForegndCmdCompleteListener(VelnonorTrackerInteractor _parent)
            {
                parent = _parent;
            }

            public override void commandComplete(CommandCompleteEvent cmdCompleteEvent)
            {
                JObject source = (JObject)cmdCompleteEvent.getSource();
                TrackerException cmdException = cmdCompleteEvent.getRelatedException();
                // After a command completes without an exception, the listener removes itself from
                // the tracker through the parent's field. That makes it a one-shot listener for
                // the first successful completion.
                if (cmdException == null)
                {
                    tkr.removeCommandCompleteListener(parent.foregndCmdCompleteListener);
                }
            }
        }//end of TrackerCommand

        internal class TrackerMeasureDataListener : MeasureDataListener
        {
            private VelnonorTrackerInteractor parent = null;
            public TrackerMeasureDataListener(VelnonorTrackerInteractor _parent)
            {
                parent = _parent;
            }

            public override void dataAvailable(MeasureDataEvent dataEvent)
            {
                JObjectArray dataSet = null;
                MeasurePointData measurePtData = null;

                // A TrackerException raised anywhere in this block is caught and ignored. The
                // callback then ends with no output.
                try
                {
                    // The count requested equals the configured event rate. With the rate of 1 set
                    // in InstantiateTrackerAndConnect, this becomes readMeasurePointData(1), and
                    // the loop logs the time stamp of each non-null point returned.
                    int numEvents = tkr.getMeasureEventRate();
                    dataSet = tkr.readMeasurePointData(numEvents);
                    if (dataSet != null)
                    {
                        int cnt = dataSet.numElements;
                        if (cnt > 0)
                        {
                            for (int i = 0; i < cnt; i++)
                            {
                                measurePtData = (MeasurePointData)dataSet.getElement(i);
                                if (measurePtData != null)
                                {
                                    // Get the time stamp for the measured point
                                    double timestamp = measurePtData.time();
                                    Debug.WriteLine("Meas Time Stamp: {0}sec", timestamp);
                                }
                            }
                        }
                    }
                }
                catch (TrackerException tEx) { }
                return;
            }
        }

        internal class TrackerBkndMeasureDataListener : BkndMeasureDataListener
        {
            private VelnonorTrackerInteractor parent = null;
            
            public TrackerBkndMeasureDataListener(VelnonorTrackerInteractor _parent)
            {
                parent = _parent;
            }

            public override void dataAvailable(BkndMeasureDataEvent dataEvent)
            {
                // Unlike the foreground listener, this one returns early when no tracker exists.
                if (tkr == null)
                    return;

                JObjectArray dataSet = null;
                MeasurePointData measurePtData = null;

                try
                {
                    int numEvents = tkr.getMeasureEventRate();
                    // Background points are read the same way, numEvents at a time. For each
                    // non-null point, the time stamp is logged, followed by distance, azimuth and
                    // zenith.
                    dataSet = tkr.readBkndMeasurePointData(numEvents);
                    if (dataSet != null)
                    {
                        int count = dataSet.numElements;
                        if (count > 0)
                        {
                            for (int i = 0; i < count; i++)
                            {
                                measurePtData = (MeasurePointData)dataSet.getElement(i);
                                if (measurePtData != null)
                                {
                                    Debug.WriteLine("Bkgnd Time Stamp: {0} sec", measurePtData.time());
                                    Debug.WriteLine("Bkgnd Pos: r= {0}, az={1}, zen={2}", measurePtData.distance(), measurePtData.azimuth(), measurePtData.zenith());
                                    // status() is read twice and matched against
                                    // DataInaccurateStatus and DataErrorStatus. A point matching
                                    // either one gets one more debug line.
                                    if (measurePtData.status() == DataInaccurateStatus || measurePtData.status() == DataErrorStatus)
                                    {
                                        Debug.WriteLine("Data Inaccurate or Data Error", measurePtData.time());
                                    }
                                }
                            }
                        }
                    }
                }
                catch (TrackerException tEx)
                {
                    // Read failures here are logged, whereas the foreground listener drops them
                    // silently.
                    Debug.WriteLine(tEx.getText());
                }
            }
        }


        internal class ABusyListener : BusyListener
        {
            private VelnonorTrackerInteractor parent = null;

            public ABusyListener(VelnonorTrackerInteractor _parent)
            {
                parent = _parent;
            }

            public override void stateChanged(BusyEvent evt)
            {
                // Only the measure state of the busy event is read, and neither branch acts on it.
                if (evt.getMeasureState() == true)
                {
                    //do nothing
                }
                else
                {
                    //do nothing
                }
            }
        }
    }
}
