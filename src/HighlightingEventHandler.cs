/// <summary>
/// Callback type taking two booleans, a state flag and a zWrite flag.
/// </summary>
public delegate void HighlightingEventHandler(bool state, bool zWrite);
