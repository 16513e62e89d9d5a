// Saved as ints: 0 is unlocked.
public enum StatusLevel { Unlock = 0, Lock = 1 }
