/// <summary>
/// Delegate type for a method that takes no arguments and returns nothing.
/// </summary>
public delegate void ButtonCloseEventHandler();
