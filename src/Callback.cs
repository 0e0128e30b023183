/// <summary>
/// The game's delegates: a call with no argument, with one argument, and one that returns a value.
/// </summary>
public delegate void Callback();
public delegate void Callback<T>(T i_Arg);
public delegate T CallbackReturn<T>();
