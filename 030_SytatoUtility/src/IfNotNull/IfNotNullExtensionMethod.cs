using System;

namespace Sytato.Utility.IfNotNull
{
    ///<summary>
    /// A generic way to provide safe navigation of a reference and value types as inputs.
    ///</summary>
    public static class IfNotNullExtensionMethod
    {

        /// <summary>
        /// Applies and function which takes the reference non null parameter and returns result if the reference is not null
        /// </summary>
        /// <param name="t"> A non null reference - this check is done for you.</param>
        /// <param name="fn"> A function which takes a non-null refernce type input as a parameter and returns a type</param>
        /// <typeparam name="TInput"> the type of the arg you'd like to make the argument for the fn</typeparam>
        /// <typeparam name="TOutput"> the type of the result you'd like to return</typeparam>
        /// <returns> the result of the applied fn</returns>
        public static TOutput IfNotNull<TInput, TOutput>(this TInput t, Func<TInput, TOutput> fn)
            where TInput : class
        {
            // A null input never reaches fn; the caller gets default(TOutput), which is null for
            // reference results and zero or false for value results.
            return t == null ? default(TOutput) : fn(t);
        }

        /// <summary>
        /// Applies and function which takes the value type non null parameter and returns result if it has a value.
        /// </summary>
        /// <param name="t"> A value type - this check is done for you.</param>
        /// <param name="fn"> A function which takes a type as its input and returns a type</param>
        /// <typeparam name="TInput"> the type of the arg you'd like to make the argument for the fn</typeparam>
        /// <typeparam name="TOutput"> the type of the result you'd like to return</typeparam>
        /// <returns> the result of the applied fn</returns>
        /// <summary>
        /// The function's result for a non-null reference, otherwise the default value given.
        /// </summary>
        public static TOutput IfNotNull<TInput, TOutput>(this TInput t, Func<TInput, TOutput> fn, TOutput defaultValue)
            where TInput : class
        {
            return t == null ? defaultValue : fn(t);
        }

        /// <summary>
        /// The function's result for a non-null reference, otherwise the default function's result.
        /// </summary>
        public static TOutput IfNotNull<TInput, TOutput>(this TInput t, Func<TInput, TOutput> fn, Func<TOutput> fnDefault)
            where TInput : class
        {
            return t == null ? fnDefault() : fn(t);
        }

        public static TOutput IfNotNull<TInput, TOutput>(this TInput? t, Func<TInput, TOutput> fn)
            where TInput : struct
        {
            // Nullable overload: an empty value returns default(TOutput), so a result of zero can
            // mean either no input or a real zero from fn.
            return !t.HasValue ? default(TOutput) : fn(t.Value);
        }

        /// <summary>
        /// Applies and void function which takes the reference non null parameter and executes actions if the reference is not null.
        /// </summary>
        /// <param name="t"> A non null reference - this check is done for you.</param>
        /// <param name="fn"> A void function which takes a non-null reference type input as a parameter</param>
        /// <typeparam name="TInput">the type of the arg you'd like to make the argument the output</typeparam>
        public static void IfNotNull<TInput>(this TInput t, Action<TInput> fn)
            where TInput : class
        {
            // When t is null nothing runs and nothing is thrown; fn itself is not checked for
            // null.
            if (t != null)
            {
                fn(t);
            }
        }
    }
}
