// Stand-in for the device clock. The scripts read DateTime.Now; on a phone that clock runs with the
// frames, but here the player simulates game time far faster than real time. This DateTime (it
// takes the place of System.DateTime for the game's scripts, which live in the global namespace)
// starts at the real time of start-up and moves on with the frames only. Like a device clock it
// never goes back: the time it has reached is kept with the saved prefs, and a start goes on from it
// when it is later than the real time.
public struct DateTime
{
    static System.DateTime startUp = System.DateTime.Now;
    readonly System.DateTime value;

    public DateTime(System.DateTime value) { this.value = value; }

    public static DateTime Now { get { return startUp.AddSeconds(UnityEngine.Engine.Clock); } }

    /// <summary>At start-up, as the saved prefs are read: the later of the real time and the time reached (round-trip form).</summary>
    internal static void Resume(string reached)
    {
        startUp = System.DateTime.Now;
        if (System.DateTime.TryParse(reached, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.RoundtripKind, out System.DateTime saved) && saved > startUp)
        {
            startUp = saved;
        }
        startUp = startUp.AddSeconds(-UnityEngine.Engine.Clock);
    }

    public DateTime AddSeconds(double value) { return this.value.AddSeconds(value); }
    public DateTime AddHours(double value) { return this.value.AddHours(value); }
    public DateTime AddDays(double value) { return this.value.AddDays(value); }
    public System.TimeSpan Subtract(DateTime other) { return value - other.value; }

    public static implicit operator DateTime(System.DateTime value) { return new DateTime(value); }
    public static implicit operator System.DateTime(DateTime time) { return time.value; }
    public static bool operator >(DateTime a, DateTime b) { return a.value > b.value; }
    public static bool operator <(DateTime a, DateTime b) { return a.value < b.value; }

    public override string ToString() { return value.ToString(); }
    public string ToString(string format, System.IFormatProvider provider) { return value.ToString(format, provider); }
}
