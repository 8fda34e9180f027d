using System;

namespace Sytato.DigitalLibrary.Documents
{
	/// <summary>
	/// Marks a constructor that is meant to be called only by the named factory method.
	/// </summary>
	[AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method, AllowMultiple = true)]
	public sealed class FactoryUseAttribute : Attribute
	{
		public FactoryUseAttribute(string factory)
		{
			Factory = factory;
		}

		/// <summary>
		/// The factory method, e.g. "DocumentManager.OpenDocument(String)".
		/// </summary>
		public string Factory { get; }
	}
}
