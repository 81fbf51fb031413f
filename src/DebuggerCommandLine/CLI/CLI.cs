using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Lorrorio.Unity.Debugger
{
    public static class CLI
    {
        public delegate string CommandDelegate(string[] argv);

        private class Command
        {
            public CommandDelegate function;
            public string help;
            public MemberInfo member;
        }

        private static Dictionary<string, Command> _commands = new Dictionary<string, Command>();
        private static List<string> _commandNames = new List<string>();

        public static List<string> Commands { get { return _commandNames; } }

        // Registers every static method marked CLICommand and every static property marked CLIProperty (getter and/or setter).
        public static void Init()
        {
            const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (Type type in Assembly.Load("Assembly-CSharp").GetTypes())
            {
                foreach (MethodInfo method in type.GetMethods(flags))
                {
                    CLICommandAttribute command = Attribute.GetCustomAttribute(method, typeof(CLICommandAttribute), true) as CLICommandAttribute;
                    if (command != null)
                    {
                        RegisterCommand(command.Name, (CommandDelegate)Delegate.CreateDelegate(typeof(CommandDelegate), method), command.Help, method);
                    }
                }

                foreach (PropertyInfo prop in type.GetProperties(flags))
                {
                    CLIPropertyAttribute property = Attribute.GetCustomAttribute(prop, typeof(CLIPropertyAttribute), true) as CLIPropertyAttribute;
                    if (property != null && property.HasGetter)
                    {
                        RegisterCommand(property.GetInvocation, CLIAutoCommands.DefaultGetterCommand(prop, null), property.GetterHelp, prop);
                    }
                    if (property != null && property.HasSetter && SetterCommand(prop) != null)
                    {
                        RegisterCommand(property.SetInvocation, SetterCommand(prop), property.SetterHelp, prop);
                    }
                }
            }
        }

        private static CommandDelegate SetterCommand(PropertyInfo prop)
        {
            Type type = prop.PropertyType;
            if (type == typeof(int)) return CLIAutoCommands.IntSetterCommand(prop, null);
            if (type == typeof(long)) return CLIAutoCommands.LongSetterCommand(prop, null);
            if (type == typeof(float)) return CLIAutoCommands.FloatSetterCommand(prop, null);
            if (type == typeof(double)) return CLIAutoCommands.DoubleSetterCommand(prop, null);
            if (type == typeof(string)) return CLIAutoCommands.StringSetterCommand(prop, null);
            if (type == typeof(bool)) return CLIAutoCommands.BoolSetterCommand(prop, null);
            return null;
        }

        public static void RegisterCommand(string name, CommandDelegate function, string help, MemberInfo member)
        {
            if (!_commands.ContainsKey(name))
            {
                _commandNames.Add(name);
                _commandNames.Sort(string.CompareOrdinal);
            }
            _commands[name] = new Command { function = function, help = help, member = member };
        }

        public static void UnregisterCommand(string name)
        {
            if (_commands.Remove(name))
            {
                _commandNames.Remove(name);
            }
        }

        // Runs each command of a line ("cmd arg; cmd arg") and shows its answer in the log.
        public static void Execute(string input)
        {
            string[] commands = input.Split(';');
            for (int i = 0; i < commands.Length; i++)
            {
                string[] argv = commands[i].Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (argv.Length == 0)
                {
                    continue;
                }

                Command command;
                if (!_commands.TryGetValue(argv[0], out command))
                {
                    Debug.LogWarning(string.Format("Unknown command '{0}'", argv[0]));
                    continue;
                }

                string output = command.function(argv);
                if (!string.IsNullOrEmpty(output))
                {
                    Debug.Log(output);
                }
            }
        }
    }
}
