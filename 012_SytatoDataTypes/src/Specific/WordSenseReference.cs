using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

using Sytato.Utility;

namespace Sytato.DataTypes.Specific
{
	/// <summary>
	/// References a lexical word sense.
	/// </summary>
	[Serializable]
	[ObjectiveCVisible]
	public sealed class WordSenseReference : StringReference
	{
		#region Data Encoding Logic

		/// <summary>
		/// The value is stored unchanged, with nothing to parse; the serialization constructor
		/// leaves restoring the data type and value to the base.
		/// </summary>
		internal WordSenseReference(StringDataTypeBase dt, string strValues)
			: base(dt, strValues)
		{
		}

		/// <summary>
		/// Performs .NET deserialization of this instance.
		/// </summary>
		/// <param name="info">Serialization information to use.</param>
		/// <param name="context">Context information to use.</param>
		[SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
		private WordSenseReference(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		#endregion
	}
}
