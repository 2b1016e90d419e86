/*
 * Looks up the non-public System.GC.SetLOHCompactionMode once, on first use of the class, and
 * wraps a call to it in a dynamic method. That method returns whether the lookup succeeded.
 * EnableOnNextGc invokes it and then forces a garbage collection.
 */
namespace Siemens.Automation.Basics.Performance
{
    using Siemens.Automation.ComponentContracts;
    using System;
    using System.Reflection;
    using System.Reflection.Emit;

    #region Class LOHCompaction

    internal static class LOHCompaction
    {
        private static readonly DynamicMethod s_LOHCompactionMethod = CreateLOHCompactionMethod();

        private static DynamicMethod CreateLOHCompactionMethod()
        {
            var setLOHCompactionMethod =
                Assembly.Load("mscorlib")
                        .GetType("System.GC")
                        .GetMethod("SetLOHCompactionMode", BindingFlags.Static | BindingFlags.NonPublic);

            // The last argument skips visibility checks, which lets the emitted IL call the
            // non-public GC method.
            var dynamicMethod = new DynamicMethod("__LOHCompaction", typeof (bool), null, true);
            var generator = dynamicMethod.GetILGenerator();

            if (setLOHCompactionMethod != null)
            {
                // Pushes 2 as the argument and calls the setter, then pushes 1 so the method
                // returns true. Without the setter, only 0 (false) is returned.
                generator.Emit(OpCodes.Ldc_I4_2);
                generator.EmitCall(OpCodes.Call, setLOHCompactionMethod, null);
                generator.Emit(OpCodes.Ldc_I4_1);
            }
            else
            {
                generator.Emit(OpCodes.Ldc_I4_0);
            }

            generator.Emit(OpCodes.Ret);

            return dynamicMethod;
        }

        internal static bool EnableOnNextGc()
        {
            // Invoke returns the bool boxed, hence the cast. Collect runs whether or not the
            // setter was found.
            bool isSet = (bool) s_LOHCompactionMethod.Invoke(null, null);

            GC.Collect();

            return isSet;
        }
    }

    #endregion class LOHCompaction
}
