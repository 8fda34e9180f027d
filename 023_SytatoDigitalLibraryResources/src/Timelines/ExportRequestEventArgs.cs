using System;

namespace Sytato.DigitalLibrary.Resources.Timelines{// <summary>Timeline to publication export request event arguments.</summary>
/// <summary>
/// Handlers set CanExport; the raiser reads it afterwards, and it starts false.
/// </summary>
public sealed class ExportRequestEventArgs:EventArgs{// <summary>Constructor.</summary>
public ExportRequestEventArgs(){}// <summary>Whether the underlying resource supports export.</summary>
public bool CanExport{get;set;}}}
