using System.Collections.Generic;

namespace Lorrorio.Unity.Debugger {
    public interface IConsole {
        List<IConsoleEvent> Events { get; }

        void Log(IConsoleEvent consoleEvent);
        void Log(string message);
        void Clear();
    }
}
