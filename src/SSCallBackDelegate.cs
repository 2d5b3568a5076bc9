/// <summary>
/// Callback type that is handed an SSController instance when invoked.
/// </summary>
public delegate void SSCallBackDelegate( SSController ctrl );
