using System.Collections.Generic;

namespace Lorrorio.Unity.Debugger
{
    public interface ICommandLine
    {
        List<string> History { get; }
        List<string> Commands { get; }

        void Execute(string arguments);
    }
}
