// Stand-in for the JNI bridge that 001 calls (not served): picks the Java side's constructor or
// method that a JNI descriptor such as "(Ljava/lang/String;I)V" names.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace VELNONOR.JNI
{
    internal static class Descriptor
    {
        internal static ConstructorInfo FindConstructor(Type cls, string sig)
        {
            var args = Arguments(sig);
            return cls.GetConstructors().FirstOrDefault(c => Matches(c.GetParameters(), args));
        }

        internal static MethodInfo FindMethod(Type cls, string name, string sig, bool isStatic)
        {
            var args = Arguments(sig);
            var flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            // Unlike JNI, the return type after ')' is not compared; the first public method
            // passing Matches is taken.
            return cls.GetMethods(flags).FirstOrDefault(m => m.Name == name && Matches(m.GetParameters(), args));
        }

        /// <summary>The argument types of a descriptor, one token each ("I", "Ljava/lang/String;", "[B").</summary>
        private static List<string> Arguments(string sig)
        {
            var args = new List<string>();
            int i = 1;
            while (sig[i] != ')')
            {
                int start = i;
                while (sig[i] == '[') i++;
                i = sig[i] == 'L' ? sig.IndexOf(';', i) + 1 : i + 1;
                args.Add(sig.Substring(start, i - start));
            }
            return args;
        }

        private static bool Matches(ParameterInfo[] parameters, List<string> args)
        {
            if (parameters.Length != args.Count)
                return false;
            for (int i = 0; i < args.Count; i++)
            {
                Type p = parameters[i].ParameterType;
                // Unlike JNI, a class token other than String accepts any non-string reference
                // type, an array token any array.
                bool ok = args[i] switch
                {
                    "Z" => p == typeof(bool),
                    "B" => p == typeof(byte),
                    "C" => p == typeof(char),
                    "S" => p == typeof(short),
                    "I" => p == typeof(int),
                    "J" => p == typeof(long),
                    "F" => p == typeof(float),
                    "D" => p == typeof(double),
                    "Ljava/lang/String;" => p == typeof(string),
                    _ => args[i][0] == '[' ? p.IsArray : !p.IsValueType && p != typeof(string),
                };
                if (!ok)
                    return false;
            }
            return true;
        }
    }
}
