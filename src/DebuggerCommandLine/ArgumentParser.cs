using System;
using System.Collections.Generic;
using System.Globalization;

namespace Lorrorio.Unity.Debugger
{
    public class ArgumentParser
    {
        private List<string> _args = new List<string>();
        private Dictionary<string, bool> _flags = new Dictionary<string, bool>();

        public void AddFlag(string flag)
        {
            _flags[flag] = false;
        }

        public void ParseArgs(string[] argv)
        {
            _args = new List<string>(argv);
            for (int i = 0; i < argv.Length; i++)
            {
                if (_flags.ContainsKey(argv[i]))
                {
                    _flags[argv[i]] = true;
                }
            }
        }

        public bool GetFlag(string flag)
        {
            bool set;
            return _flags.TryGetValue(flag, out set) && set;
        }

        public bool TryGetValAt<T>(int pos, out T val)
        {
            val = default(T);
            if (pos < 0 || pos >= _args.Count)
            {
                return false;
            }

            try
            {
                val = (T)Convert.ChangeType(_args[pos], typeof(T), CultureInfo.InvariantCulture);
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
            catch (OverflowException)
            {
                return false;
            }
        }
    }
}
