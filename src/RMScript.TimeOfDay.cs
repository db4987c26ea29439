#pragma warning disable 162

public partial class RMScript : RandomMap
{
    // different time of days
    public enum timeOfDay
    {
        eTimeOfDayMorning,
        eTimeOfDayNoon,
        eTimeOfDayAfternoon,
        eTimeOfDayEvening,
        eTimeOfDayRandom,
        /// <summary>
        /// Count of the entries above, Random included; keep it last.
        /// </summary>
        eNumTimesOfDay,
    };

#pragma warning restore 162
} // end of RMScript class
