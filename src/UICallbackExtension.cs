/*
 * Adds chainable UICallback extensions that call its methods by name through reflection and pass
 * along the given Action. OnStart, OnMiddle and OnComplete return the same instance, and Start
 * ends the chain.
 */
using System;
using UnityEngine;

namespace Quanenex
{
    public static class UICallbackExtension
    {
        private static Action onCompleteAction;

        public static UICallback OnComplete(this UICallback u, Action action)
        {
            InvokeMethode(u, "AddOnCompleteAction", action);
            return u;
        }

        public static UICallback OnStart(this UICallback u, Action action)
        {
            InvokeMethode(u, "AddOnStartAction", action);
            return u;
        }

        public static UICallback OnMiddle(this UICallback u, Action action)
        {
            InvokeMethode(u, "AddOnMiddleAction", action);
            return u;
        }

        public static void Start(this UICallback u)
        {
            InvokeMethode(u, "StartFunction", null);
        }

        public static void InvokeMethode<T>(T obj, string methodName, Action action)
        {
            // GetMethod returns null when the runtime type has no such instance method, and Invoke
            // then throws. It throws AmbiguousMatchException when several overloads share the
            // name.
            var method = obj.GetType().GetMethod(methodName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

            // A null action invokes the method with no arguments, which fits the parameterless
            // StartFunction call.
            if (action != null)
                method.Invoke(obj, new object[] { action });
            else
                method.Invoke(obj, null);
        }
    }
}
