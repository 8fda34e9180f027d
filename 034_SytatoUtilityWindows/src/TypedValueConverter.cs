/*
 * Builds an IValueConverter from one or two delegates, so bindings can convert values without a
 * dedicated converter class. Each Create overload picks one of two private classes, with or
 * without a typed converter parameter. These classes forward Convert and ConvertBack to the stored
 * delegates on top of TypedValueConverterBase. When no back delegate is given, ConvertBack keeps
 * the base class's behaviour.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Sytato.Utility.Windows
{
    public static class TypedValueConverter
    {
        /// <summary>
        /// Forwards the typed conversion hooks of its base class to the delegates passed in.
        /// </summary>
        sealed class Converter<TSource, TTarget> : TypedValueConverterBase<TSource, TTarget>
        {
            readonly Func<TSource, TTarget> m_fnConvert;
            readonly Func<TTarget, TSource> m_fnConvertBack;

            public Converter(Func<TSource, TTarget> fnConvert)
            {
                // Null delegates fail when the converter is created rather than at the first
                // binding update.
                if (fnConvert == null)
                {
                    throw new ArgumentNullException("fnConvert");
                }

                m_fnConvert = fnConvert;
                // A delegate made from base.ConvertBack calls the base implementation directly,
                // not this override. ConvertBack here therefore reaches the base behaviour instead
                // of calling itself forever.
                m_fnConvertBack = base.ConvertBack;
            }

            public Converter(Func<TSource, TTarget> fnConvert, Func<TTarget, TSource> fnConvertBack)
            {
                if (fnConvert == null)
                {
                    throw new ArgumentNullException("fnConvert");
                }

                if (fnConvertBack == null)
                {
                    throw new ArgumentNullException("fnConvertBack");
                }

                m_fnConvert = fnConvert;
                m_fnConvertBack = fnConvertBack;
            }

            protected override TTarget Convert(TSource source)
            {
                return m_fnConvert(source);
            }

            protected override TSource ConvertBack(TTarget target)
            {
                return m_fnConvertBack(target);
            }
        }

        /// <summary>
        /// Does the same forwarding, and hands the binding's converter parameter to both delegates
        /// as a TParameter.
        /// </summary>
        sealed class Converter<TSource, TTarget, TParameter> : TypedValueConverterBase<TSource, TTarget, TParameter>
        {
            readonly Func<TSource, TParameter, TTarget> m_fnConvert;
            readonly Func<TTarget, TParameter, TSource> m_fnConvertBack;

            public Converter(Func<TSource, TParameter, TTarget> fnConvert)
            {
                if (fnConvert == null)
                {
                    throw new ArgumentNullException("fnConvert");
                }

                m_fnConvert = fnConvert;
                // Uses the same base-bound delegate as the two-type converter, which keeps the
                // base class's ConvertBack.
                m_fnConvertBack = base.ConvertBack;
            }

            public Converter(Func<TSource, TParameter, TTarget> fnConvert, Func<TTarget, TParameter, TSource> fnConvertBack)
            {
                if (fnConvert == null)
                {
                    throw new ArgumentNullException("fnConvert");
                }

                if (fnConvertBack == null)
                {
                    throw new ArgumentNullException("fnConvertBack");
                }

                m_fnConvert = fnConvert;
                m_fnConvertBack = fnConvertBack;
            }

            protected override TTarget Convert(TSource source, TParameter parameter)
            {
                return m_fnConvert(source, parameter);
            }

            protected override TSource ConvertBack(TTarget target, TParameter parameter)
            {
                return m_fnConvertBack(target, parameter);
            }
        }

        /// <summary>
        /// Convert-only factory; the result keeps the base class's ConvertBack.
        /// </summary>
        public static IValueConverter Create<TSource, TTarget>(Func<TSource, TTarget> fnConvert)
        {
            return new Converter<TSource, TTarget>(fnConvert);
        }

        public static IValueConverter Create<TSource, TTarget>(Func<TSource, TTarget> fnConvert, Func<TTarget, TSource> fnConvertBack)
        {
            return new Converter<TSource, TTarget>(fnConvert, fnConvertBack);
        }

        /// <summary>
        /// Variant whose delegate also receives the converter parameter.
        /// </summary>
        public static IValueConverter Create<TSource, TTarget, TParameter>(Func<TSource, TParameter, TTarget> fnConvert)
        {
            return new Converter<TSource, TTarget, TParameter>(fnConvert);
        }

        public static IValueConverter Create<TSource, TTarget, TParameter>(Func<TSource, TParameter, TTarget> fnConvert, Func<TTarget, TParameter, TSource> fnConvertBack)
        {
            return new Converter<TSource, TTarget, TParameter>(fnConvert, fnConvertBack);
        }
    }
}
