/// <summary>
/// Handler taking a sender and System.EventArgs, the usual .NET event handler shape.
/// </summary>
public delegate void CommonEventHandler(object sender, System.EventArgs e); //事件
