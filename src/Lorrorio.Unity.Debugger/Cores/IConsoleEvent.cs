namespace Lorrorio.Unity.Debugger {
    public interface IConsoleEvent {
        string Message { get; }
        string MessageShort { get; }
        string StackTrace { get; }
        ConsoleEventType Type { get; }
        bool ShowStackTrace { get; set; }
    }
}
