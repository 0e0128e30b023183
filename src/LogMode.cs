/// <summary>
/// Bit flags that select log outputs; Both sets Console and OnScreen together.
/// </summary>
[System.Flags]
public enum LogMode {
  None        = 0,
  Console     = 1 << 0,
  OnScreen    = 1 << 1,
  Both        = Console | OnScreen
}
