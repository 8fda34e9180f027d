/*
 * Declares delegate shapes for native JNI callbacks, each taking the JNI environment and class
 * handles first.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

/// <summary>
/// Name letters follow the signature, with P and L as IntPtr, Z as bool, and V as void.
/// </summary>
internal delegate void _JniMarshal_PPZ_V (IntPtr jnienv, IntPtr klass, bool p0);
internal delegate IntPtr _JniMarshal_PP_L (IntPtr jnienv, IntPtr klass);
internal delegate bool _JniMarshal_PP_Z (IntPtr jnienv, IntPtr klass);
internal delegate IntPtr _JniMarshal_PPL_L (IntPtr jnienv, IntPtr klass, IntPtr p0);
