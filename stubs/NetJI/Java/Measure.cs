// Stand-in for the tracker SDK's Java side (not served): the smx.tracker exceptions, the measure
// configuration (filter, triggers, samples) and the data a measurement and discovery hand back.
using System;

namespace smx.tracker
{
    public class TrackerException : Exception
    {
        public TrackerException(string text) : base(text) { }
        public string getText() => Message;
    }

    public class AbortedException : TrackerException
    {
        public AbortedException(string text) : base(text) { }
    }

    public abstract class Filter { }

    /// <summary>Averages the samples of each observation.</summary>
    public class AverageFilter : Filter { }

    public abstract class StartTrigger { }

    /// <summary>Starts measuring at once.</summary>
    public class NullStartTrigger : StartTrigger { }

    public abstract class ContinueTrigger { }

    /// <summary>Takes an observation every given number of seconds.</summary>
    public class IntervalTrigger : ContinueTrigger
    {
        private double rate;
        public IntervalTrigger(double rate) { this.rate = rate; }
        public void setObservationRate(double rate) { this.rate = rate; }
        public double getObservationRate() => rate;
    }

    public class MeasureCfg
    {
        internal readonly int samplesPerObservation;
        internal readonly Filter filter;
        internal readonly StartTrigger startTrigger;
        internal readonly ContinueTrigger continueTrigger;

        public MeasureCfg(int samplesPerObservation, Filter filter, StartTrigger startTrigger, ContinueTrigger continueTrigger)
        {
            this.samplesPerObservation = samplesPerObservation;
            this.filter = filter;
            this.startTrigger = startTrigger;
            this.continueTrigger = continueTrigger;
        }
    }

    public class MeasurePointData
    {
        public const int DATA_ACCURATE = 0;
        private readonly int status_;
        private readonly double time_, distance_, azimuth_, zenith_;

        internal MeasurePointData(int status, double time, double distance, double azimuth, double zenith)
        {
            status_ = status;
            time_ = time;
            distance_ = distance;
            azimuth_ = azimuth;
            zenith_ = zenith;
        }

        public int status() => status_;
        public double time() => time_;
        public double distance() => distance_;
        public double azimuth() => azimuth_;
        public double zenith() => zenith_;
    }

    public class AvailableTracker
    {
        private readonly string serialNum, ipAddress;

        internal AvailableTracker(string serialNum, string ipAddress)
        {
            this.serialNum = serialNum;
            this.ipAddress = ipAddress;
        }

        public string getSerialNum() => serialNum;
        public string getIpAddress() => ipAddress;
        public int getModelType() => 0;
        public int getConnectionType() => 0;
    }
}
