/*
 * Runs room temperature control for each thermostat unit found in the configuration, driven by two
 * entry points that share one lock: bus object updates and a 10 s timer. Init must run first; it
 * numbers each thermostat's visible objects consecutively from its external object reference,
 * restores kept base set points and runs a first control pass. An update on a room's object
 * changes that room's state and reruns Control with no elapsed time, while the timer reruns every
 * room with the minutes elapsed, so PI integrals grow only there. Control derives mode and set
 * point, dControl computes each channel's percentage and SendOutput turns it into a bus value,
 * sending only changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

using BcuInterfacing;
using Configuration;
using FileHandling.Logging;

namespace TemperatureControl
{
    /// <summary>
    /// The room thermostats of the configuration. Each one takes the room temperature from its
    /// sensor object and its mode (comfort, stand-by, night, protection) from its mode objects,
    /// derives the set point of the mode from its base set point, and controls its heating or
    /// cooling outputs: two-point with hysteresis, or PI sent as a continuous value or switched
    /// within the output cycle. A second level switches on at the level gap beyond the set point.
    /// A changed set point is sent on the object SetPoint, a changed mode on the status feedback.
    /// The base set point received from the bus is kept in the base directory.
    /// </summary>
    public class Thermostat
    {
        /// <summary>
        /// Raised from ReportException after the failure is logged, on the bus or timer thread that
        /// failed, once the lock has been released.
        /// </summary>
        public delegate void ExceptionDelegate(Exception clException);
        public event ExceptionDelegate ExceptionOccured;

        private const string m_cstrFileNameLogFile = "Thermostat.log";
        /// <summary>
        /// Holds the base set points, keyed "BaseSetPoint" plus the room's index in m_clRooms.
        /// </summary>
        private const string m_cstrFileNameSettings = "ThermostatSettings.xml";
        /// <summary>
        /// The objects of a thermostat in the configurator's order; only the visible ones have a
        /// number.
        /// </summary>
        private static readonly string[] m_castrObjects = new string[] {
            "ModeComfort", "ModeNight", "ModeProtection", "ModeTaupunkt", "Mode",
            "OutputHeatSwitching", "OutputHeatContinuous", "OutputCoolSwitching", "OutputCoolContinuous",
            "OutputHeat2Switching", "OutputHeat2Continuous", "OutputCool2Switching", "OutputCool2Continuous",
            "BaseSetPoint", "SetPoint", "TempIntSensor", "TempExtSensor", "HeatCoolMode", "Lock2", "StatusFeedback",
            "FanOff", "FanMin", "FanMed", "FanMax", "FanContinuous", "FanAutomatic", "WaterTemperature" };
        /// <summary>
        /// Output cycle in minutes, by the configurator's OutputCycleTime.
        /// </summary>
        private static readonly int[] m_casdwCycleTimes = new int[] { 0, 1, 2, 5, 10, 15, 30, 60 };

        /// <summary>
        /// Run-time state of a thermostat; channel 0 is channel 1, channel 1 is channel 2.
        /// </summary>
        private class Room
        {
            public Configuration.Thermostat clConfiguration;
            /// <summary>
            /// Object name to bus object number, holding only the objects visible for this
            /// configuration; Send and the update handler both look objects up here.
            /// </summary>
            public Dictionary<string, byte> clObjects = new Dictionary<string, byte>();
            /// <summary>
            /// NaN until the first sensor telegram; while NaN, Control sends set point and status
            /// but drives no output.
            /// </summary>
            public double dTemperature = double.NaN;
            public double dBaseSetPoint;
            /// <summary>
            /// NaN at start so the first Control always sends the set point, since NaN compares
            /// unequal to every value.
            /// </summary>
            public double dSetPoint = double.NaN;
            /// <summary>
            /// Mode (DPT 20.102), or with single objects the states of comfort, night, protection.
            /// </summary>
            public byte bMode;
            /// <summary>
            /// Single mode object states; Control uses them only without a mode object.
            /// </summary>
            public bool boComfort;
            public bool boNight;
            public bool boProtection;
            /// <summary>
            /// Set by the object ModeTaupunkt; while set, cooling outputs are held at 0.
            /// </summary>
            public bool boDewPoint;
            /// <summary>
            /// Fixed by enHeatCool for cooling configurations; with HeatAndCool it is switched by
            /// the HeatCoolMode object or by automatic change over in Control.
            /// </summary>
            public bool boCooling;
            /// <summary>
            /// Set by Lock2; holds the second level at 0.
            /// </summary>
            public bool boLevel2Locked;
            /// <summary>
            /// PI integral part per channel in %, kept between control passes.
            /// </summary>
            public double[] adIntegral = new double[2];
            /// <summary>
            /// Last two-point state per channel; inside the hysteresis band the state is kept.
            /// </summary>
            public bool[] aboOn = new bool[2];
            /// <summary>
            /// Last byte per channel output; starts at 0xFF so that a first value other than 0xFF
            /// is always sent.
            /// </summary>
            public byte[] abSent = new byte[] { 0xFF, 0xFF };
            /// <summary>
            /// Last mode sent on StatusFeedback, with the same start value.
            /// </summary>
            public byte bStatusSent = 0xFF;
        }

        private Config m_clConfiguration;
        private BcuInterface m_clBcuInterface;
        private FileLoggerTxt m_clLogFile;
        private string m_strFileSettings;
        /// <summary>
        /// Guards m_clRooms and all room state, shared by Init, the bus handler and the timer
        /// callback.
        /// </summary>
        private object m_clLock = new object();
        private List<Room> m_clRooms = new List<Room>();
        private Timer m_clControlTimer;
        /// <summary>
        /// Time of the last control pass; the timer passes the minutes since then to Control.
        /// </summary>
        private DateTime m_stLastControl;

        public Thermostat(Config clConfiguration, BcuInterface clBcuInterface, string strDirectoryBase, LogLevel enLogLevel)
        {
            m_clConfiguration = clConfiguration;
            m_clBcuInterface = clBcuInterface;
            Directory.CreateDirectory(strDirectoryBase);
            m_clLogFile = new FileLoggerTxt(Path.Combine(strDirectoryBase, m_cstrFileNameLogFile), enLogLevel);
            m_strFileSettings = Path.Combine(strDirectoryBase, m_cstrFileNameSettings);
            // Stays stopped until Init has built the rooms.
            m_clControlTimer = new Timer(new TimerCallback(OnControlTimer), null, Timeout.Infinite, Timeout.Infinite);
            // Updates arriving before Init find no rooms and change nothing.
            m_clBcuInterface.OnObjectUpdated += m_clBcuInterface_OnObjectUpdated;
        }

        /// <summary>
        /// Reads the thermostats from the configuration, sets them to their start-up mode and the
        /// kept base set point, and starts the control every 10 s.
        /// </summary>
        public void Init()
        {
            try
            {
                lock (m_clLock)
                {
                    // Null when no file exists yet, in which case every room starts from its
                    // configured bNominalBase.
                    Dictionary<string, string> clSettings = File.Exists(m_strFileSettings) ? ThermostatSettings.clRead(m_strFileSettings) : null;
                    // Init can run again; rooms are rebuilt from scratch, dropping integrals and
                    // last-sent values.
                    m_clRooms.Clear();
                    foreach (Page clPage in m_clConfiguration.clPages)
                    {
                        foreach (InteractionUnit clUnit in clPage.clInteractionUnits)
                        {
                            Configuration.Thermostat clThermostat = clUnit as Configuration.Thermostat;
                            if (clThermostat == null)
                            {
                                continue;
                            }
                            Room clRoom = new Room();
                            clRoom.clConfiguration = clThermostat;
                            // Visible objects get consecutive numbers from the external reference
                            // in m_castrObjects order. For example, with the mode object,
                            // enHeatCool none of Cool, Cool2Level, Heat2Level or HeatAndCool,
                            // two-point switching, the internal sensor and no fan, the objects are
                            // Mode n, OutputHeatSwitching n+1, BaseSetPoint n+2, SetPoint n+3 and
                            // TempIntSensor n+4.
                            byte bObject = (byte)clThermostat.wObjectReferenceExternal;
                            foreach (string strObject in m_castrObjects)
                            {
                                if (boIsVisible(clThermostat, strObject))
                                {
                                    clRoom.clObjects[strObject] = bObject++;
                                }
                            }
                            clRoom.dBaseSetPoint = clThermostat.bNominalBase;
                            string strBaseSetPoint;
                            // The key is the room's position among the thermostats, so reordering
                            // thermostats in the configuration hands kept values to other rooms.
                            if (clSettings != null && clSettings.TryGetValue("BaseSetPoint" + m_clRooms.Count, out strBaseSetPoint))
                            {
                                clRoom.dBaseSetPoint = double.Parse(strBaseSetPoint, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            // The start-up mode goes into bMode and into the single states (1
                            // comfort, 3 night, 4 protection), so both ways of mode input start
                            // alike.
                            clRoom.bMode = clThermostat.bStartUpMode;
                            clRoom.boComfort = clRoom.bMode == 1;
                            clRoom.boNight = clRoom.bMode == 3;
                            clRoom.boProtection = clRoom.bMode == 4;
                            // With HeatAndCool, cooling starts off until it is switched.
                            clRoom.boCooling = clThermostat.enHeatCool == HeatCool.Cool || clThermostat.enHeatCool == HeatCool.Cool2Level;
                            m_clRooms.Add(clRoom);
                        }
                    }
                    m_clLogFile.WriteLine("Thermostats: " + m_clRooms.Count, LogCategory.Info);
                    // Reset before the first pass, so the first timer tick integrates only the
                    // time since now.
                    m_stLastControl = DateTime.Now;
                    foreach (Room clRoom in m_clRooms)
                    {
                        // Zero minutes: set point and status go out without growing any integral.
                        Control(clRoom, 0);
                    }
                    // First tick after 10 s, then every 10 s.
                    m_clControlTimer.Change(10000, 10000);
                }
            }
            catch (Exception clException)
            {
                ReportException(new ThermostatException("Initializing thermostat failed.", clException));
            }
        }

        /// <summary>
        /// Only objects for which this returns true get numbers in Init, so any change here shifts
        /// the numbers of all later objects. Channel 1 cools for Cool and Cool2Level. With
        /// HeatAndCool, channel 2 cools; with common mapping it has no objects, because its output
        /// goes onto channel 1's heating object.
        /// </summary>
        private static bool boIsVisible(Configuration.Thermostat clThermostat, string strObject)
        {
            HeatCool enHeatCool = clThermostat.enHeatCool;
            bool boCh1Cool = enHeatCool == HeatCool.Cool || enHeatCool == HeatCool.Cool2Level;
            HeatCoolMode enHeatMode = clThermostat.enModeCh1;
            HeatCoolMode enCoolMode = boCh1Cool ? clThermostat.enModeCh1 : clThermostat.enModeCh2;
            switch (strObject)
            {
                case "ModeComfort":
                case "ModeNight":
                case "ModeProtection":
                case "ModeTaupunkt":
                case "StatusFeedback":
                    return !clThermostat.boModeObject;
                case "Mode":
                    return clThermostat.boModeObject;
                case "OutputHeatSwitching":
                    return !boCh1Cool && boIsSwitching(enHeatMode);
                case "OutputHeatContinuous":
                    return !boCh1Cool && !boIsSwitching(enHeatMode);
                case "OutputCoolSwitching":
                case "OutputCoolContinuous":
                    // Comparing the channel's switching mode with the name leaves exactly one of
                    // each switching/continuous pair visible when the channel exists.
                    return (boCh1Cool || (enHeatCool == HeatCool.HeatAndCool && !clThermostat.boHeatCoolMappingCommon))
                        && boIsSwitching(enCoolMode) == (strObject == "OutputCoolSwitching");
                case "OutputHeat2Switching":
                case "OutputHeat2Continuous":
                    return enHeatCool == HeatCool.Heat2Level && boIsSwitching(clThermostat.enModeCh2) == (strObject == "OutputHeat2Switching");
                case "OutputCool2Switching":
                case "OutputCool2Continuous":
                    return enHeatCool == HeatCool.Cool2Level && boIsSwitching(clThermostat.enModeCh2) == (strObject == "OutputCool2Switching");
                case "TempIntSensor":
                    return !clThermostat.boExternalTempSensor;
                case "TempExtSensor":
                    return clThermostat.boExternalTempSensor;
                case "HeatCoolMode":
                    return enHeatCool == HeatCool.HeatAndCool && clThermostat.boSwitchHeatCoolObject;
                case "Lock2":
                    return enHeatCool == HeatCool.Heat2Level || enHeatCool == HeatCool.Cool2Level;
                case "WaterTemperature":
                    return clThermostat.boFanActive && clThermostat.boWarmStartByWaterTemperature;
                default:
                    // Covers BaseSetPoint and SetPoint, which always exist, and the Fan objects,
                    // which exist only with the fan active.
                    return !strObject.StartsWith("Fan") || clThermostat.boFanActive;
            }
        }

        /// <summary>
        /// True for the modes sent as a one-bit switch; the other modes go out as a continuous
        /// value.
        /// </summary>
        private static bool boIsSwitching(HeatCoolMode enMode)
        {
            return enMode == HeatCoolMode.Switching2Point || enMode == HeatCoolMode.SwitchingPI;
        }

        /// <summary>
        /// For each room, finds which of its objects has this number, applies the telegram and
        /// reruns that room's control. Rooms without the object leave through the default case.
        /// </summary>
        private void m_clBcuInterface_OnObjectUpdated(byte bObjectNumber, byte[] abObjectValue)
        {
            try
            {
                lock (m_clLock)
                {
                    foreach (Room clRoom in m_clRooms)
                    {
                        string strObject = null;
                        // Every entry is scanned; if two had the same number, the last one found
                        // wins.
                        foreach (KeyValuePair<string, byte> clObject in clRoom.clObjects)
                        {
                            if (clObject.Value == bObjectNumber)
                            {
                                strObject = clObject.Key;
                            }
                        }
                        // Bit 0 of the first byte, used by the one-bit objects.
                        bool boOn = (abObjectValue[0] & 0x01) != 0;
                        switch (strObject)
                        {
                            case "TempIntSensor":
                            case "TempExtSensor":
                                // The offset is in tenths; for example, bTempOffset 5 with
                                // decrease set turns a reading of 21.0 into 20.5.
                                double dOffset = clRoom.clConfiguration.bTempOffset / 10.0;
                                clRoom.dTemperature = dDpt9ToDouble(abObjectValue) + (clRoom.clConfiguration.boTempOffsetDecrease ? -dOffset : dOffset);
                                break;
                            case "BaseSetPoint":
                                // When receiving the base set point is not configured, continue
                                // skips logging and control for this room.
                                if (!clRoom.clConfiguration.boNominalBaseReceive)
                                {
                                    continue;
                                }
                                clRoom.dBaseSetPoint = dDpt9ToDouble(abObjectValue);
                                // Written at once so the value survives a restart; Init reads it
                                // back by room position.
                                SaveSettings();
                                break;
                            case "Mode":
                                // Raw mode byte; Control uses it only with a mode object.
                                clRoom.bMode = abObjectValue[0];
                                break;
                            case "ModeComfort":
                                clRoom.boComfort = boOn;
                                break;
                            case "ModeNight":
                                clRoom.boNight = boOn;
                                break;
                            case "ModeProtection":
                                clRoom.boProtection = boOn;
                                break;
                            case "ModeTaupunkt":
                                clRoom.boDewPoint = boOn;
                                break;
                            case "HeatCoolMode":
                                // DPT 1.100: 0 cooling, 1 heating
                                clRoom.boCooling = !boOn;
                                break;
                            case "Lock2":
                                clRoom.boLevel2Locked = boOn;
                                break;
                            default:
                                continue;
                        }
                        m_clLogFile.WriteLine("Thermostat " + clRoom.clConfiguration.strCaption + ", " + strObject + ": " + BitConverter.ToString(abObjectValue), LogCategory.Interactive);
                        // Zero minutes, because only the timer may grow the integral parts.
                        Control(clRoom, 0);
                    }
                }
            }
            catch (Exception clException)
            {
                ReportException(new ThermostatException("Processing object " + bObjectNumber + " in the thermostat failed.", clException));
            }
        }

        private void OnControlTimer(object clState)
        {
            try
            {
                lock (m_clLock)
                {
                    DateTime stNow = DateTime.Now;
                    // Measured rather than assumed to be 10 s, so late ticks integrate their real
                    // interval.
                    double dMinutes = (stNow - m_stLastControl).TotalMinutes;
                    m_stLastControl = stNow;
                    foreach (Room clRoom in m_clRooms)
                    {
                        Control(clRoom, dMinutes);
                    }
                }
            }
            catch (Exception clException)
            {
                ReportException(new ThermostatException("Controlling the room temperature failed.", clException));
            }
        }

        /// <summary>
        /// Computes mode, set point and outputs of a thermostat; dMinutes is the time since the
        /// last control, over which the integral parts grow.
        /// </summary>
        private void Control(Room clRoom, double dMinutes)
        {
            Configuration.Thermostat clConfiguration = clRoom.clConfiguration;
            byte bMode = clRoom.bMode;
            if (!clConfiguration.boModeObject)
            {
                // Protection wins over comfort, and comfort over night; with none set the mode is
                // 2, stand-by.
                bMode = (byte)(clRoom.boProtection ? 4 : clRoom.boComfort ? 1 : clRoom.boNight ? 3 : 2);
            }
            bool boHeatAndCool = clConfiguration.enHeatCool == HeatCool.HeatAndCool;
            double dHeatSetPoint;
            double dCoolSetPoint;
            double dBase = clRoom.dBaseSetPoint;
            // The dead zone separates the cooling set point from the heating one only with
            // HeatAndCool.
            double dDeadZone = boHeatAndCool ? clConfiguration.bDeadZoneHeatCool : 0;
            // For example, base 21 with stand-by heat 2, stand-by cool 2 and dead zone 2 gives 19
            // for heating and 25 for cooling; protection ignores the base.
            switch (bMode)
            {
                case 2:
                    dHeatSetPoint = dBase - clConfiguration.bNominalStandByHeat;
                    dCoolSetPoint = dBase + dDeadZone + clConfiguration.bNominalStandByCool;
                    break;
                case 3:
                    dHeatSetPoint = dBase - clConfiguration.bNominalNightHeat;
                    dCoolSetPoint = dBase + dDeadZone + clConfiguration.bNominalNightCool;
                    break;
                case 4:
                    dHeatSetPoint = clConfiguration.bFrostProtectionLevel;
                    dCoolSetPoint = clConfiguration.bHeatProtectionLevel;
                    break;
                // Mode 1 and every value other than 2, 3 and 4 use the base and the base plus the
                // dead zone.
                default:
                    dHeatSetPoint = dBase;
                    dCoolSetPoint = dBase + dDeadZone;
                    break;
            }
            double dTemperature = clRoom.dTemperature;
            // Skipped with a HeatCoolMode object, which then decides alone. Between the two set
            // points boCooling keeps its value, so the change over has a band.
            if (boHeatAndCool && !clConfiguration.boSwitchHeatCoolObject && !double.IsNaN(dTemperature))
            {
                // Automatic change over: heating below its set point, cooling above its own.
                if (dTemperature < dHeatSetPoint)
                {
                    clRoom.boCooling = false;
                }
                else if (dTemperature > dCoolSetPoint)
                {
                    clRoom.boCooling = true;
                }
            }
            double dSetPoint = clRoom.boCooling ? dCoolSetPoint : dHeatSetPoint;
            // Set point and status are sent before the temperature check, so they go out even
            // while no temperature is known.
            Send(clRoom, "SetPoint", ConversionCollection.TypeConversion.abDoubleToByteArray(dSetPoint), dSetPoint != clRoom.dSetPoint);
            clRoom.dSetPoint = dSetPoint;
            Send(clRoom, "StatusFeedback", new byte[] { bMode }, bMode != clRoom.bStatusSent);
            clRoom.bStatusSent = bMode;
            if (double.IsNaN(dTemperature))
            {
                return;
            }

            // Control deviation, positive when heating or cooling is needed.
            double dDeviation = clRoom.boCooling ? dTemperature - dSetPoint : dSetPoint - dTemperature;
            // The dew point blocks only cooling; heating continues.
            bool boBlocked = clRoom.boCooling && clRoom.boDewPoint;
            if (boHeatAndCool)
            {
                // Channel 1 heats, channel 2 cools; the one not in use is off.
                double dOutput1 = clRoom.boCooling ? 0 : dControl(clRoom, 0, clConfiguration.enModeCh1, clConfiguration.bHysteresisCh1, clConfiguration.bProportionalCh1, clConfiguration.bIntegralCh1, dDeviation, dMinutes);
                double dOutput2 = (!clRoom.boCooling || boBlocked) ? 0 : dControl(clRoom, 1, clConfiguration.enModeCh2, clConfiguration.bHysteresisCh2, clConfiguration.bProportionalCh2, clConfiguration.bIntegralCh2, dDeviation, dMinutes);
                if (clConfiguration.boHeatCoolMappingCommon)
                {
                    // One of the two results is always 0, so the maximum is the active channel's
                    // output, sent on channel 1's object.
                    SendOutput(clRoom, 0, clConfiguration.enModeCh1, Math.Max(dOutput1, dOutput2));
                }
                else
                {
                    SendOutput(clRoom, 0, clConfiguration.enModeCh1, dOutput1);
                    SendOutput(clRoom, 1, clConfiguration.enModeCh2, dOutput2);
                }
            }
            else
            {
                double dOutput1 = boBlocked ? 0 : dControl(clRoom, 0, clConfiguration.enModeCh1, clConfiguration.bHysteresisCh1, clConfiguration.bProportionalCh1, clConfiguration.bIntegralCh1, dDeviation, dMinutes);
                SendOutput(clRoom, 0, clConfiguration.enModeCh1, dOutput1);
                if (clConfiguration.enHeatCool == HeatCool.Heat2Level || clConfiguration.enHeatCool == HeatCool.Cool2Level)
                {
                    // The second level is two-point control at the level gap beyond the set point.
                    double dOutput2 = (boBlocked || clRoom.boLevel2Locked) ? 0 : dControl(clRoom, 1, HeatCoolMode.Switching2Point, clConfiguration.bHysteresisCh2, 0, 0, dDeviation - clConfiguration.bLevelGap, dMinutes);
                    // Sent on the object type of enModeCh2, so a continuous second-level object
                    // gets 0 or 100, within its limits.
                    SendOutput(clRoom, 1, clConfiguration.enModeCh2, dOutput2);
                }
            }
        }

        /// <summary>
        /// Output of a channel in %: two-point with the hysteresis around the set point, or PI
        /// with proportional band (0.1 K) and integral time (minutes, 0 = none).
        /// </summary>
        private static double dControl(Room clRoom, int iChannel, HeatCoolMode enMode, byte bHysteresis, byte bProportional, byte bIntegral, double dDeviation, double dMinutes)
        {
            if (enMode == HeatCoolMode.Switching2Point || enMode == HeatCoolMode.Continuous2Point)
            {
                // The hysteresis is in tenths and split around zero: 10 gives ±0.5, so the output
                // switches on above a deviation of 0.5, off below -0.5, and keeps its state in
                // between.
                double dHalf = bHysteresis / 20.0;
                if (dDeviation > dHalf)
                {
                    clRoom.aboOn[iChannel] = true;
                }
                else if (dDeviation < -dHalf)
                {
                    clRoom.aboOn[iChannel] = false;
                }
                return clRoom.aboOn[iChannel] ? 100 : 0;
            }
            // The band is in tenths: 20 gives 2.0, and a deviation of 0.5 then gives a
            // proportional part of 25 %.
            double dBand = bProportional / 10.0;
            // Each call adds 100·deviation·minutes/(band·integral time); for example, band 2.0,
            // integral time 30, deviation 0.5 and a 10 s tick add about 0.14 %. With integral time
            // 0 the part is neither grown nor reset.
            if (bIntegral > 0)
            {
                // The integral part is held within 0..100 %.
                clRoom.adIntegral[iChannel] = Math.Max(0, Math.Min(100, clRoom.adIntegral[iChannel] + 100 * dDeviation * dMinutes / (dBand * bIntegral)));
            }
            // A negative proportional part can pull the sum down to 0 while the integral still
            // holds its value.
            return Math.Max(0, Math.Min(100, 100 * dDeviation / dBand + clRoom.adIntegral[iChannel]));
        }

        /// <summary>
        /// Sends the output of a channel on its object: a continuous value within the channel's
        /// limits, or a switch, which for PI is on for the share of the output cycle that the
        /// output gives (without a cycle while the output is above 0). An inverted output sends
        /// the complement. Only changes are sent.
        /// </summary>
        private void SendOutput(Room clRoom, int iChannel, HeatCoolMode enMode, double dOutput)
        {
            Configuration.Thermostat clConfiguration = clRoom.clConfiguration;
            // Channel 1 cools for Cool and Cool2Level; channel 2 cools unless Heat2Level, which
            // covers HeatAndCool.
            bool boCool = (iChannel == 0) ? (clConfiguration.enHeatCool == HeatCool.Cool || clConfiguration.enHeatCool == HeatCool.Cool2Level)
                : clConfiguration.enHeatCool != HeatCool.Heat2Level;
            string strObject = "Output" + (boCool ? "Cool" : "Heat");
            // Two-level channel 2 uses the objects with 2; with HeatAndCool channel 2 uses the
            // plain cooling object, and with common mapping it has none.
            if (iChannel == 1 && clConfiguration.enHeatCool != HeatCool.HeatAndCool)
            {
                strObject += "2";
            }
            else if (iChannel == 1 && clConfiguration.boHeatCoolMappingCommon)
            {
                return;
            }
            bool boInverted = (iChannel == 0) ? clConfiguration.boOutputInvertedCh1 : clConfiguration.boOutputInvertedCh2;
            byte bValue;
            if (boIsSwitching(enMode))
            {
                strObject += "Switching";
                if (enMode == HeatCoolMode.SwitchingPI)
                {
                    // Cycle in seconds; for example, index 3 gives 300 s, and 40 % switches on
                    // while the seconds since midnight modulo 300 are below 120, so the phase
                    // follows the clock. With cycle 0 the switch is on whenever the output is
                    // above 0.
                    int sdwCycle = m_casdwCycleTimes[clConfiguration.bOutputCycleTime] * 60;
                    dOutput = (sdwCycle == 0) ? dOutput : (((DateTime.Now - DateTime.Today).TotalSeconds % sdwCycle) < sdwCycle * dOutput / 100) ? 100 : 0;
                }
                // Inversion flips the bit: on sends 0 and off sends 1.
                bValue = (byte)(((dOutput > 0) != boInverted) ? 1 : 0);
            }
            else
            {
                strObject += "Continuous";
                byte bMin = (iChannel == 0) ? clConfiguration.bOutputMinCh1 : clConfiguration.bOutputMinCh2;
                byte bMax = (iChannel == 0) ? clConfiguration.bOutputMaxCh1 : clConfiguration.bOutputMaxCh2;
                // Limits apply only to a non-zero output, so 0 stays 0; for example, limits 10..80
                // turn 5 into 10 and 95 into 80.
                if (dOutput > 0)
                {
                    dOutput = Math.Max(bMin, Math.Min(bMax, dOutput));
                }
                if (boInverted)
                {
                    dOutput = 100 - dOutput;
                }
                // DPT 5.001
                bValue = (byte)Math.Round(dOutput * 255 / 100);
            }
            Send(clRoom, strObject, new byte[] { bValue }, bValue != clRoom.abSent[iChannel]);
            // Stored even when Send skipped the value because the object is not visible.
            clRoom.abSent[iChannel] = bValue;
        }

        /// <summary>
        /// Sends a value on an object of the thermostat if it changed and the object is visible.
        /// </summary>
        private void Send(Room clRoom, string strObject, byte[] abValue, bool boChanged)
        {
            byte bObject;
            // Objects not visible for this configuration are absent from clObjects, so their
            // values are skipped without a log line.
            if (boChanged && clRoom.clObjects.TryGetValue(strObject, out bObject))
            {
                m_clLogFile.WriteLine("Thermostat " + clRoom.clConfiguration.strCaption + ", " + strObject + " sent: " + BitConverter.ToString(abValue), LogCategory.Interactive);
                m_clBcuInterface.WriteObjectValue(bObject, abValue);
            }
        }

        /// <summary>
        /// Writes every room's base set point under its index, matching the keys Init reads; runs
        /// under the lock from the update handler.
        /// </summary>
        private void SaveSettings()
        {
            Dictionary<string, string> clSettings = new Dictionary<string, string>();
            for (int i = 0; i < m_clRooms.Count; i++)
            {
                clSettings["BaseSetPoint" + i] = m_clRooms[i].dBaseSetPoint.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            ThermostatSettings.Write(m_strFileSettings, clSettings);
        }

        /// <summary>
        /// DPT 9 two-byte float to a number.
        /// </summary>
        private static double dDpt9ToDouble(byte[] abValue)
        {
            // The value is 0.01·mantissa·2^exponent, with the sign in bit 7, the exponent in bits
            // 3..6 and the mantissa in the low 3 bits plus the second byte. For example, 0x0C 0x1A
            // has exponent 1 and mantissa 1050, giving 21.0.
            int sdwMantissa = ((abValue[0] & 0x07) << 8) | abValue[1];
            if ((abValue[0] & 0x80) != 0)
            {
                // With the sign set, the 11 bits are two's complement; for example, 0x87 0xFF
                // gives 2047 - 2048 = -1, so -0.01.
                sdwMantissa -= 2048;
            }
            return 0.01 * sdwMantissa * (1 << ((abValue[0] >> 3) & 0x0F));
        }

        /// <summary>
        /// Logs the failure, then raises ExceptionOccured if anyone subscribed.
        /// </summary>
        private void ReportException(Exception clException)
        {
            m_clLogFile.WriteLine(clException.ToString(), LogCategory.Error);
            if (ExceptionOccured != null)
            {
                ExceptionOccured(clException);
            }
        }
    }
}
