namespace Configuration
{
    /// <summary>
    /// The room thermostat of a thermostat page. Channel 1 heats, or cools for Cool and
    /// Cool2Level; channel 2 is the second level, or cooling for HeatAndCool. Temperatures are in
    /// °C, differences in K unless noted. wObjectReferenceExternal is the first of its visible
    /// objects, in the configurator's order.
    /// </summary>
    public class Thermostat : InteractionUnit
    {
        public HeatCool enHeatCool;
        public HeatCoolMode enModeCh1;
        public HeatCoolMode enModeCh2;
        /// <summary>
        /// PI parameters: proportional band in 0.1 K, integral time in minutes; hysteresis of a
        /// two-point control in 0.1 K.
        /// </summary>
        public byte bProportionalCh1;
        public byte bIntegralCh1;
        public byte bHysteresisCh1;
        public byte bProportionalCh2;
        public byte bIntegralCh2;
        public byte bHysteresisCh2;
        /// <summary>
        /// Comfort set point for heating.
        /// </summary>
        public byte bNominalBase;
        public byte bNominalStandByHeat;
        public byte bNominalStandByCool;
        public byte bNominalNightHeat;
        public byte bNominalNightCool;
        public byte bFrostProtectionLevel;
        public byte bHeatProtectionLevel;
        /// <summary>
        /// Comfort set point for cooling above the one for heating.
        /// </summary>
        public byte bDeadZoneHeatCool;
        /// <summary>
        /// Distance of the second level below (heating) or above (cooling) the set point.
        /// </summary>
        public byte bLevelGap;
        /// <summary>
        /// True: the mode is one KNX mode object; false: the objects comfort, night, protection,
        /// dew point and a status feedback.
        /// </summary>
        public bool boModeObject;
        /// <summary>
        /// True: heating and cooling share the heating output objects.
        /// </summary>
        public bool boHeatCoolMappingCommon;
        /// <summary>
        /// True: an object switches between heating and cooling; false: automatic.
        /// </summary>
        public bool boSwitchHeatCoolObject;
        /// <summary>
        /// Mode after start (DPT 20.102: 1 comfort, 2 stand-by, 3 night, 4 protection).
        /// </summary>
        public byte bStartUpMode;
        public bool boExternalTempSensor;
        /// <summary>
        /// Correction of the measured temperature in 0.1 K, subtracted if boTempOffsetDecrease.
        /// </summary>
        public byte bTempOffset;
        public bool boTempOffsetDecrease;
        public bool boNominalBaseReceive;
        public bool boOutputInvertedCh1;
        public bool boOutputInvertedCh2;
        /// <summary>
        /// Cycle of a switching PI output (configurator's OutputCycleTime: 0 inactive, 1 = 1,
        /// 2 = 2, 3 = 5, 4 = 10, 5 = 15, 6 = 30, 7 = 60 minutes).
        /// </summary>
        public byte bOutputCycleTime;
        /// <summary>
        /// Limits of a continuous output in %.
        /// </summary>
        public byte bOutputMinCh1;
        public byte bOutputMaxCh1;
        public byte bOutputMinCh2;
        public byte bOutputMaxCh2;
        /// <summary>
        /// Only for numbering the objects: the fan objects and the water temperature object are
        /// visible with these.
        /// </summary>
        public bool boFanActive;
        public bool boWarmStartByWaterTemperature;
    }
}
