/*
 * Makes the Java class smx/tracker/Tracker callable from C# through the jni bridge. A static
 * constructor resolves the class once and binds each Java constructor and method to a static field
 * by name and JNI descriptor, so later calls reuse these handles and look nothing up again. Each
 * public constructor picks the bound Java constructor whose descriptor matches its C# parameters.
 * Each method passes its arguments as an object array, with this as the receiver, to the call
 * variant that fits the binding's return type: callVoid, callBoolean, callInt, callDouble,
 * callString, callObject or callObjectArray. Only availableTrackers is static and passes no
 * receiver.
 */
using System;
using jni;
#nullable disable

namespace VELNONOR.DeviceInterface
{
  /// <summary>
  /// Derives from JObject and declares no instance fields, so an instance carries only the Java
  /// reference held by the base class; all binding state is static and shared by every Tracker.
  /// </summary>
  public class Tracker : JObject
  {
    /// <summary>
    /// Class handle for smx/tracker/Tracker; it must be assigned before any other field in the
    /// static constructor, since every constructor and method binding is created against it.
    /// </summary>
    private static readonly JClass classRef;
    /// <summary>
    /// Each _Tracker field is bound to one Java constructor and is used by exactly one public C#
    /// constructor; this one takes a single String.
    /// </summary>
    private static readonly JConstructor _Tracker0;
    /// <summary>
    /// Takes a TrackerInterface object instead of a string; Tracker(TrackerInterface) is its only
    /// user.
    /// </summary>
    private static readonly JConstructor _Tracker1;
    /// <summary>
    /// String then int. _Tracker4 and _Tracker5 extend this layout with one and two more ints, so
    /// the number of int arguments in a C# constructor call decides which field is used.
    /// </summary>
    private static readonly JConstructor _Tracker3;
    private static readonly JConstructor _Tracker4;
    private static readonly JConstructor _Tracker5;
    /// <summary>
    /// The field type follows the Java return type: JVoidMethod for void, JBooleanMethod for
    /// boolean, JIntMethod for int, JDoubleMethod for double, JStringMethod for String,
    /// JObjectMethod for other objects and JObjectArrayMethod for arrays; each wrapper must call
    /// the matching call variant.
    /// </summary>
    private static readonly JVoidMethod _removeChangeListener0;
    /// <summary>
    /// readFile, writeFile, modifyApplication, startApplicationFrame and
    /// startApplicationFrameAlwaysOnTop all take two strings and return nothing, so only the Java
    /// name tells their bindings apart.
    /// </summary>
    private static readonly JVoidMethod _readFile1;
    private static readonly JVoidMethod _addChangeListener2;
    private static readonly JVoidMethod _startApplicationFrameAlwaysOnTop3;
    /// <summary>
    /// Boolean query read through callBoolean; runNoUIAACWithCompensationOption, bound in
    /// _runNoUIAACWithCompensationOption316, is the void method with the related name.
    /// </summary>
    private static readonly JBooleanMethod _isNoUIAACWithCompensationOptionSupported4;
    /// <summary>
    /// Returns an object, so the version() wrapper has to cast its callObject result to
    /// VersionInfo.
    /// </summary>
    private static readonly JObjectMethod _version11;
    /// <summary>
    /// _initialize12 and _initialize13 share the Java name initialize; initialize() uses this field
    /// and initialize(bool) uses the next one.
    /// </summary>
    private static readonly JVoidMethod _initialize12;
    private static readonly JVoidMethod _initialize13;
    /// <summary>
    /// Two boolean-returning bindings of initialized: this one takes no arguments, and
    /// _initialized16 takes one boolean.
    /// </summary>
    private static readonly JBooleanMethod _initialized15;
    private static readonly JBooleanMethod _initialized16;
    /// <summary>
    /// _connect17 takes three strings and _connect18 takes none; connect(string, string, string)
    /// and connect() each name their own field.
    /// </summary>
    private static readonly JVoidMethod _connect17;
    private static readonly JVoidMethod _connect18;
    /// <summary>
    /// Read by targetType(); changeTargetType (_changeTargetType154) takes the same object type,
    /// and availableTargetType (_availableTargetType236) returns an array of it.
    /// </summary>
    private static readonly JObjectMethod _targetType19;
    /// <summary>
    /// The four search fields differ only in descriptor, so C# overload resolution on the wrapper's
    /// parameter types alone decides which Java overload runs.
    /// </summary>
    private static readonly JVoidMethod _search21;
    private static readonly JVoidMethod _search22;
    private static readonly JVoidMethod _search23;
    private static readonly JVoidMethod _search24;
    /// <summary>
    /// Object-returning binding for probe(); addProbe, removeProbe, modifyProbe and changeProbe
    /// take the same Probe type as an argument.
    /// </summary>
    private static readonly JObjectMethod _probe25;
    /// <summary>
    /// home binds a void overload here and a boolean overload in _home28, which is why the two
    /// fields have different types.
    /// </summary>
    private static readonly JVoidMethod _home27;
    private static readonly JBooleanMethod _home28;
    /// <summary>
    /// Three doubles and one boolean; _move30 adds a second boolean after them.
    /// </summary>
    private static readonly JVoidMethod _move29;
    private static readonly JVoidMethod _move30;
    /// <summary>
    /// Plain boolean query; busyForCurrentThread (_busyForCurrentThread275) is bound to its own
    /// Java method, separate from this one.
    /// </summary>
    private static readonly JBooleanMethod _busy31;
    private static readonly JVoidMethod _abort33;
    /// <summary>
    /// startAsync and stopAsync (_stopAsync47) are separate void bindings, and asyncStarted
    /// (_asyncStarted187) is the boolean query with the related name.
    /// </summary>
    private static readonly JVoidMethod _startAsync37;
    private static readonly JBooleanMethod _admCapable38;
    /// <summary>
    /// Takes an int and returns an object, which alarmCfg(int) casts to AlarmType.
    /// </summary>
    private static readonly JObjectMethod _alarmCfg39;
    private static readonly JBooleanMethod _wirelessOn40;
    private static readonly JVoidMethod _reboot41;
    private static readonly JVoidMethod _disconnect42;
    private static readonly JBooleanMethod _motorsOn43;
    private static readonly JVoidMethod _addProbe44;
    private static readonly JBooleanMethod _trackingOn45;
    private static readonly JBooleanMethod _connected46;
    private static readonly JVoidMethod _stopAsync47;
    /// <summary>
    /// startSlew with two doubles; _startSlew49 takes three, and stopSlew (_stopSlew50) takes none.
    /// </summary>
    private static readonly JVoidMethod _startSlew48;
    private static readonly JVoidMethod _startSlew49;
    private static readonly JVoidMethod _stopSlew50;
    /// <summary>
    /// Int result read through callInt, which the wrapper returns with no conversion.
    /// </summary>
    private static readonly JIntMethod _sampleRate51;
    private static readonly JVoidMethod _writeFile52;
    private static readonly JVoidMethod _runNoUIAAC56;
    private static readonly JVoidMethod _runNoUIAAC57;
    /// <summary>
    /// readBufferedMaterialTemperature and measureMaterialTemperature
    /// (_measureMaterialTemperature209) both take no arguments and return MaterialTemperatureData.
    /// </summary>
    private static readonly JObjectMethod _readBufferedMaterialTemperature59;
    private static readonly JBooleanMethod _sixDofCapable110;
    private static readonly JBooleanMethod _isAACNoUICapable111;
    private static readonly JVoidMethod _writeFileAbort112;
    /// <summary>
    /// Takes a boolean and returns a boolean, the same shape as _initialized16.
    /// </summary>
    private static readonly JBooleanMethod _readyToInitialize113;
    private static readonly JBooleanMethod _wirelessCapable114;
    private static readonly JVoidMethod _removeProbe115;
    private static readonly JVoidMethod _releaseLock116;
    private static readonly JBooleanMethod _autoCompRequired117;
    private static readonly JVoidMethod _startMeasurePoint118;
    private static readonly JVoidMethod _modifyProbe119;
    private static readonly JVoidMethod _searchUsingCamera120;
    private static readonly JVoidMethod _changeProbe121;
    /// <summary>
    /// String results come through JStringMethod and callString, so getSerialNumber, getIPAddress,
    /// probeAdapter and getTrackerType hand back a C# string with no cast.
    /// </summary>
    private static readonly JStringMethod _getSerialNumber122;
    private static readonly JBooleanMethod _admOnlyCapable123;
    private static readonly JBooleanMethod _targetPresent124;
    private static readonly JBooleanMethod _admScanCapable125;
    private static readonly JVoidMethod _changeGestureState126;
    private static readonly JBooleanMethod _gesturesCapable127;
    private static readonly JBooleanMethod _autoCompCapable128;
    private static readonly JBooleanMethod _isFollowMeOn129;
    /// <summary>
    /// alarmHistory and readBufferedAlarmHistory (_readBufferedAlarmHistory269) have the same
    /// descriptor, an array of Alarm with no arguments, and differ only by Java name.
    /// </summary>
    private static readonly JObjectArrayMethod _alarmHistory130;
    private static readonly JObjectMethod _getWeatherInfo131;
    private static readonly JBooleanMethod _factoryPrivilege132;
    /// <summary>
    /// initializeSmart with a boolean; _initializeSmart134 is the form without arguments.
    /// </summary>
    private static readonly JVoidMethod _initializeSmart133;
    private static readonly JVoidMethod _initializeSmart134;
    private static readonly JVoidMethod _changeMotorState135;
    private static readonly JVoidMethod _stopMeasurePoint136;
    private static readonly JVoidMethod _modifyApplication137;
    /// <summary>
    /// Takes an int and returns an object that the wrapper casts to ExtTempType;
    /// numExternalTempSensors (_numExternalTempSensors212) is a separate int query.
    /// </summary>
    private static readonly JObjectMethod _externalTempType138;
    private static readonly JVoidMethod _readFileAbort139;
    private static readonly JStringMethod _getIPAddress140;
    private static readonly JObjectMethod _checkADMAgainstIFM141;
    private static readonly JBooleanMethod _videoCapable142;
    private static readonly JObjectMethod _applicationResults143;
    private static readonly JVoidMethod _resetCameras144;
    /// <summary>
    /// Takes an int and returns an int, like batteryChargeRemaining (_batteryChargeRemaining219).
    /// </summary>
    private static readonly JIntMethod _batteryState145;
    private static readonly JBooleanMethod _adminPrivilege146;
    private static readonly JBooleanMethod _isFollowMeCapable147;
    private static readonly JObjectArrayMethod _availableProbes148;
    private static readonly JStringMethod _probeAdapter149;
    private static readonly JBooleanMethod _sixDofEnabled150;
    /// <summary>
    /// statusHistory and readBufferedStatusHistory (_readBufferedStatusHistory286) share the
    /// descriptor ()[Lsmx/tracker/Status;.
    /// </summary>
    private static readonly JObjectArrayMethod _statusHistory151;
    private static readonly JBooleanMethod _powerButtonState152;
    private static readonly JIntMethod _probeBatteryState153;
    private static readonly JVoidMethod _changeTargetType154;
    private static readonly JIntMethod _runAutomatedComp155;
    private static readonly JBooleanMethod _homeRequired156;
    /// <summary>
    /// measureLevel and readBufferedLevel (_readBufferedLevel188) both take nothing and return
    /// LevelData.
    /// </summary>
    private static readonly JObjectMethod _measureLevel157;
    private static readonly JBooleanMethod _sixProbe2Capable158;
    private static readonly JBooleanMethod _levelCapable159;
    /// <summary>
    /// diagnosticHistory and readBufferedDiagnosticHistory (_readBufferedDiagnosticHistory315)
    /// share the descriptor ()[Lsmx/tracker/Diagnostic;.
    /// </summary>
    private static readonly JObjectArrayMethod _diagnosticHistory160;
    private static readonly JVoidMethod _changeAlarmCfg161;
    private static readonly JBooleanMethod _standardPrivilege162;
    /// <summary>
    /// One field per comboSearch overload; the C# wrappers take six, zero, four and three
    /// parameters, so each call maps to exactly one field.
    /// </summary>
    private static readonly JVoidMethod _comboSearch163;
    private static readonly JVoidMethod _comboSearch164;
    private static readonly JVoidMethod _comboSearch165;
    private static readonly JVoidMethod _comboSearch166;
    private static readonly JIntMethod _connectionType167;
    private static readonly JObjectArrayMethod _probeCompHistory168;
    private static readonly JIntMethod _probeModelType169;
    private static readonly JBooleanMethod _measureInProgress170;
    /// <summary>
    /// setBlocking takes a boolean; getBlocking (_getBlocking177) is the ()Z binding with the
    /// related name, and setBkndMeasureBlocking and getBkndMeasureBlocking form the same kind of
    /// pair.
    /// </summary>
    private static readonly JVoidMethod _setBlocking171;
    /// <summary>
    /// Listener bindings come in add and remove pairs over the same listener type, here
    /// addConnectListener and removeConnectListener (_removeConnectListener263).
    /// </summary>
    private static readonly JVoidMethod _addConnectListener175;
    private static readonly JVoidMethod _removeBusyListener176;
    private static readonly JBooleanMethod _getBlocking177;
    private static readonly JVoidMethod _addAlarmListener178;
    private static readonly JVoidMethod _addBusyListener183;
    /// <summary>
    /// exclusiveAccessSet, setExclusiveAccess, clearExclusiveAccess and
    /// exclusiveAccessForCurrentThread are four separate bindings, and no wrapper calls more than
    /// one of them.
    /// </summary>
    private static readonly JBooleanMethod _exclusiveAccessSet186;
    private static readonly JBooleanMethod _asyncStarted187;
    private static readonly JObjectMethod _readBufferedLevel188;
    private static readonly JVoidMethod _addStatusListener189;
    private static readonly JVoidMethod _setExclusiveAccess190;
    private static readonly JStringMethod _getTrackerType192;
    private static readonly JBooleanMethod _abortNoUIAAC193;
    /// <summary>
    /// Field behind the static availableTrackers() wrapper; no instance wrapper uses it.
    /// </summary>
    private static readonly JObjectArrayMethod _availableTrackers195;
    private static readonly JVoidMethod _toggleSightOrientation196;
    /// <summary>
    /// The no-argument form returns one MeasurePointData and the int form an array, so the two
    /// fields use JObjectMethod and JObjectArrayMethod.
    /// </summary>
    private static readonly JObjectMethod _readBkndMeasurePointData197;
    private static readonly JObjectArrayMethod _readBkndMeasurePointData198;
    private static readonly JBooleanMethod _targetLocationValid199;
    private static readonly JBooleanMethod _interferometerCapable200;
    private static readonly JVoidMethod _changeDistanceMeasureMode201;
    private static readonly JBooleanMethod _backsightOrientation202;
    private static readonly JObjectMethod _readMeasurePointData203;
    private static readonly JObjectArrayMethod _readMeasurePointData204;
    /// <summary>
    /// changeTrackingState takes a boolean; trackingOn (_trackingOn45) is a separate boolean query.
    /// </summary>
    private static readonly JVoidMethod _changeTrackingState205;
    private static readonly JVoidMethod _startBkndMeasurePoint206;
    private static readonly JVoidMethod _stopBkndMeasurePoint207;
    /// <summary>
    /// Returns a DistanceMode object; changeDistanceMeasureMode (_changeDistanceMeasureMode201)
    /// takes the same type.
    /// </summary>
    private static readonly JObjectMethod _distanceMeasureMode208;
    private static readonly JObjectMethod _measureMaterialTemperature209;
    /// <summary>
    /// availableApplications and startedApplications both return arrays of java/lang/String, which
    /// the wrappers still hand back as JObjectArray.
    /// </summary>
    private static readonly JObjectArrayMethod _availableApplications210;
    private static readonly JObjectArrayMethod _startedApplications211;
    private static readonly JIntMethod _numExternalTempSensors212;
    private static readonly JVoidMethod _changeExternalTempType213;
    private static readonly JBooleanMethod _externalTempTypeChangeable214;
    private static readonly JBooleanMethod _isResultReportingCapable215;
    private static readonly JBooleanMethod _probeCompHistoryCapable216;
    private static readonly JBooleanMethod _isAdaptiveFilterCapable217;
    private static readonly JObjectMethod _checkAngularAccuracyError218;
    private static readonly JIntMethod _batteryChargeRemaining219;
    private static readonly JVoidMethod _changeFollowMeState220;
    private static readonly JBooleanMethod _probeAdapterConnected221;
    /// <summary>
    /// Double result read through callDouble; changeFollowMeSearchRadius
    /// (_changeFollowMeSearchRadius234) takes one double.
    /// </summary>
    private static readonly JDoubleMethod _getFollowMeSearchRadius222;
    private static readonly JIntMethod _applicationExitCode223;
    /// <summary>
    /// changeHumidityToManual takes a double and changeHumidityToHardware
    /// (_changeHumidityToHardware226) takes none; the air pressure and air temperature bindings
    /// have the same ToManual and ToHardware split.
    /// </summary>
    private static readonly JVoidMethod _changeHumidityToManual224;
    private static readonly JBooleanMethod _trackerBatteryEventCapable225;
    private static readonly JVoidMethod _changeHumidityToHardware226;
    private static readonly JVoidMethod _changeWirelessState227;
    private static readonly JBooleanMethod _isCatEyeTargetCapable228;
    private static readonly JBooleanMethod _autoReconnectCapable229;
    private static readonly JBooleanMethod _gestureRecognitionOn230;
    private static readonly JVoidMethod _changePowerButtonState231;
    private static readonly JIntMethod _smartWarmupWaitState232;
    private static readonly JVoidMethod _changeAirPressureToManual233;
    private static readonly JVoidMethod _changeFollowMeSearchRadius234;
    private static readonly JVoidMethod _changeSixDofEnableState235;
    private static readonly JObjectArrayMethod _availableTargetType236;
    /// <summary>
    /// Takes an int and returns a double; readBufferedExternalTempSensor
    /// (_readBufferedExternalTempSensor317) returns a double with no argument.
    /// </summary>
    private static readonly JDoubleMethod _measureExternalTempSensor237;
    private static readonly JVoidMethod _addDiagnosticListener240;
    /// <summary>
    /// availableMeasurements and availableBkndMeasurements (_availableBkndMeasurements285) are both
    /// int queries without arguments.
    /// </summary>
    private static readonly JIntMethod _availableMeasurements241;
    private static readonly JVoidMethod _removeAlarmListener243;
    private static readonly JVoidMethod _startApplicationFrame244;
    private static readonly JVoidMethod _addProbeButtonListener246;
    private static readonly JVoidMethod _addApplicationListener248;
    private static readonly JVoidMethod _removeApplicationListener249;
    private static readonly JVoidMethod _clearExclusiveAccess250;
    private static readonly JVoidMethod _removeProbeButtonListener251;
    private static readonly JBooleanMethod _bkndMeasureInProgress254;
    private static readonly JVoidMethod _removeMeasureDataListener258;
    private static readonly JVoidMethod _addBkndMeasureDataListener259;
    private static readonly JVoidMethod _addCommandCompleteListener262;
    private static readonly JVoidMethod _removeConnectListener263;
    private static readonly JVoidMethod _removeDiagnosticListener264;
    private static readonly JVoidMethod _removeStatusListener265;
    private static readonly JVoidMethod _addMeasureDataListener266;
    private static readonly JVoidMethod _setBkndMeasureBlocking268;
    private static readonly JObjectArrayMethod _readBufferedAlarmHistory269;
    private static readonly JVoidMethod _removeAvailableListener270;
    private static readonly JBooleanMethod _getBkndMeasureBlocking271;
    private static readonly JIntMethod _getMeasureEventRate272;
    /// <summary>
    /// setBkndMeasureEventRate and setMeasureEventRate (_setMeasureEventRate278) take one int;
    /// getBkndMeasureEventRate and getMeasureEventRate return one.
    /// </summary>
    private static readonly JVoidMethod _setBkndMeasureEventRate273;
    private static readonly JBooleanMethod _busyForCurrentThread275;
    private static readonly JVoidMethod _addAvailableListener276;
    private static readonly JBooleanMethod _abortNoUISelfCompensation277;
    private static readonly JVoidMethod _setMeasureEventRate278;
    private static readonly JVoidMethod _runNoUIQuickCompensation279;
    /// <summary>
    /// runNoUISelfCompensation and runNoUIQuickCompensation return nothing, while the bindings
    /// named abortNoUISelfCompensation and abortNoUIQuickCompensation return a boolean.
    /// </summary>
    private static readonly JVoidMethod _runNoUISelfCompensation280;
    private static readonly JIntMethod _readBufferedAutoCompResult283;
    private static readonly JBooleanMethod _abortNoUIQuickCompensation284;
    private static readonly JIntMethod _availableBkndMeasurements285;
    private static readonly JObjectArrayMethod _readBufferedStatusHistory286;
    /// <summary>
    /// stopApplicationFrame with and without a trailing boolean; each is used by the C# overload
    /// with the matching parameter count.
    /// </summary>
    private static readonly JVoidMethod _stopApplicationFrame287;
    private static readonly JVoidMethod _stopApplicationFrame288;
    private static readonly JIntMethod _getBkndMeasureEventRate290;
    private static readonly JBooleanMethod _didAACPassSinceInitialization291;
    private static readonly JIntMethod _probeBatteryChargeRemaining292;
    private static readonly JVoidMethod _changeAirTemperatureToManual293;
    private static readonly JBooleanMethod _isSelfCompensationNoUICapable294;
    private static readonly JVoidMethod _removeCompFromProbeCompHistory295;
    private static readonly JBooleanMethod _is_7_8_WindowedSMRTargetCapable296;
    private static readonly JBooleanMethod _wirelessStateChangeSupported297;
    private static readonly JVoidMethod _useCompFromProbeCompHistory298;
    private static readonly JVoidMethod _changeAirPressureToHardware299;
    private static readonly JBooleanMethod _isQuickCompensationNoUICapable300;
    private static readonly JVoidMethod _changeAirTemperatureToHardware301;
    private static readonly JBooleanMethod _is_1_5_WindowedSMRTargetCapable302;
    private static readonly JBooleanMethod _probeBatteryStateChangeEventSupported303;
    /// <summary>
    /// Double getter; _setDelayFromPassiveToActiveFollowMe305 is the (D)V binding with the related
    /// name.
    /// </summary>
    private static readonly JDoubleMethod _getDelayFromPassiveToActiveFollowMe304;
    private static readonly JVoidMethod _setDelayFromPassiveToActiveFollowMe305;
    private static readonly JVoidMethod _removeCommandCompleteListener306;
    private static readonly JVoidMethod _removeBkndMeasureDataListener307;
    private static readonly JBooleanMethod _exclusiveAccessForCurrentThread310;
    private static readonly JObjectArrayMethod _readBufferedDiagnosticHistory315;
    private static readonly JVoidMethod _runNoUIAACWithCompensationOption316;
    private static readonly JDoubleMethod _readBufferedExternalTempSensor317;

