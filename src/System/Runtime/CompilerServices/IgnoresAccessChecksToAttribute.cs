/*
 * Declares a repeatable assembly attribute taking one assembly name and storing nothing.
 */
using System;
namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    sealed class IgnoresAccessChecksToAttribute : Attribute
    {
        internal IgnoresAccessChecksToAttribute(string assemblyName) {}
    }
}
