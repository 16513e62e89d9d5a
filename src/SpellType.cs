/// <summary>
/// Twelve spell kinds: death, size and speed changes, extra or stronger balls, laser, freeze zone.
/// </summary>
public enum SpellType { Death, IncrSize, DecrSize, Magnit, Laser, DoubleBall, TrippleBall, BigBall, PowerBall, SpeedUp, SpeedDown, FreezeZone }