    /// <summary>
    /// The fields are static readonly, so this constructor is the only place they can be assigned.
    /// JClass.forName runs here and needs a running Java VM, which Cfg.setInstallDir starts through
    /// JNI.createJavaVM, so that call has to come before anything touches Tracker.
    /// </summary>
    static Tracker()
    {
      // Every binding below is resolved once, in this static constructor, before any Tracker
      // member is used. If any of these statements throws, the runtime reports a
      // TypeInitializationException on first use of Tracker, and the type stays unusable for the
      // rest of the application domain.
      Tracker.classRef = JClass.forName("smx/tracker/Tracker");
      // Constructor descriptors list only parameter types and always end in V. The public
      // constructors further down pass their arguments in exactly this order. Adding or reordering
      // a parameter here without changing the matching constructor sends the Java side the wrong
      // arguments.
      Tracker._Tracker0 = new JConstructor(Tracker.classRef, "(Ljava/lang/String;)V");
      // L starts an object type and the semicolon ends it, so Lsmx/tracker/TrackerInterface; is
      // one object parameter.
      Tracker._Tracker1 = new JConstructor(Tracker.classRef, "(Lsmx/tracker/TrackerInterface;)V");
      Tracker._Tracker3 = new JConstructor(Tracker.classRef, "(Ljava/lang/String;I)V");
      // A String and two ints, used by Tracker(string, int, int).
      Tracker._Tracker4 = new JConstructor(Tracker.classRef, "(Ljava/lang/String;II)V");
      // A String and three ints, used by the four-argument C# constructor.
      Tracker._Tracker5 = new JConstructor(Tracker.classRef, "(Ljava/lang/String;III)V");
      // Each method binding pairs a Java method name with its JNI descriptor. Java overloads such
      // as initialize, search, home, move, comboSearch and stopApplicationFrame share a name, so
      // the descriptor alone picks the overload. The final false marks an instance method.
      Tracker._removeChangeListener0 = new JVoidMethod(Tracker.classRef, "removeChangeListener", "(Lsmx/tracker/event/ChangeListener;)V", false);
      // Both parameters are strings, so a call with swapped arguments still fits the descriptor;
      // only readFile(string, string) keeps their order.
      Tracker._readFile1 = new JVoidMethod(Tracker.classRef, "readFile", "(Ljava/lang/String;Ljava/lang/String;)V", false);
      // Same ChangeListener parameter as _removeChangeListener0; only the Java name differs.
      Tracker._addChangeListener2 = new JVoidMethod(Tracker.classRef, "addChangeListener", "(Lsmx/tracker/event/ChangeListener;)V", false);
      // Another (String, String)V binding, kept apart from startApplicationFrame
      // (_startApplicationFrame244) only by its Java name.
      Tracker._startApplicationFrameAlwaysOnTop3 = new JVoidMethod(Tracker.classRef, "startApplicationFrameAlwaysOnTop", "(Ljava/lang/String;Ljava/lang/String;)V", false);
      // ()Z means no arguments and a boolean result, hence JBooleanMethod.
      Tracker._isNoUIAACWithCompensationOptionSupported4 = new JBooleanMethod(Tracker.classRef, "isNoUIAACWithCompensationOptionSupported", "()Z", false);
      // The type after the closing parenthesis, VersionInfo, is the type the version() wrapper
      // casts to.
      Tracker._version11 = new JObjectMethod(Tracker.classRef, "version", "()Lsmx/tracker/VersionInfo;", false);
      // initialize() and initialize(Z) are two Java overloads, held in separate fields. Keep each
      // field paired with the wrapper whose arity matches its descriptor.
      Tracker._initialize12 = new JVoidMethod(Tracker.classRef, "initialize", "()V", false);
      Tracker._initialize13 = new JVoidMethod(Tracker.classRef, "initialize", "(Z)V", false);
      // The ()Z form of initialized, used by initialized() without arguments.
      Tracker._initialized15 = new JBooleanMethod(Tracker.classRef, "initialized", "()Z", false);
      // Same name as the binding above, but this descriptor takes a boolean and returns a boolean.
      Tracker._initialized16 = new JBooleanMethod(Tracker.classRef, "initialized", "(Z)Z", false);
      // Three String parameters; connect(string, string, string) boxes them in declaration order.
      Tracker._connect17 = new JVoidMethod(Tracker.classRef, "connect", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", false);
      // Argument-free connect, used by connect().
      Tracker._connect18 = new JVoidMethod(Tracker.classRef, "connect", "()V", false);
      // Returns a smx/tracker/TargetType object.
      Tracker._targetType19 = new JObjectMethod(Tracker.classRef, "targetType", "()Lsmx/tracker/TargetType;", false);
      // Four search overloads, told apart only by their descriptors: (DD), (D), (DI) and (DDI).
      // The C# wrappers mirror these with double and int parameters. A caller passing an int
      // literal where a double is expected still reaches the double overload, because the C#
      // parameter type fixes the boxed value's type.
      Tracker._search21 = new JVoidMethod(Tracker.classRef, "search", "(DD)V", false);
      // (D)V is a single double, used by search(double).
      Tracker._search22 = new JVoidMethod(Tracker.classRef, "search", "(D)V", false);
      // A double then an int. search(2.5, 10) reaches this binding through the (double, int)
      // wrapper, while search(2.5, 10.0) reaches _search21.
      Tracker._search23 = new JVoidMethod(Tracker.classRef, "search", "(DI)V", false);
      // Two doubles and an int, for search(double, double, int).
      Tracker._search24 = new JVoidMethod(Tracker.classRef, "search", "(DDI)V", false);
      // Returns a smx/tracker/Probe object, which probe() casts.
      Tracker._probe25 = new JObjectMethod(Tracker.classRef, "probe", "()Lsmx/tracker/Probe;", false);
      // home(Z) returns nothing, while home(ZZ) returns a boolean. The wrappers use a void call
      // and a boolean call to match.
      Tracker._home27 = new JVoidMethod(Tracker.classRef, "home", "(Z)V", false);
      // (ZZ)Z takes two booleans and returns one, so the wrapper reads it through callBoolean.
      Tracker._home28 = new JBooleanMethod(Tracker.classRef, "home", "(ZZ)Z", false);
      // The two move overloads differ only by a trailing boolean (DDDZ and DDDZZ).
      Tracker._move29 = new JVoidMethod(Tracker.classRef, "move", "(DDDZ)V", false);
      // The two booleans come last, after the three doubles.
      Tracker._move30 = new JVoidMethod(Tracker.classRef, "move", "(DDDZZ)V", false);
      Tracker._busy31 = new JBooleanMethod(Tracker.classRef, "busy", "()Z", false);
      // Argument-free void binding used by abort().
      Tracker._abort33 = new JVoidMethod(Tracker.classRef, "abort", "()V", false);
      Tracker._startAsync37 = new JVoidMethod(Tracker.classRef, "startAsync", "()V", false);
      Tracker._admCapable38 = new JBooleanMethod(Tracker.classRef, "admCapable", "()Z", false);
      // Takes an int index and returns an AlarmType object; changeAlarmCfg below takes the same
      // index together with an AlarmType.
      Tracker._alarmCfg39 = new JObjectMethod(Tracker.classRef, "alarmCfg", "(I)Lsmx/tracker/AlarmType;", false);
      // wirelessOn is read here; changeWirelessState (_changeWirelessState227) and wirelessCapable
      // (_wirelessCapable114) are separate bindings.
      Tracker._wirelessOn40 = new JBooleanMethod(Tracker.classRef, "wirelessOn", "()Z", false);
      Tracker._reboot41 = new JVoidMethod(Tracker.classRef, "reboot", "()V", false);
      Tracker._disconnect42 = new JVoidMethod(Tracker.classRef, "disconnect", "()V", false);
      Tracker._motorsOn43 = new JBooleanMethod(Tracker.classRef, "motorsOn", "()Z", false);
      // One Probe argument; addProbe, removeProbe and modifyProbe all share the descriptor
      // (Lsmx/tracker/Probe;)V.
      Tracker._addProbe44 = new JVoidMethod(Tracker.classRef, "addProbe", "(Lsmx/tracker/Probe;)V", false);
      Tracker._trackingOn45 = new JBooleanMethod(Tracker.classRef, "trackingOn", "()Z", false);
      Tracker._connected46 = new JBooleanMethod(Tracker.classRef, "connected", "()Z", false);
      Tracker._stopAsync47 = new JVoidMethod(Tracker.classRef, "stopAsync", "()V", false);
      // (DD)V; the next binding adds a third double.
      Tracker._startSlew48 = new JVoidMethod(Tracker.classRef, "startSlew", "(DD)V", false);
      Tracker._startSlew49 = new JVoidMethod(Tracker.classRef, "startSlew", "(DDD)V", false);
      Tracker._stopSlew50 = new JVoidMethod(Tracker.classRef, "stopSlew", "()V", false);
      Tracker._sampleRate51 = new JIntMethod(Tracker.classRef, "sampleRate", "()I", false);
      Tracker._writeFile52 = new JVoidMethod(Tracker.classRef, "writeFile", "(Ljava/lang/String;Ljava/lang/String;)V", false);
      // runNoUIAAC with one String; _runNoUIAAC57 is the form without arguments.
      Tracker._runNoUIAAC56 = new JVoidMethod(Tracker.classRef, "runNoUIAAC", "(Ljava/lang/String;)V", false);
      Tracker._runNoUIAAC57 = new JVoidMethod(Tracker.classRef, "runNoUIAAC", "()V", false);
      // Returns MaterialTemperatureData, which readBufferedMaterialTemperature() casts.
      Tracker._readBufferedMaterialTemperature59 = new JObjectMethod(Tracker.classRef, "readBufferedMaterialTemperature", "()Lsmx/tracker/MaterialTemperatureData;", false);
      Tracker._sixDofCapable110 = new JBooleanMethod(Tracker.classRef, "sixDofCapable", "()Z", false);
      Tracker._isAACNoUICapable111 = new JBooleanMethod(Tracker.classRef, "isAACNoUICapable", "()Z", false);
      Tracker._writeFileAbort112 = new JVoidMethod(Tracker.classRef, "writeFileAbort", "()V", false);
      // (Z)Z takes a boolean and returns one, like the boolean form of initialized.
      Tracker._readyToInitialize113 = new JBooleanMethod(Tracker.classRef, "readyToInitialize", "(Z)Z", false);
      Tracker._wirelessCapable114 = new JBooleanMethod(Tracker.classRef, "wirelessCapable", "()Z", false);
      Tracker._removeProbe115 = new JVoidMethod(Tracker.classRef, "removeProbe", "(Lsmx/tracker/Probe;)V", false);
      Tracker._releaseLock116 = new JVoidMethod(Tracker.classRef, "releaseLock", "()V", false);
      Tracker._autoCompRequired117 = new JBooleanMethod(Tracker.classRef, "autoCompRequired", "()Z", false);
      // startMeasurePoint and startBkndMeasurePoint both take a MeasureCfg, but they are separate
      // Java methods bound to separate fields.
      Tracker._startMeasurePoint118 = new JVoidMethod(Tracker.classRef, "startMeasurePoint", "(Lsmx/tracker/MeasureCfg;)V", false);
      Tracker._modifyProbe119 = new JVoidMethod(Tracker.classRef, "modifyProbe", "(Lsmx/tracker/Probe;)V", false);
      Tracker._searchUsingCamera120 = new JVoidMethod(Tracker.classRef, "searchUsingCamera", "()V", false);
      // A Probe then a boolean: the L entry ends at its semicolon, so Z is the second parameter.
      Tracker._changeProbe121 = new JVoidMethod(Tracker.classRef, "changeProbe", "(Lsmx/tracker/Probe;Z)V", false);
      // Returns java/lang/String, so JStringMethod is used and the wrapper needs no cast.
      Tracker._getSerialNumber122 = new JStringMethod(Tracker.classRef, "getSerialNumber", "()Ljava/lang/String;", false);
      Tracker._admOnlyCapable123 = new JBooleanMethod(Tracker.classRef, "admOnlyCapable", "()Z", false);
      Tracker._targetPresent124 = new JBooleanMethod(Tracker.classRef, "targetPresent", "()Z", false);
      Tracker._admScanCapable125 = new JBooleanMethod(Tracker.classRef, "admScanCapable", "()Z", false);
      // (Z)V takes a single boolean; changeMotorState, changeTrackingState, changeWirelessState,
      // changeSixDofEnableState, changeFollowMeState and changePowerButtonState share this
      // descriptor.
      Tracker._changeGestureState126 = new JVoidMethod(Tracker.classRef, "changeGestureState", "(Z)V", false);
      Tracker._gesturesCapable127 = new JBooleanMethod(Tracker.classRef, "gesturesCapable", "()Z", false);
      Tracker._autoCompCapable128 = new JBooleanMethod(Tracker.classRef, "autoCompCapable", "()Z", false);
      Tracker._isFollowMeOn129 = new JBooleanMethod(Tracker.classRef, "isFollowMeOn", "()Z", false);
      // Methods whose descriptor returns an array ([L...;) are bound as JObjectArrayMethod. Their
      // wrappers hand back the untyped JObjectArray rather than a typed C# array.
      Tracker._alarmHistory130 = new JObjectArrayMethod(Tracker.classRef, "alarmHistory", "()[Lsmx/tracker/Alarm;", false);
      // Returns a WeatherInformation object, which getWeatherInfo() casts.
      Tracker._getWeatherInfo131 = new JObjectMethod(Tracker.classRef, "getWeatherInfo", "()Lsmx/tracker/WeatherInformation;", false);
      Tracker._factoryPrivilege132 = new JBooleanMethod(Tracker.classRef, "factoryPrivilege", "()Z", false);
      // The (Z)V form of initializeSmart; _initializeSmart134 is the ()V form.
      Tracker._initializeSmart133 = new JVoidMethod(Tracker.classRef, "initializeSmart", "(Z)V", false);
      Tracker._initializeSmart134 = new JVoidMethod(Tracker.classRef, "initializeSmart", "()V", false);
      Tracker._changeMotorState135 = new JVoidMethod(Tracker.classRef, "changeMotorState", "(Z)V", false);
      Tracker._stopMeasurePoint136 = new JVoidMethod(Tracker.classRef, "stopMeasurePoint", "()V", false);
      // (String, String)V like readFile; only the Java name sets it apart.
      Tracker._modifyApplication137 = new JVoidMethod(Tracker.classRef, "modifyApplication", "(Ljava/lang/String;Ljava/lang/String;)V", false);
      // externalTempType and changeExternalTempType both address a sensor by an int argument.
      Tracker._externalTempType138 = new JObjectMethod(Tracker.classRef, "externalTempType", "(I)Lsmx/tracker/ExtTempType;", false);
      // Argument-free; writeFileAbort (_writeFileAbort112) is the binding with the related name
      // for writeFile.
      Tracker._readFileAbort139 = new JVoidMethod(Tracker.classRef, "readFileAbort", "()V", false);
      // Another String result bound with JStringMethod.
      Tracker._getIPAddress140 = new JStringMethod(Tracker.classRef, "getIPAddress", "()Ljava/lang/String;", false);
      // checkADMAgainstIFM and checkAngularAccuracyError share the descriptor
      // (SimplePointPairData) -> MPEResultsData. They differ only by name.
      Tracker._checkADMAgainstIFM141 = new JObjectMethod(Tracker.classRef, "checkADMAgainstIFM", "(Lsmx/tracker/SimplePointPairData;)Lsmx/tracker/MPEResultsData;", false);
      Tracker._videoCapable142 = new JBooleanMethod(Tracker.classRef, "videoCapable", "()Z", false);
      // A String in and ApplicationResults out; ApplicationResults is a JObject subclass, so the
      // wrapper casts to a wrapper class.
      Tracker._applicationResults143 = new JObjectMethod(Tracker.classRef, "applicationResults", "(Ljava/lang/String;)Lsmx/tracker/ApplicationResults;", false);
      Tracker._resetCameras144 = new JVoidMethod(Tracker.classRef, "resetCameras", "()V", false);
      // batteryState and batteryChargeRemaining take an int argument. The probe variants,
      // probeBatteryState and probeBatteryChargeRemaining, take none.
      Tracker._batteryState145 = new JIntMethod(Tracker.classRef, "batteryState", "(I)I", false);
      // adminPrivilege, factoryPrivilege and standardPrivilege are separate ()Z bindings.
      Tracker._adminPrivilege146 = new JBooleanMethod(Tracker.classRef, "adminPrivilege", "()Z", false);
      Tracker._isFollowMeCapable147 = new JBooleanMethod(Tracker.classRef, "isFollowMeCapable", "()Z", false);
      // The [ after the parentheses marks an array result, so this binding is a
      // JObjectArrayMethod.
      Tracker._availableProbes148 = new JObjectArrayMethod(Tracker.classRef, "availableProbes", "()[Lsmx/tracker/Probe;", false);
      // String result returned through callString.
      Tracker._probeAdapter149 = new JStringMethod(Tracker.classRef, "probeAdapter", "()Ljava/lang/String;", false);
      Tracker._sixDofEnabled150 = new JBooleanMethod(Tracker.classRef, "sixDofEnabled", "()Z", false);
      Tracker._statusHistory151 = new JObjectArrayMethod(Tracker.classRef, "statusHistory", "()[Lsmx/tracker/Status;", false);
      Tracker._powerButtonState152 = new JBooleanMethod(Tracker.classRef, "powerButtonState", "()Z", false);
      Tracker._probeBatteryState153 = new JIntMethod(Tracker.classRef, "probeBatteryState", "()I", false);
      // One TargetType argument, the same type targetType() returns.
      Tracker._changeTargetType154 = new JVoidMethod(Tracker.classRef, "changeTargetType", "(Lsmx/tracker/TargetType;)V", false);
      Tracker._runAutomatedComp155 = new JIntMethod(Tracker.classRef, "runAutomatedComp", "()I", false);
      Tracker._homeRequired156 = new JBooleanMethod(Tracker.classRef, "homeRequired", "()Z", false);
      // Returns LevelData; readBufferedLevel (_readBufferedLevel188) has the same descriptor.
      Tracker._measureLevel157 = new JObjectMethod(Tracker.classRef, "measureLevel", "()Lsmx/tracker/LevelData;", false);
      Tracker._sixProbe2Capable158 = new JBooleanMethod(Tracker.classRef, "sixProbe2Capable", "()Z", false);
      Tracker._levelCapable159 = new JBooleanMethod(Tracker.classRef, "levelCapable", "()Z", false);
      Tracker._diagnosticHistory160 = new JObjectArrayMethod(Tracker.classRef, "diagnosticHistory", "()[Lsmx/tracker/Diagnostic;", false);
      // The int comes before the AlarmType, in the descriptor and in the wrapper's array alike.
      Tracker._changeAlarmCfg161 = new JVoidMethod(Tracker.classRef, "changeAlarmCfg", "(ILsmx/tracker/AlarmType;)V", false);
      Tracker._standardPrivilege162 = new JBooleanMethod(Tracker.classRef, "standardPrivilege", "()Z", false);
      // Four comboSearch overloads: (DDDDDZ), (), (DDDZ) and (DDZ). Each one is bound to its own
      // field.
      Tracker._comboSearch163 = new JVoidMethod(Tracker.classRef, "comboSearch", "(DDDDDZ)V", false);
      // The argument-free comboSearch, used by comboSearch().
      Tracker._comboSearch164 = new JVoidMethod(Tracker.classRef, "comboSearch", "()V", false);
      // Three doubles and a boolean.
      Tracker._comboSearch165 = new JVoidMethod(Tracker.classRef, "comboSearch", "(DDDZ)V", false);
      // Two doubles and a boolean, the shortest comboSearch form that takes arguments.
      Tracker._comboSearch166 = new JVoidMethod(Tracker.classRef, "comboSearch", "(DDZ)V", false);
      // connectionType returns an int through callInt.
      Tracker._connectionType167 = new JIntMethod(Tracker.classRef, "connectionType", "()I", false);
      // A Probe in and an array out: the parameters sit inside the parentheses and the [ after
      // them marks the result.
      Tracker._probeCompHistory168 = new JObjectArrayMethod(Tracker.classRef, "probeCompHistory", "(Lsmx/tracker/Probe;)[Lsmx/tracker/ProbeCompHistoryData;", false);
      Tracker._probeModelType169 = new JIntMethod(Tracker.classRef, "probeModelType", "()I", false);
      Tracker._measureInProgress170 = new JBooleanMethod(Tracker.classRef, "measureInProgress", "()Z", false);
      // setBlocking takes a boolean; getBlocking (_getBlocking177) is the ()Z binding with the
      // related name.
      Tracker._setBlocking171 = new JVoidMethod(Tracker.classRef, "setBlocking", "(Z)V", false);
      // A listener of type smx/tracker/event/ConnectListener; every listener binding in this class
      // takes a type from smx/tracker/event.
      Tracker._addConnectListener175 = new JVoidMethod(Tracker.classRef, "addConnectListener", "(Lsmx/tracker/event/ConnectListener;)V", false);
      Tracker._removeBusyListener176 = new JVoidMethod(Tracker.classRef, "removeBusyListener", "(Lsmx/tracker/event/BusyListener;)V", false);
      Tracker._getBlocking177 = new JBooleanMethod(Tracker.classRef, "getBlocking", "()Z", false);
      Tracker._addAlarmListener178 = new JVoidMethod(Tracker.classRef, "addAlarmListener", "(Lsmx/tracker/event/AlarmListener;)V", false);
      Tracker._addBusyListener183 = new JVoidMethod(Tracker.classRef, "addBusyListener", "(Lsmx/tracker/event/BusyListener;)V", false);
      Tracker._exclusiveAccessSet186 = new JBooleanMethod(Tracker.classRef, "exclusiveAccessSet", "()Z", false);
      // asyncStarted returns a boolean.
      Tracker._asyncStarted187 = new JBooleanMethod(Tracker.classRef, "asyncStarted", "()Z", false);
      Tracker._readBufferedLevel188 = new JObjectMethod(Tracker.classRef, "readBufferedLevel", "()Lsmx/tracker/LevelData;", false);
      Tracker._addStatusListener189 = new JVoidMethod(Tracker.classRef, "addStatusListener", "(Lsmx/tracker/event/StatusListener;)V", false);
      // setExclusiveAccess and clearExclusiveAccess (_clearExclusiveAccess250) are both void and
      // take no arguments.
      Tracker._setExclusiveAccess190 = new JVoidMethod(Tracker.classRef, "setExclusiveAccess", "()V", false);
      // getTrackerType returns a String through callString.
      Tracker._getTrackerType192 = new JStringMethod(Tracker.classRef, "getTrackerType", "()Ljava/lang/String;", false);
      // abortNoUIAAC returns a boolean, while both runNoUIAAC bindings return nothing.
      Tracker._abortNoUIAAC193 = new JBooleanMethod(Tracker.classRef, "abortNoUIAAC", "()Z", false);
      // The last argument here is true, unlike every other binding, which marks availableTrackers
      // as a static Java method.
      Tracker._availableTrackers195 = new JObjectArrayMethod(Tracker.classRef, "availableTrackers", "()[Lsmx/tracker/AvailableTracker;", true);
      Tracker._toggleSightOrientation196 = new JVoidMethod(Tracker.classRef, "toggleSightOrientation", "()V", false);
      // Two readBkndMeasurePointData overloads. The no-argument one returns a single
      // MeasurePointData. The (I) one returns an array, so it is bound with a different method
      // type.
      Tracker._readBkndMeasurePointData197 = new JObjectMethod(Tracker.classRef, "readBkndMeasurePointData", "()Lsmx/tracker/MeasurePointData;", false);
      Tracker._readBkndMeasurePointData198 = new JObjectArrayMethod(Tracker.classRef, "readBkndMeasurePointData", "(I)[Lsmx/tracker/MeasurePointData;", false);
      Tracker._targetLocationValid199 = new JBooleanMethod(Tracker.classRef, "targetLocationValid", "()Z", false);
      Tracker._interferometerCapable200 = new JBooleanMethod(Tracker.classRef, "interferometerCapable", "()Z", false);
      // One DistanceMode argument; DistanceMode is the JObject wrapper of
      // smx/tracker/DistanceMode.
      Tracker._changeDistanceMeasureMode201 = new JVoidMethod(Tracker.classRef, "changeDistanceMeasureMode", "(Lsmx/tracker/DistanceMode;)V", false);
      Tracker._backsightOrientation202 = new JBooleanMethod(Tracker.classRef, "backsightOrientation", "()Z", false);
      // Same split as the background read above: the no-argument form returns one object, and the
      // int form returns an array.
      Tracker._readMeasurePointData203 = new JObjectMethod(Tracker.classRef, "readMeasurePointData", "()Lsmx/tracker/MeasurePointData;", false);
      Tracker._readMeasurePointData204 = new JObjectArrayMethod(Tracker.classRef, "readMeasurePointData", "(I)[Lsmx/tracker/MeasurePointData;", false);
      Tracker._changeTrackingState205 = new JVoidMethod(Tracker.classRef, "changeTrackingState", "(Z)V", false);
      // Same MeasureCfg parameter as startMeasurePoint; stopBkndMeasurePoint follows as ()V.
      Tracker._startBkndMeasurePoint206 = new JVoidMethod(Tracker.classRef, "startBkndMeasurePoint", "(Lsmx/tracker/MeasureCfg;)V", false);
      Tracker._stopBkndMeasurePoint207 = new JVoidMethod(Tracker.classRef, "stopBkndMeasurePoint", "()V", false);
      // Returns DistanceMode, the type changeDistanceMeasureMode accepts.
      Tracker._distanceMeasureMode208 = new JObjectMethod(Tracker.classRef, "distanceMeasureMode", "()Lsmx/tracker/DistanceMode;", false);
      Tracker._measureMaterialTemperature209 = new JObjectMethod(Tracker.classRef, "measureMaterialTemperature", "()Lsmx/tracker/MaterialTemperatureData;", false);
      // An array of java/lang/String; startedApplications has the same descriptor.
      Tracker._availableApplications210 = new JObjectArrayMethod(Tracker.classRef, "availableApplications", "()[Ljava/lang/String;", false);
      Tracker._startedApplications211 = new JObjectArrayMethod(Tracker.classRef, "startedApplications", "()[Ljava/lang/String;", false);
      Tracker._numExternalTempSensors212 = new JIntMethod(Tracker.classRef, "numExternalTempSensors", "()I", false);
      // An int then an ExtTempType, in that order in both the descriptor and the wrapper.
      Tracker._changeExternalTempType213 = new JVoidMethod(Tracker.classRef, "changeExternalTempType", "(ILsmx/tracker/ExtTempType;)V", false);
      Tracker._externalTempTypeChangeable214 = new JBooleanMethod(Tracker.classRef, "externalTempTypeChangeable", "()Z", false);
      Tracker._isResultReportingCapable215 = new JBooleanMethod(Tracker.classRef, "isResultReportingCapable", "()Z", false);
      Tracker._probeCompHistoryCapable216 = new JBooleanMethod(Tracker.classRef, "probeCompHistoryCapable", "()Z", false);
      Tracker._isAdaptiveFilterCapable217 = new JBooleanMethod(Tracker.classRef, "isAdaptiveFilterCapable", "()Z", false);
      Tracker._checkAngularAccuracyError218 = new JObjectMethod(Tracker.classRef, "checkAngularAccuracyError", "(Lsmx/tracker/SimplePointPairData;)Lsmx/tracker/MPEResultsData;", false);
      // (I)I, the same shape as batteryState.
      Tracker._batteryChargeRemaining219 = new JIntMethod(Tracker.classRef, "batteryChargeRemaining", "(I)I", false);
      Tracker._changeFollowMeState220 = new JVoidMethod(Tracker.classRef, "changeFollowMeState", "(Z)V", false);
      Tracker._probeAdapterConnected221 = new JBooleanMethod(Tracker.classRef, "probeAdapterConnected", "()Z", false);
      // ()D gives a double result, hence JDoubleMethod.
      Tracker._getFollowMeSearchRadius222 = new JDoubleMethod(Tracker.classRef, "getFollowMeSearchRadius", "()D", false);
      // A String in and an int out.
      Tracker._applicationExitCode223 = new JIntMethod(Tracker.classRef, "applicationExitCode", "(Ljava/lang/String;)I", false);
      // (D)V takes one double; changeHumidityToHardware takes none.
      Tracker._changeHumidityToManual224 = new JVoidMethod(Tracker.classRef, "changeHumidityToManual", "(D)V", false);
      Tracker._trackerBatteryEventCapable225 = new JBooleanMethod(Tracker.classRef, "trackerBatteryEventCapable", "()Z", false);
      Tracker._changeHumidityToHardware226 = new JVoidMethod(Tracker.classRef, "changeHumidityToHardware", "()V", false);
      Tracker._changeWirelessState227 = new JVoidMethod(Tracker.classRef, "changeWirelessState", "(Z)V", false);
      Tracker._isCatEyeTargetCapable228 = new JBooleanMethod(Tracker.classRef, "isCatEyeTargetCapable", "()Z", false);
      Tracker._autoReconnectCapable229 = new JBooleanMethod(Tracker.classRef, "autoReconnectCapable", "()Z", false);
      Tracker._gestureRecognitionOn230 = new JBooleanMethod(Tracker.classRef, "gestureRecognitionOn", "()Z", false);
      Tracker._changePowerButtonState231 = new JVoidMethod(Tracker.classRef, "changePowerButtonState", "(Z)V", false);
      Tracker._smartWarmupWaitState232 = new JIntMethod(Tracker.classRef, "smartWarmupWaitState", "()I", false);
      // (D)V like changeHumidityToManual.
      Tracker._changeAirPressureToManual233 = new JVoidMethod(Tracker.classRef, "changeAirPressureToManual", "(D)V", false);
      Tracker._changeFollowMeSearchRadius234 = new JVoidMethod(Tracker.classRef, "changeFollowMeSearchRadius", "(D)V", false);
      Tracker._changeSixDofEnableState235 = new JVoidMethod(Tracker.classRef, "changeSixDofEnableState", "(Z)V", false);
      // An array of TargetType objects.
      Tracker._availableTargetType236 = new JObjectArrayMethod(Tracker.classRef, "availableTargetType", "()[Lsmx/tracker/TargetType;", false);
      // (I)D takes an int and returns a double.
      Tracker._measureExternalTempSensor237 = new JDoubleMethod(Tracker.classRef, "measureExternalTempSensor", "(I)D", false);
      Tracker._addDiagnosticListener240 = new JVoidMethod(Tracker.classRef, "addDiagnosticListener", "(Lsmx/tracker/event/DiagnosticListener;)V", false);
      Tracker._availableMeasurements241 = new JIntMethod(Tracker.classRef, "availableMeasurements", "()I", false);
      Tracker._removeAlarmListener243 = new JVoidMethod(Tracker.classRef, "removeAlarmListener", "(Lsmx/tracker/event/AlarmListener;)V", false);
      // (String, String)V like startApplicationFrameAlwaysOnTop.
      Tracker._startApplicationFrame244 = new JVoidMethod(Tracker.classRef, "startApplicationFrame", "(Ljava/lang/String;Ljava/lang/String;)V", false);
      Tracker._addProbeButtonListener246 = new JVoidMethod(Tracker.classRef, "addProbeButtonListener", "(Lsmx/tracker/event/ProbeButtonListener;)V", false);
      Tracker._addApplicationListener248 = new JVoidMethod(Tracker.classRef, "addApplicationListener", "(Lsmx/tracker/event/ApplicationListener;)V", false);
      Tracker._removeApplicationListener249 = new JVoidMethod(Tracker.classRef, "removeApplicationListener", "(Lsmx/tracker/event/ApplicationListener;)V", false);
      Tracker._clearExclusiveAccess250 = new JVoidMethod(Tracker.classRef, "clearExclusiveAccess", "()V", false);
      Tracker._removeProbeButtonListener251 = new JVoidMethod(Tracker.classRef, "removeProbeButtonListener", "(Lsmx/tracker/event/ProbeButtonListener;)V", false);
      Tracker._bkndMeasureInProgress254 = new JBooleanMethod(Tracker.classRef, "bkndMeasureInProgress", "()Z", false);
      Tracker._removeMeasureDataListener258 = new JVoidMethod(Tracker.classRef, "removeMeasureDataListener", "(Lsmx/tracker/event/MeasureDataListener;)V", false);
      Tracker._addBkndMeasureDataListener259 = new JVoidMethod(Tracker.classRef, "addBkndMeasureDataListener", "(Lsmx/tracker/event/BkndMeasureDataListener;)V", false);
      Tracker._addCommandCompleteListener262 = new JVoidMethod(Tracker.classRef, "addCommandCompleteListener", "(Lsmx/tracker/event/CommandCompleteListener;)V", false);
      Tracker._removeConnectListener263 = new JVoidMethod(Tracker.classRef, "removeConnectListener", "(Lsmx/tracker/event/ConnectListener;)V", false);
      Tracker._removeDiagnosticListener264 = new JVoidMethod(Tracker.classRef, "removeDiagnosticListener", "(Lsmx/tracker/event/DiagnosticListener;)V", false);
      Tracker._removeStatusListener265 = new JVoidMethod(Tracker.classRef, "removeStatusListener", "(Lsmx/tracker/event/StatusListener;)V", false);
      Tracker._addMeasureDataListener266 = new JVoidMethod(Tracker.classRef, "addMeasureDataListener", "(Lsmx/tracker/event/MeasureDataListener;)V", false);
      // (Z)V setter; getBkndMeasureBlocking (_getBkndMeasureBlocking271) is the ()Z binding with
      // the related name.
      Tracker._setBkndMeasureBlocking268 = new JVoidMethod(Tracker.classRef, "setBkndMeasureBlocking", "(Z)V", false);
      Tracker._readBufferedAlarmHistory269 = new JObjectArrayMethod(Tracker.classRef, "readBufferedAlarmHistory", "()[Lsmx/tracker/Alarm;", false);
      Tracker._removeAvailableListener270 = new JVoidMethod(Tracker.classRef, "removeAvailableListener", "(Lsmx/tracker/event/AvailableListener;)V", false);
      Tracker._getBkndMeasureBlocking271 = new JBooleanMethod(Tracker.classRef, "getBkndMeasureBlocking", "()Z", false);
      Tracker._getMeasureEventRate272 = new JIntMethod(Tracker.classRef, "getMeasureEventRate", "()I", false);
      // (I)V takes one int.
      Tracker._setBkndMeasureEventRate273 = new JVoidMethod(Tracker.classRef, "setBkndMeasureEventRate", "(I)V", false);
      Tracker._busyForCurrentThread275 = new JBooleanMethod(Tracker.classRef, "busyForCurrentThread", "()Z", false);
      Tracker._addAvailableListener276 = new JVoidMethod(Tracker.classRef, "addAvailableListener", "(Lsmx/tracker/event/AvailableListener;)V", false);
      Tracker._abortNoUISelfCompensation277 = new JBooleanMethod(Tracker.classRef, "abortNoUISelfCompensation", "()Z", false);
      // (I)V like setBkndMeasureEventRate.
      Tracker._setMeasureEventRate278 = new JVoidMethod(Tracker.classRef, "setMeasureEventRate", "(I)V", false);
      Tracker._runNoUIQuickCompensation279 = new JVoidMethod(Tracker.classRef, "runNoUIQuickCompensation", "()V", false);
      Tracker._runNoUISelfCompensation280 = new JVoidMethod(Tracker.classRef, "runNoUISelfCompensation", "()V", false);
      Tracker._readBufferedAutoCompResult283 = new JIntMethod(Tracker.classRef, "readBufferedAutoCompResult", "()I", false);
      Tracker._abortNoUIQuickCompensation284 = new JBooleanMethod(Tracker.classRef, "abortNoUIQuickCompensation", "()Z", false);
      Tracker._availableBkndMeasurements285 = new JIntMethod(Tracker.classRef, "availableBkndMeasurements", "()I", false);
      Tracker._readBufferedStatusHistory286 = new JObjectArrayMethod(Tracker.classRef, "readBufferedStatusHistory", "()[Lsmx/tracker/Status;", false);
      // The stopApplicationFrame overloads differ by a trailing boolean: (String, boolean) and
      // (String).
      Tracker._stopApplicationFrame287 = new JVoidMethod(Tracker.classRef, "stopApplicationFrame", "(Ljava/lang/String;Z)V", false);
      // (String)V, the shorter stopApplicationFrame overload.
      Tracker._stopApplicationFrame288 = new JVoidMethod(Tracker.classRef, "stopApplicationFrame", "(Ljava/lang/String;)V", false);
      Tracker._getBkndMeasureEventRate290 = new JIntMethod(Tracker.classRef, "getBkndMeasureEventRate", "()I", false);
      Tracker._didAACPassSinceInitialization291 = new JBooleanMethod(Tracker.classRef, "didAACPassSinceInitialization", "()Z", false);
      Tracker._probeBatteryChargeRemaining292 = new JIntMethod(Tracker.classRef, "probeBatteryChargeRemaining", "()I", false);
      Tracker._changeAirTemperatureToManual293 = new JVoidMethod(Tracker.classRef, "changeAirTemperatureToManual", "(D)V", false);
      Tracker._isSelfCompensationNoUICapable294 = new JBooleanMethod(Tracker.classRef, "isSelfCompensationNoUICapable", "()Z", false);
      // removeCompFromProbeCompHistory and useCompFromProbeCompHistory both take a Probe and a
      // double.
      Tracker._removeCompFromProbeCompHistory295 = new JVoidMethod(Tracker.classRef, "removeCompFromProbeCompHistory", "(Lsmx/tracker/Probe;D)V", false);
      // Java names with digits and underscores are bound exactly as spelled, and the C# wrapper
      // keeps the same name.
      Tracker._is_7_8_WindowedSMRTargetCapable296 = new JBooleanMethod(Tracker.classRef, "is_7_8_WindowedSMRTargetCapable", "()Z", false);
      Tracker._wirelessStateChangeSupported297 = new JBooleanMethod(Tracker.classRef, "wirelessStateChangeSupported", "()Z", false);
      Tracker._useCompFromProbeCompHistory298 = new JVoidMethod(Tracker.classRef, "useCompFromProbeCompHistory", "(Lsmx/tracker/Probe;D)V", false);
      Tracker._changeAirPressureToHardware299 = new JVoidMethod(Tracker.classRef, "changeAirPressureToHardware", "()V", false);
      Tracker._isQuickCompensationNoUICapable300 = new JBooleanMethod(Tracker.classRef, "isQuickCompensationNoUICapable", "()Z", false);
      Tracker._changeAirTemperatureToHardware301 = new JVoidMethod(Tracker.classRef, "changeAirTemperatureToHardware", "()V", false);
      Tracker._is_1_5_WindowedSMRTargetCapable302 = new JBooleanMethod(Tracker.classRef, "is_1_5_WindowedSMRTargetCapable", "()Z", false);
      Tracker._probeBatteryStateChangeEventSupported303 = new JBooleanMethod(Tracker.classRef, "probeBatteryStateChangeEventSupported", "()Z", false);
      // ()D getter; _setDelayFromPassiveToActiveFollowMe305 takes one double.
      Tracker._getDelayFromPassiveToActiveFollowMe304 = new JDoubleMethod(Tracker.classRef, "getDelayFromPassiveToActiveFollowMe", "()D", false);
      Tracker._setDelayFromPassiveToActiveFollowMe305 = new JVoidMethod(Tracker.classRef, "setDelayFromPassiveToActiveFollowMe", "(D)V", false);
      Tracker._removeCommandCompleteListener306 = new JVoidMethod(Tracker.classRef, "removeCommandCompleteListener", "(Lsmx/tracker/event/CommandCompleteListener;)V", false);
      Tracker._removeBkndMeasureDataListener307 = new JVoidMethod(Tracker.classRef, "removeBkndMeasureDataListener", "(Lsmx/tracker/event/BkndMeasureDataListener;)V", false);
      Tracker._exclusiveAccessForCurrentThread310 = new JBooleanMethod(Tracker.classRef, "exclusiveAccessForCurrentThread", "()Z", false);
      // An array of Diagnostic objects, like diagnosticHistory.
      Tracker._readBufferedDiagnosticHistory315 = new JObjectArrayMethod(Tracker.classRef, "readBufferedDiagnosticHistory", "()[Lsmx/tracker/Diagnostic;", false);
      // Descriptor (String, boolean, boolean, boolean, boolean). The wrapper below must pass its
      // five arguments in this order.
      Tracker._runNoUIAACWithCompensationOption316 = new JVoidMethod(Tracker.classRef, "runNoUIAACWithCompensationOption", "(Ljava/lang/String;ZZZZ)V", false);
      // ()D, read through callDouble.
      Tracker._readBufferedExternalTempSensor317 = new JDoubleMethod(Tracker.classRef, "readBufferedExternalTempSensor", "()D", false);
    }

    /// <summary>
    /// Wraps an existing native reference without calling any Java constructor.
    /// </summary>
    public Tracker(nint jniInstance) : base(jniInstance)
    {
    }

    /// <summary>
    /// Lets derived classes pass their own bound constructor and arguments to the base class.
    /// </summary>
    protected Tracker(JConstructor constructor, params object[] args)
      : base(constructor, args)
    {
    }

    /// <summary>
    /// Calls the Java (String) constructor through the binding made in the static constructor.
    /// </summary>
    public Tracker(string param0) : base(Tracker._Tracker0, new object[] { (object) param0 })
    {
    }

    /// <summary>
    /// Calls the Java (TrackerInterface) constructor.
    /// </summary>
    public Tracker(TrackerInterface param0) : base(Tracker._Tracker1, new object[] { (object) param0 })
    {
    }

    /// <summary>
    /// The int arguments are boxed in declaration order, matching the (String, int) descriptor.
    /// </summary>
    public Tracker(string param0, int param1) : base(Tracker._Tracker3, new object[] { (object) param0, (object) param1 })
    {
    }

    /// <summary>
    /// Matches the (String, int, int) descriptor. Argument order must stay as declared.
    /// </summary>
    public Tracker(string param0, int param1, int param2) : base(Tracker._Tracker4, new object[] { (object) param0, (object) param1, (object) param2 })
    {
    }

    /// <summary>
    /// Matches the (String, int, int, int) descriptor.
    /// </summary>
    public Tracker(string param0, int param1, int param2, int param3) : base(Tracker._Tracker5, new object[] { (object) param0, (object) param1, (object) param2, (object) param3 })
    {
    }

    /// <summary>
    /// Every instance wrapper boxes its arguments into an object array in declaration order and
    /// passes this as the receiver. The boxed CLR types (bool, int, double, string and wrapper
    /// objects) must match the binding's descriptor.
    /// </summary>
    public void removeChangeListener(ChangeListener param0) => Tracker._removeChangeListener0.callVoid((JObjectInterface) this, new object[] { (object) param0 });

    /// <summary>
    /// Both strings are boxed in declaration order, and that order is all that tells the Java side
    /// which string is which.
    /// </summary>
    public void readFile(string param0, string param1) => Tracker._readFile1.callVoid((JObjectInterface) this, new object[] { (object) param0, (object) param1 });

    /// <summary>
    /// The listener object is passed as the single argument; removeChangeListener takes the same
    /// type.
    /// </summary>
    public void addChangeListener(ChangeListener param0) => Tracker._addChangeListener2.callVoid((JObjectInterface) this, new object[] { (object) param0 });

    /// <summary>
    /// Same two-string layout as readFile, sent to the AlwaysOnTop binding.
    /// </summary>
    public void startApplicationFrameAlwaysOnTop(string param0, string param1) => Tracker._startApplicationFrameAlwaysOnTop3.callVoid((JObjectInterface) this, new object[] { (object) param0, (object) param1 });

    /// <summary>
    /// Methods without arguments pass Array.Empty&lt;object&gt;() rather than allocating a new
    /// empty array on each call.
    /// </summary>
    public bool isNoUIAACWithCompensationOptionSupported() => Tracker._isNoUIAACWithCompensationOptionSupported4.callBoolean((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// The result of callObject is cast to the wrapper type. An InvalidCastException is thrown if
    /// the object returned is not of that type.
    /// </summary>
    public VersionInfo version() => (VersionInfo) Tracker._version11.callObject((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// initialize() with no arguments resolves here and uses the ()V binding.
    /// </summary>
    public void initialize() => Tracker._initialize12.callVoid((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// initialize(true) boxes the bool, which is the value type the (Z) descriptor expects.
    /// </summary>
    public void initialize(bool param0) => Tracker._initialize13.callVoid((JObjectInterface) this, new object[] { (object) param0 });

    /// <summary>
    /// The bool from callBoolean is returned unchanged.
    /// </summary>
    public bool initialized() => Tracker._initialized15.callBoolean((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// Boolean overload of initialized. It is kept apart from initialized() because it binds a
    /// different Java descriptor.
    /// </summary>
    public bool initialized(bool param0) => Tracker._initialized16.callBoolean((JObjectInterface) this, new object[] { (object) param0 });

    /// <summary>
    /// The three strings are boxed in the order the caller gives them.
    /// </summary>
    public void connect(string param0, string param1, string param2) => Tracker._connect17.callVoid((JObjectInterface) this, new object[] { (object) param0, (object) param1, (object) param2 });

    /// <summary>
    /// connect() without arguments maps to _connect18.
    /// </summary>
    public void connect() => Tracker._connect18.callVoid((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// Casts the callObject result to TargetType.
    /// </summary>
    public TargetType targetType() => (TargetType) Tracker._targetType19.callObject((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// search(1.0, 2.0) lands here, and both values are boxed as double.
    /// </summary>
    public void search(double param0, double param1) => Tracker._search21.callVoid((JObjectInterface) this, new object[] { (object) param0, (object) param1 });

    /// <summary>
    /// One double, boxed as double for the (D) descriptor.
    /// </summary>
    public void search(double param0) => Tracker._search22.callVoid((JObjectInterface) this, new object[] { (object) param0 });

    /// <summary>
    /// search(1.0, 3) lands here because an int second argument matches (double, int) exactly.
    /// </summary>
    public void search(double param0, int param1) => Tracker._search23.callVoid((JObjectInterface) this, new object[] { (object) param0, (object) param1 });

    /// <summary>
    /// search(1.0, 2.0, 3) lands here; the two doubles go before the int.
    /// </summary>
    public void search(double param0, double param1, int param2) => Tracker._search24.callVoid((JObjectInterface) this, new object[] { (object) param0, (object) param1, (object) param2 });

    /// <summary>
    /// Casts the callObject result to Probe.
    /// </summary>
    public Probe probe() => (Probe) Tracker._probe25.callObject((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// Calls the void home(Z), so the caller gets no result.
    /// </summary>
    public void home(bool param0) => Tracker._home27.callVoid((JObjectInterface) this, new object[] { (object) param0 });

    /// <summary>
    /// Returns the boolean from the (ZZ) overload. The one-argument home above returns nothing.
    /// </summary>
    public bool home(bool param0, bool param1) => Tracker._home28.callBoolean((JObjectInterface) this, new object[] { (object) param0, (object) param1 });

    /// <summary>
    /// Three doubles, then a bool, boxed in that order.
    /// </summary>
    public void move(double param0, double param1, double param2, bool param3) => Tracker._move29.callVoid((JObjectInterface) this, new object[] { (object) param0, (object) param1, (object) param2, (object) param3 });

    /// <summary>
    /// Same as the four-argument move with a second bool appended.
    /// </summary>
    public void move(double param0, double param1, double param2, bool param3, bool param4) => Tracker._move30.callVoid((JObjectInterface) this, new object[] { (object) param0, (object) param1, (object) param2, (object) param3, (object) param4 });

    /// <summary>
    /// The bool from callBoolean is returned as is.
    /// </summary>
    public bool busy() => Tracker._busy31.callBoolean((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// Void call without arguments.
    /// </summary>
    public void abort() => Tracker._abort33.callVoid((JObjectInterface) this, Array.Empty<object>());

    public void startAsync() => Tracker._startAsync37.callVoid((JObjectInterface) this, Array.Empty<object>());

    public bool admCapable() => Tracker._admCapable38.callBoolean((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// Boxes the int index and casts the result to AlarmType.
    /// </summary>
    public AlarmType alarmCfg(int param0) => (AlarmType) Tracker._alarmCfg39.callObject((JObjectInterface) this, new object[] { (object) param0 });

    public bool wirelessOn() => Tracker._wirelessOn40.callBoolean((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// Void call without arguments.
    /// </summary>
    public void reboot() => Tracker._reboot41.callVoid((JObjectInterface) this, Array.Empty<object>());

    public void disconnect() => Tracker._disconnect42.callVoid((JObjectInterface) this, Array.Empty<object>());

    public bool motorsOn() => Tracker._motorsOn43.callBoolean((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// The Probe object is passed as the only argument.
    /// </summary>
    public void addProbe(Probe param0) => Tracker._addProbe44.callVoid((JObjectInterface) this, new object[] { (object) param0 });

    public bool trackingOn() => Tracker._trackingOn45.callBoolean((JObjectInterface) this, Array.Empty<object>());

    public bool connected() => Tracker._connected46.callBoolean((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// Void call without arguments, with a name related to startAsync.
    /// </summary>
    public void stopAsync() => Tracker._stopAsync47.callVoid((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// Two doubles; startSlew(1.0, 2.0, 3.0) would use the three-double overload instead.
    /// </summary>
    public void startSlew(double param0, double param1) => Tracker._startSlew48.callVoid((JObjectInterface) this, new object[] { (object) param0, (object) param1 });

    /// <summary>
    /// Three doubles, boxed in order.
    /// </summary>
    public void startSlew(double param0, double param1, double param2) => Tracker._startSlew49.callVoid((JObjectInterface) this, new object[] { (object) param0, (object) param1, (object) param2 });

    public void stopSlew() => Tracker._stopSlew50.callVoid((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// The int from callInt is returned with no conversion.
    /// </summary>
    public int sampleRate() => Tracker._sampleRate51.callInt((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// Two strings, in the same order as readFile.
    /// </summary>
    public void writeFile(string param0, string param1) => Tracker._writeFile52.callVoid((JObjectInterface) this, new object[] { (object) param0, (object) param1 });

    /// <summary>
    /// One string; runNoUIAAC() without arguments uses _runNoUIAAC57.
    /// </summary>
    public void runNoUIAAC(string param0) => Tracker._runNoUIAAC56.callVoid((JObjectInterface) this, new object[] { (object) param0 });

    public void runNoUIAAC() => Tracker._runNoUIAAC57.callVoid((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// Casts the result to MaterialTemperatureData.
    /// </summary>
    public MaterialTemperatureData readBufferedMaterialTemperature() => (MaterialTemperatureData) Tracker._readBufferedMaterialTemperature59.callObject((JObjectInterface) this, Array.Empty<object>());

    public bool sixDofCapable() => Tracker._sixDofCapable110.callBoolean((JObjectInterface) this, Array.Empty<object>());

    public bool isAACNoUICapable() => Tracker._isAACNoUICapable111.callBoolean((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// Void call without arguments.
    /// </summary>
    public void writeFileAbort() => Tracker._writeFileAbort112.callVoid((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// Boxes one bool and returns the bool result.
    /// </summary>
    public bool readyToInitialize(bool param0) => Tracker._readyToInitialize113.callBoolean((JObjectInterface) this, new object[] { (object) param0 });

    public bool wirelessCapable() => Tracker._wirelessCapable114.callBoolean((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// The Probe object is the only argument.
    /// </summary>
    public void removeProbe(Probe param0) => Tracker._removeProbe115.callVoid((JObjectInterface) this, new object[] { (object) param0 });

    public void releaseLock() => Tracker._releaseLock116.callVoid((JObjectInterface) this, Array.Empty<object>());

    public bool autoCompRequired() => Tracker._autoCompRequired117.callBoolean((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// The MeasureCfg object is the only argument; startBkndMeasurePoint takes the same type.
    /// </summary>
    public void startMeasurePoint(MeasureCfg param0) => Tracker._startMeasurePoint118.callVoid((JObjectInterface) this, new object[] { (object) param0 });

    /// <summary>
    /// Probe argument, the same layout as addProbe.
    /// </summary>
    public void modifyProbe(Probe param0) => Tracker._modifyProbe119.callVoid((JObjectInterface) this, new object[] { (object) param0 });

    public void searchUsingCamera() => Tracker._searchUsingCamera120.callVoid((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// The Probe goes first, then the bool, matching (Probe, boolean).
    /// </summary>
    public void changeProbe(Probe param0, bool param1) => Tracker._changeProbe121.callVoid((JObjectInterface) this, new object[] { (object) param0, (object) param1 });

    /// <summary>
    /// The string result needs no cast.
    /// </summary>
    public string getSerialNumber() => Tracker._getSerialNumber122.callString((JObjectInterface) this, Array.Empty<object>());

    public bool admOnlyCapable() => Tracker._admOnlyCapable123.callBoolean((JObjectInterface) this, Array.Empty<object>());

    public bool targetPresent() => Tracker._targetPresent124.callBoolean((JObjectInterface) this, Array.Empty<object>());

    public bool admScanCapable() => Tracker._admScanCapable125.callBoolean((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// One bool, boxed for the (Z) descriptor.
    /// </summary>
    public void changeGestureState(bool param0) => Tracker._changeGestureState126.callVoid((JObjectInterface) this, new object[] { (object) param0 });

    public bool gesturesCapable() => Tracker._gesturesCapable127.callBoolean((JObjectInterface) this, Array.Empty<object>());

    public bool autoCompCapable() => Tracker._autoCompCapable128.callBoolean((JObjectInterface) this, Array.Empty<object>());

    public bool isFollowMeOn() => Tracker._isFollowMeOn129.callBoolean((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// Returns the untyped JObjectArray. The element type named by the Java descriptor is Alarm.
    /// </summary>
    public JObjectArray alarmHistory() => Tracker._alarmHistory130.callObjectArray((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// Casts the result to WeatherInformation.
    /// </summary>
    public WeatherInformation getWeatherInfo() => (WeatherInformation) Tracker._getWeatherInfo131.callObject((JObjectInterface) this, Array.Empty<object>());

    public bool factoryPrivilege() => Tracker._factoryPrivilege132.callBoolean((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// initializeSmart(true) uses the (Z) binding, and initializeSmart() uses the ()V one.
    /// </summary>
    public void initializeSmart(bool param0) => Tracker._initializeSmart133.callVoid((JObjectInterface) this, new object[] { (object) param0 });

    public void initializeSmart() => Tracker._initializeSmart134.callVoid((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// One bool, boxed for the (Z) descriptor.
    /// </summary>
    public void changeMotorState(bool param0) => Tracker._changeMotorState135.callVoid((JObjectInterface) this, new object[] { (object) param0 });

    public void stopMeasurePoint() => Tracker._stopMeasurePoint136.callVoid((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// Two strings in declaration order.
    /// </summary>
    public void modifyApplication(string param0, string param1) => Tracker._modifyApplication137.callVoid((JObjectInterface) this, new object[] { (object) param0, (object) param1 });

    /// <summary>
    /// Boxes the int and casts the result to ExtTempType.
    /// </summary>
    public ExtTempType externalTempType(int param0) => (ExtTempType) Tracker._externalTempType138.callObject((JObjectInterface) this, new object[] { (object) param0 });

    public void readFileAbort() => Tracker._readFileAbort139.callVoid((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// The string result is returned without a cast.
    /// </summary>
    public string getIPAddress() => Tracker._getIPAddress140.callString((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// Passes the SimplePointPairData object and casts the result to MPEResultsData.
    /// </summary>
    public MPEResultsData checkADMAgainstIFM(SimplePointPairData param0) => (MPEResultsData) Tracker._checkADMAgainstIFM141.callObject((JObjectInterface) this, new object[] { (object) param0 });

    public bool videoCapable() => Tracker._videoCapable142.callBoolean((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// Boxes the string and casts the result to ApplicationResults; since that is a class, a null
    /// result stays null through the cast.
    /// </summary>
    public ApplicationResults applicationResults(string param0) => (ApplicationResults) Tracker._applicationResults143.callObject((JObjectInterface) this, new object[] { (object) param0 });

    public void resetCameras() => Tracker._resetCameras144.callVoid((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// Int in, int out, both without conversion.
    /// </summary>
    public int batteryState(int param0) => Tracker._batteryState145.callInt((JObjectInterface) this, new object[] { (object) param0 });

    public bool adminPrivilege() => Tracker._adminPrivilege146.callBoolean((JObjectInterface) this, Array.Empty<object>());

    public bool isFollowMeCapable() => Tracker._isFollowMeCapable147.callBoolean((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// The element type named by the Java descriptor is Probe; callers receive it as a
    /// JObjectArray.
    /// </summary>
    public JObjectArray availableProbes() => Tracker._availableProbes148.callObjectArray((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// String result, no cast.
    /// </summary>
    public string probeAdapter() => Tracker._probeAdapter149.callString((JObjectInterface) this, Array.Empty<object>());

    public bool sixDofEnabled() => Tracker._sixDofEnabled150.callBoolean((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// The element type named by the Java descriptor is Status.
    /// </summary>
    public JObjectArray statusHistory() => Tracker._statusHistory151.callObjectArray((JObjectInterface) this, Array.Empty<object>());

    public bool powerButtonState() => Tracker._powerButtonState152.callBoolean((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// Int result with no argument, unlike batteryState(int).
    /// </summary>
    public int probeBatteryState() => Tracker._probeBatteryState153.callInt((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// The TargetType object is the only argument.
    /// </summary>
    public void changeTargetType(TargetType param0) => Tracker._changeTargetType154.callVoid((JObjectInterface) this, new object[] { (object) param0 });

    /// <summary>
    /// Returns the int from callInt unchanged.
    /// </summary>
    public int runAutomatedComp() => Tracker._runAutomatedComp155.callInt((JObjectInterface) this, Array.Empty<object>());

    public bool homeRequired() => Tracker._homeRequired156.callBoolean((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// Casts the result to LevelData.
    /// </summary>
    public LevelData measureLevel() => (LevelData) Tracker._measureLevel157.callObject((JObjectInterface) this, Array.Empty<object>());

    public bool sixProbe2Capable() => Tracker._sixProbe2Capable158.callBoolean((JObjectInterface) this, Array.Empty<object>());

    public bool levelCapable() => Tracker._levelCapable159.callBoolean((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// The element type named by the Java descriptor is Diagnostic.
    /// </summary>
    public JObjectArray diagnosticHistory() => Tracker._diagnosticHistory160.callObjectArray((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// Boxes the int before the AlarmType, matching the descriptor order.
    /// </summary>
    public void changeAlarmCfg(int param0, AlarmType param1) => Tracker._changeAlarmCfg161.callVoid((JObjectInterface) this, new object[] { (object) param0, (object) param1 });

    public bool standardPrivilege() => Tracker._standardPrivilege162.callBoolean((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// Six-argument overload. It uses a block body only because of its length, and behaves like the
    /// expression-bodied overloads.
    /// </summary>
    public void comboSearch(
      double param0,
      double param1,
      double param2,
      double param3,
      double param4,
      bool param5)
    {
      // Five doubles, then the bool; comboSearch(1, 2, 3, 4, 5, true) also lands here, because C#
      // converts the int literals to double before boxing.
      Tracker._comboSearch163.callVoid((JObjectInterface) this, new object[] { (object) param0, (object) param1, (object) param2, (object) param3, (object) param4, (object) param5 });
    }

    /// <summary>
    /// comboSearch() with no arguments.
    /// </summary>
    public void comboSearch() => Tracker._comboSearch164.callVoid((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// Four arguments: three doubles, then a bool.
    /// </summary>
    public void comboSearch(double param0, double param1, double param2, bool param3) => Tracker._comboSearch165.callVoid((JObjectInterface) this, new object[] { (object) param0, (object) param1, (object) param2, (object) param3 });

    /// <summary>
    /// Three arguments: two doubles, then a bool.
    /// </summary>
    public void comboSearch(double param0, double param1, bool param2) => Tracker._comboSearch166.callVoid((JObjectInterface) this, new object[] { (object) param0, (object) param1, (object) param2 });

    /// <summary>
    /// Int result, returned unchanged.
    /// </summary>
    public int connectionType() => Tracker._connectionType167.callInt((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// The Probe argument selects whose history is read; elements are ProbeCompHistoryData.
    /// </summary>
    public JObjectArray probeCompHistory(Probe param0) => Tracker._probeCompHistory168.callObjectArray((JObjectInterface) this, new object[] { (object) param0 });

    public int probeModelType() => Tracker._probeModelType169.callInt((JObjectInterface) this, Array.Empty<object>());

    public bool measureInProgress() => Tracker._measureInProgress170.callBoolean((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// One bool, boxed for setBlocking.
    /// </summary>
    public void setBlocking(bool param0) => Tracker._setBlocking171.callVoid((JObjectInterface) this, new object[] { (object) param0 });

    /// <summary>
    /// The listener object is passed as is.
    /// </summary>
    public void addConnectListener(ConnectListener param0) => Tracker._addConnectListener175.callVoid((JObjectInterface) this, new object[] { (object) param0 });

    /// <summary>
    /// Passes the BusyListener object to the remove binding.
    /// </summary>
    public void removeBusyListener(BusyListener param0) => Tracker._removeBusyListener176.callVoid((JObjectInterface) this, new object[] { (object) param0 });

    public bool getBlocking() => Tracker._getBlocking177.callBoolean((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// The AlarmListener is the only argument.
    /// </summary>
    public void addAlarmListener(AlarmListener param0) => Tracker._addAlarmListener178.callVoid((JObjectInterface) this, new object[] { (object) param0 });

    /// <summary>
    /// The BusyListener is the only argument; removeBusyListener takes the same type.
    /// </summary>
    public void addBusyListener(BusyListener param0) => Tracker._addBusyListener183.callVoid((JObjectInterface) this, new object[] { (object) param0 });

    public bool exclusiveAccessSet() => Tracker._exclusiveAccessSet186.callBoolean((JObjectInterface) this, Array.Empty<object>());

    public bool asyncStarted() => Tracker._asyncStarted187.callBoolean((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// Casts the result to LevelData, like measureLevel().
    /// </summary>
    public LevelData readBufferedLevel() => (LevelData) Tracker._readBufferedLevel188.callObject((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// The StatusListener is the only argument.
    /// </summary>
    public void addStatusListener(StatusListener param0) => Tracker._addStatusListener189.callVoid((JObjectInterface) this, new object[] { (object) param0 });

    /// <summary>
    /// No arguments and no result.
    /// </summary>
    public void setExclusiveAccess() => Tracker._setExclusiveAccess190.callVoid((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// String result, no cast.
    /// </summary>
    public string getTrackerType() => Tracker._getTrackerType192.callString((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// Returns the bool result of the abort call.
    /// </summary>
    public bool abortNoUIAAC() => Tracker._abortNoUIAAC193.callBoolean((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// The only binding created with the last argument true, and the only call made with a null
    /// receiver. The two go together: the method is bound as static, so there is no instance to
    /// pass. Turning this into an instance method means changing both the flag and the receiver.
    /// </summary>
    public static JObjectArray availableTrackers() => Tracker._availableTrackers195.callObjectArray((JObjectInterface) null, Array.Empty<object>());

    public void toggleSightOrientation() => Tracker._toggleSightOrientation196.callVoid((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// Casts the single result to MeasurePointData; the int overload below returns the array
    /// instead.
    /// </summary>
    public MeasurePointData readBkndMeasurePointData() => (MeasurePointData) Tracker._readBkndMeasurePointData197.callObject((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// The int argument is boxed as an int to match the (I) descriptor of the array-returning
    /// overload.
    /// </summary>
    public JObjectArray readBkndMeasurePointData(int param0) => Tracker._readBkndMeasurePointData198.callObjectArray((JObjectInterface) this, new object[] { (object) param0 });

    public bool targetLocationValid() => Tracker._targetLocationValid199.callBoolean((JObjectInterface) this, Array.Empty<object>());

    public bool interferometerCapable() => Tracker._interferometerCapable200.callBoolean((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// Passes the DistanceMode wrapper object as the only argument.
    /// </summary>
    public void changeDistanceMeasureMode(DistanceMode param0) => Tracker._changeDistanceMeasureMode201.callVoid((JObjectInterface) this, new object[] { (object) param0 });

    public bool backsightOrientation() => Tracker._backsightOrientation202.callBoolean((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// Casts the result to MeasurePointData.
    /// </summary>
    public MeasurePointData readMeasurePointData() => (MeasurePointData) Tracker._readMeasurePointData203.callObject((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// Array-returning overload; the no-argument form above returns a single MeasurePointData.
    /// </summary>
    public JObjectArray readMeasurePointData(int param0) => Tracker._readMeasurePointData204.callObjectArray((JObjectInterface) this, new object[] { (object) param0 });

    /// <summary>
    /// One bool, boxed for the (Z) descriptor.
    /// </summary>
    public void changeTrackingState(bool param0) => Tracker._changeTrackingState205.callVoid((JObjectInterface) this, new object[] { (object) param0 });

    /// <summary>
    /// The MeasureCfg argument is the same type startMeasurePoint takes.
    /// </summary>
    public void startBkndMeasurePoint(MeasureCfg param0) => Tracker._startBkndMeasurePoint206.callVoid((JObjectInterface) this, new object[] { (object) param0 });

    /// <summary>
    /// Void call without arguments.
    /// </summary>
    public void stopBkndMeasurePoint() => Tracker._stopBkndMeasurePoint207.callVoid((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// Casts the result to DistanceMode, a JObject subclass, so a null result stays null through
    /// the cast.
    /// </summary>
    public DistanceMode distanceMeasureMode() => (DistanceMode) Tracker._distanceMeasureMode208.callObject((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// Casts the result to MaterialTemperatureData, like readBufferedMaterialTemperature().
    /// </summary>
    public MaterialTemperatureData measureMaterialTemperature() => (MaterialTemperatureData) Tracker._measureMaterialTemperature209.callObject((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// Elements are Java strings, returned as a JObjectArray and not as string[].
    /// </summary>
    public JObjectArray availableApplications() => Tracker._availableApplications210.callObjectArray((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// Elements are Java strings, returned as a JObjectArray and not as string[].
    /// </summary>
    public JObjectArray startedApplications() => Tracker._startedApplications211.callObjectArray((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// Int result, returned unchanged.
    /// </summary>
    public int numExternalTempSensors() => Tracker._numExternalTempSensors212.callInt((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// The int goes first, then the ExtTempType object.
    /// </summary>
    public void changeExternalTempType(int param0, ExtTempType param1) => Tracker._changeExternalTempType213.callVoid((JObjectInterface) this, new object[] { (object) param0, (object) param1 });

    public bool externalTempTypeChangeable() => Tracker._externalTempTypeChangeable214.callBoolean((JObjectInterface) this, Array.Empty<object>());

    public bool isResultReportingCapable() => Tracker._isResultReportingCapable215.callBoolean((JObjectInterface) this, Array.Empty<object>());

    public bool probeCompHistoryCapable() => Tracker._probeCompHistoryCapable216.callBoolean((JObjectInterface) this, Array.Empty<object>());

    public bool isAdaptiveFilterCapable() => Tracker._isAdaptiveFilterCapable217.callBoolean((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// Same shape as checkADMAgainstIFM: one SimplePointPairData in, MPEResultsData out.
    /// </summary>
    public MPEResultsData checkAngularAccuracyError(SimplePointPairData param0) => (MPEResultsData) Tracker._checkAngularAccuracyError218.callObject((JObjectInterface) this, new object[] { (object) param0 });

    /// <summary>
    /// Int in, int out, like batteryState.
    /// </summary>
    public int batteryChargeRemaining(int param0) => Tracker._batteryChargeRemaining219.callInt((JObjectInterface) this, new object[] { (object) param0 });

    /// <summary>
    /// One bool, boxed for the (Z) descriptor.
    /// </summary>
    public void changeFollowMeState(bool param0) => Tracker._changeFollowMeState220.callVoid((JObjectInterface) this, new object[] { (object) param0 });

    public bool probeAdapterConnected() => Tracker._probeAdapterConnected221.callBoolean((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// The double from callDouble is returned as is.
    /// </summary>
    public double getFollowMeSearchRadius() => Tracker._getFollowMeSearchRadius222.callDouble((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// Boxes the string and returns the int result.
    /// </summary>
    public int applicationExitCode(string param0) => Tracker._applicationExitCode223.callInt((JObjectInterface) this, new object[] { (object) param0 });

    /// <summary>
    /// One double; changeHumidityToHardware() takes none.
    /// </summary>
    public void changeHumidityToManual(double param0) => Tracker._changeHumidityToManual224.callVoid((JObjectInterface) this, new object[] { (object) param0 });

    public bool trackerBatteryEventCapable() => Tracker._trackerBatteryEventCapable225.callBoolean((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// Void call without arguments.
    /// </summary>
    public void changeHumidityToHardware() => Tracker._changeHumidityToHardware226.callVoid((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// One bool, boxed for the (Z) descriptor.
    /// </summary>
    public void changeWirelessState(bool param0) => Tracker._changeWirelessState227.callVoid((JObjectInterface) this, new object[] { (object) param0 });

    public bool isCatEyeTargetCapable() => Tracker._isCatEyeTargetCapable228.callBoolean((JObjectInterface) this, Array.Empty<object>());

    public bool autoReconnectCapable() => Tracker._autoReconnectCapable229.callBoolean((JObjectInterface) this, Array.Empty<object>());

    public bool gestureRecognitionOn() => Tracker._gestureRecognitionOn230.callBoolean((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// One bool, boxed for the (Z) descriptor.
    /// </summary>
    public void changePowerButtonState(bool param0) => Tracker._changePowerButtonState231.callVoid((JObjectInterface) this, new object[] { (object) param0 });

    /// <summary>
    /// Int result, returned unchanged.
    /// </summary>
    public int smartWarmupWaitState() => Tracker._smartWarmupWaitState232.callInt((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// One double; changeAirPressureToHardware() takes none.
    /// </summary>
    public void changeAirPressureToManual(double param0) => Tracker._changeAirPressureToManual233.callVoid((JObjectInterface) this, new object[] { (object) param0 });

    /// <summary>
    /// One double, boxed for the (D) descriptor.
    /// </summary>
    public void changeFollowMeSearchRadius(double param0) => Tracker._changeFollowMeSearchRadius234.callVoid((JObjectInterface) this, new object[] { (object) param0 });

    /// <summary>
    /// One bool, boxed for the (Z) descriptor.
    /// </summary>
    public void changeSixDofEnableState(bool param0) => Tracker._changeSixDofEnableState235.callVoid((JObjectInterface) this, new object[] { (object) param0 });

    /// <summary>
    /// The element type named by the Java descriptor is TargetType.
    /// </summary>
    public JObjectArray availableTargetType() => Tracker._availableTargetType236.callObjectArray((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// The int argument is boxed as an int to match (I)D; the result is read as a double.
    /// </summary>
    public double measureExternalTempSensor(int param0) => Tracker._measureExternalTempSensor237.callDouble((JObjectInterface) this, new object[] { (object) param0 });

    /// <summary>
    /// The DiagnosticListener is the only argument.
    /// </summary>
    public void addDiagnosticListener(DiagnosticListener param0) => Tracker._addDiagnosticListener240.callVoid((JObjectInterface) this, new object[] { (object) param0 });

    /// <summary>
    /// Int result, returned unchanged.
    /// </summary>
    public int availableMeasurements() => Tracker._availableMeasurements241.callInt((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// Passes the AlarmListener to the remove binding.
    /// </summary>
    public void removeAlarmListener(AlarmListener param0) => Tracker._removeAlarmListener243.callVoid((JObjectInterface) this, new object[] { (object) param0 });

    /// <summary>
    /// Two strings in declaration order.
    /// </summary>
    public void startApplicationFrame(string param0, string param1) => Tracker._startApplicationFrame244.callVoid((JObjectInterface) this, new object[] { (object) param0, (object) param1 });

    /// <summary>
    /// The ProbeButtonListener is the only argument; removeProbeButtonListener takes the same type.
    /// </summary>
    public void addProbeButtonListener(ProbeButtonListener param0) => Tracker._addProbeButtonListener246.callVoid((JObjectInterface) this, new object[] { (object) param0 });

    /// <summary>
    /// The ApplicationListener is the only argument.
    /// </summary>
    public void addApplicationListener(ApplicationListener param0) => Tracker._addApplicationListener248.callVoid((JObjectInterface) this, new object[] { (object) param0 });

    /// <summary>
    /// Passes the ApplicationListener to the remove binding.
    /// </summary>
    public void removeApplicationListener(ApplicationListener param0) => Tracker._removeApplicationListener249.callVoid((JObjectInterface) this, new object[] { (object) param0 });

    /// <summary>
    /// Void call without arguments.
    /// </summary>
    public void clearExclusiveAccess() => Tracker._clearExclusiveAccess250.callVoid((JObjectInterface) this, Array.Empty<object>());

    public void removeProbeButtonListener(ProbeButtonListener param0) => Tracker._removeProbeButtonListener251.callVoid((JObjectInterface) this, new object[] { (object) param0 });

    public bool bkndMeasureInProgress() => Tracker._bkndMeasureInProgress254.callBoolean((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// Passes the MeasureDataListener to the remove binding.
    /// </summary>
    public void removeMeasureDataListener(MeasureDataListener param0) => Tracker._removeMeasureDataListener258.callVoid((JObjectInterface) this, new object[] { (object) param0 });

    /// <summary>
    /// The BkndMeasureDataListener is the only argument.
    /// </summary>
    public void addBkndMeasureDataListener(BkndMeasureDataListener param0) => Tracker._addBkndMeasureDataListener259.callVoid((JObjectInterface) this, new object[] { (object) param0 });

    /// <summary>
    /// The CommandCompleteListener is the only argument.
    /// </summary>
    public void addCommandCompleteListener(CommandCompleteListener param0) => Tracker._addCommandCompleteListener262.callVoid((JObjectInterface) this, new object[] { (object) param0 });

    /// <summary>
    /// Passes the ConnectListener to the remove binding.
    /// </summary>
    public void removeConnectListener(ConnectListener param0) => Tracker._removeConnectListener263.callVoid((JObjectInterface) this, new object[] { (object) param0 });

    public void removeDiagnosticListener(DiagnosticListener param0) => Tracker._removeDiagnosticListener264.callVoid((JObjectInterface) this, new object[] { (object) param0 });

    public void removeStatusListener(StatusListener param0) => Tracker._removeStatusListener265.callVoid((JObjectInterface) this, new object[] { (object) param0 });

    /// <summary>
    /// The MeasureDataListener is the only argument.
    /// </summary>
    public void addMeasureDataListener(MeasureDataListener param0) => Tracker._addMeasureDataListener266.callVoid((JObjectInterface) this, new object[] { (object) param0 });

    /// <summary>
    /// One bool, boxed for the (Z) descriptor.
    /// </summary>
    public void setBkndMeasureBlocking(bool param0) => Tracker._setBkndMeasureBlocking268.callVoid((JObjectInterface) this, new object[] { (object) param0 });

    /// <summary>
    /// The element type named by the Java descriptor is Alarm.
    /// </summary>
    public JObjectArray readBufferedAlarmHistory() => Tracker._readBufferedAlarmHistory269.callObjectArray((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// Passes the AvailableListener to the remove binding.
    /// </summary>
    public void removeAvailableListener(AvailableListener param0) => Tracker._removeAvailableListener270.callVoid((JObjectInterface) this, new object[] { (object) param0 });

    public bool getBkndMeasureBlocking() => Tracker._getBkndMeasureBlocking271.callBoolean((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// Int result, returned unchanged.
    /// </summary>
    public int getMeasureEventRate() => Tracker._getMeasureEventRate272.callInt((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// One int, boxed for the (I) descriptor.
    /// </summary>
    public void setBkndMeasureEventRate(int param0) => Tracker._setBkndMeasureEventRate273.callVoid((JObjectInterface) this, new object[] { (object) param0 });

    public bool busyForCurrentThread() => Tracker._busyForCurrentThread275.callBoolean((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// Passes the AvailableListener to the add binding.
    /// </summary>
    public void addAvailableListener(AvailableListener param0) => Tracker._addAvailableListener276.callVoid((JObjectInterface) this, new object[] { (object) param0 });

    /// <summary>
    /// Returns the bool result of the abort call.
    /// </summary>
    public bool abortNoUISelfCompensation() => Tracker._abortNoUISelfCompensation277.callBoolean((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// One int, boxed for the (I) descriptor.
    /// </summary>
    public void setMeasureEventRate(int param0) => Tracker._setMeasureEventRate278.callVoid((JObjectInterface) this, new object[] { (object) param0 });

    /// <summary>
    /// Void call without arguments.
    /// </summary>
    public void runNoUIQuickCompensation() => Tracker._runNoUIQuickCompensation279.callVoid((JObjectInterface) this, Array.Empty<object>());

    public void runNoUISelfCompensation() => Tracker._runNoUISelfCompensation280.callVoid((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// Int result, returned unchanged.
    /// </summary>
    public int readBufferedAutoCompResult() => Tracker._readBufferedAutoCompResult283.callInt((JObjectInterface) this, Array.Empty<object>());

    public bool abortNoUIQuickCompensation() => Tracker._abortNoUIQuickCompensation284.callBoolean((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// The number of background measurements buffered on the tracker.
    /// </summary>
    public int availableBkndMeasurements() => Tracker._availableBkndMeasurements285.callInt((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// The element type named by the Java descriptor is Status.
    /// </summary>
    public JObjectArray readBufferedStatusHistory() => Tracker._readBufferedStatusHistory286.callObjectArray((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// stopApplicationFrame(name, true) lands here; stopApplicationFrame(name) uses the
    /// one-argument binding.
    /// </summary>
    public void stopApplicationFrame(string param0, bool param1) => Tracker._stopApplicationFrame287.callVoid((JObjectInterface) this, new object[] { (object) param0, (object) param1 });

    /// <summary>
    /// One string, boxed for the (String) descriptor.
    /// </summary>
    public void stopApplicationFrame(string param0) => Tracker._stopApplicationFrame288.callVoid((JObjectInterface) this, new object[] { (object) param0 });

    public int getBkndMeasureEventRate() => Tracker._getBkndMeasureEventRate290.callInt((JObjectInterface) this, Array.Empty<object>());

    public bool didAACPassSinceInitialization() => Tracker._didAACPassSinceInitialization291.callBoolean((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// Int result with no argument.
    /// </summary>
    public int probeBatteryChargeRemaining() => Tracker._probeBatteryChargeRemaining292.callInt((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// One double; changeAirTemperatureToHardware() takes none.
    /// </summary>
    public void changeAirTemperatureToManual(double param0) => Tracker._changeAirTemperatureToManual293.callVoid((JObjectInterface) this, new object[] { (object) param0 });

    public bool isSelfCompensationNoUICapable() => Tracker._isSelfCompensationNoUICapable294.callBoolean((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// Probe and double are boxed in this order to match (Probe, D).
    /// </summary>
    public void removeCompFromProbeCompHistory(Probe param0, double param1) => Tracker._removeCompFromProbeCompHistory295.callVoid((JObjectInterface) this, new object[] { (object) param0, (object) param1 });

    /// <summary>
    /// Keeps the Java spelling, digits and underscores included.
    /// </summary>
    public bool is_7_8_WindowedSMRTargetCapable() => Tracker._is_7_8_WindowedSMRTargetCapable296.callBoolean((JObjectInterface) this, Array.Empty<object>());

    public bool wirelessStateChangeSupported() => Tracker._wirelessStateChangeSupported297.callBoolean((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// Same argument layout as removeCompFromProbeCompHistory.
    /// </summary>
    public void useCompFromProbeCompHistory(Probe param0, double param1) => Tracker._useCompFromProbeCompHistory298.callVoid((JObjectInterface) this, new object[] { (object) param0, (object) param1 });

    public void changeAirPressureToHardware() => Tracker._changeAirPressureToHardware299.callVoid((JObjectInterface) this, Array.Empty<object>());

    public bool isQuickCompensationNoUICapable() => Tracker._isQuickCompensationNoUICapable300.callBoolean((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// Void call without arguments; changeAirTemperatureToManual takes a double.
    /// </summary>
    public void changeAirTemperatureToHardware() => Tracker._changeAirTemperatureToHardware301.callVoid((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// Keeps the Java spelling, digits and underscores included.
    /// </summary>
    public bool is_1_5_WindowedSMRTargetCapable() => Tracker._is_1_5_WindowedSMRTargetCapable302.callBoolean((JObjectInterface) this, Array.Empty<object>());

    public bool probeBatteryStateChangeEventSupported() => Tracker._probeBatteryStateChangeEventSupported303.callBoolean((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// The double result is returned as is.
    /// </summary>
    public double getDelayFromPassiveToActiveFollowMe() => Tracker._getDelayFromPassiveToActiveFollowMe304.callDouble((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// One double, boxed for the (D) descriptor.
    /// </summary>
    public void setDelayFromPassiveToActiveFollowMe(double param0) => Tracker._setDelayFromPassiveToActiveFollowMe305.callVoid((JObjectInterface) this, new object[] { (object) param0 });

    /// <summary>
    /// Passes the CommandCompleteListener to the remove binding.
    /// </summary>
    public void removeCommandCompleteListener(CommandCompleteListener param0) => Tracker._removeCommandCompleteListener306.callVoid((JObjectInterface) this, new object[] { (object) param0 });

    /// <summary>
    /// Passes the BkndMeasureDataListener to the remove binding.
    /// </summary>
    public void removeBkndMeasureDataListener(BkndMeasureDataListener param0) => Tracker._removeBkndMeasureDataListener307.callVoid((JObjectInterface) this, new object[] { (object) param0 });

    public bool exclusiveAccessForCurrentThread() => Tracker._exclusiveAccessForCurrentThread310.callBoolean((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// The element type named by the Java descriptor is Diagnostic.
    /// </summary>
    public JObjectArray readBufferedDiagnosticHistory() => Tracker._readBufferedDiagnosticHistory315.callObjectArray((JObjectInterface) this, Array.Empty<object>());

    /// <summary>
    /// Five-argument wrapper. The string comes first, followed by four booleans, in the order the
    /// descriptor requires.
    /// </summary>
    public void runNoUIAACWithCompensationOption(
      string param0,
      bool param1,
      bool param2,
      bool param3,
      bool param4)
    {
      // Boxes the string first, then the four bools.
      Tracker._runNoUIAACWithCompensationOption316.callVoid((JObjectInterface) this, new object[] { (object) param0, (object) param1, (object) param2, (object) param3, (object) param4 });
    }

    /// <summary>
    /// The double from callDouble is returned with no conversion.
    /// </summary>
    public double readBufferedExternalTempSensor() => Tracker._readBufferedExternalTempSensor317.callDouble((JObjectInterface) this, Array.Empty<object>());
  }
}
