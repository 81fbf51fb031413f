namespace Lorrorio.Unity.Debugger {
    // The first five are Unity's LogType, which Unity's log messages are cast from.
    public enum ConsoleEventType {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4,
        Info,
        Debug,
        Input,
        Output,
        Local
    }
}
