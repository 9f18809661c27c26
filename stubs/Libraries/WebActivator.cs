// Stand-in for WebActivator (not served): the PreApplicationStartMethodAttribute that marks a start method,
// and ActivationManager, which ASP.NET runs before the application starts and which runs every marked method.
using System;
using System.Reflection;
using System.Web.Compilation;

[assembly: System.Web.PreApplicationStartMethod(typeof(WebActivator.ActivationManager), "Run")]

namespace WebActivator
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class PreApplicationStartMethodAttribute : Attribute
    {
        private readonly Type _type;
        private readonly string _methodName;

        public PreApplicationStartMethodAttribute(Type type, string methodName)
        {
            _type = type;
            _methodName = methodName;
        }

        /// <summary>
        /// Calls the marked static method
        /// </summary>
        public void InvokeMethod()
        {
            _type.GetMethod(_methodName, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, null);
        }
    }

    public static class ActivationManager
    {
        /// <summary>
        /// Runs the start methods marked in the application's assemblies
        /// </summary>
        public static void Run()
        {
            foreach (Assembly assembly in BuildManager.GetReferencedAssemblies())
            {
                foreach (PreApplicationStartMethodAttribute attribute in assembly.GetCustomAttributes(typeof(PreApplicationStartMethodAttribute), false))
                {
                    attribute.InvokeMethod();
                }
            }
        }
    }
}
