/// <summary>
/// Callback that takes any number of untyped arguments, passed as one object array.
/// </summary>
public delegate void Callback(params object[] args);
