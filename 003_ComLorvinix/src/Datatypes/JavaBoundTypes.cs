// Java-bound types of com.lorvinix.datatypes that the bindings name and that are not in the tree: their Java
// classes are absent, so each is only the managed peer (a Java.Lang.Object subclass with the handle constructor, or
// an interface over IJavaObject) with the members the bindings' invokers call.
using System;
using Android.Runtime;

namespace Com.Lorvinix.Datatypes {
	[Register ("com/lorvinix/datatypes/IDataTypeReference", DoNotGenerateAcw=true)]
	public interface IDataTypeReference : IJavaObject {
	}

	[Register ("com/lorvinix/datatypes/IBibleReference", DoNotGenerateAcw=true)]
	public interface IBibleReference : IDataTypeReference {
	}

	[Register ("com/lorvinix/datatypes/IDataType", DoNotGenerateAcw=true)]
	public interface IDataType : IJavaObject {
	}

	[Register ("com/lorvinix/datatypes/IDataTypeFormatInfo", DoNotGenerateAcw=true)]
	public interface IDataTypeFormatInfo : IJavaObject {
	}

	[Register ("com/lorvinix/datatypes/IDataTypeManager", DoNotGenerateAcw=true)]
	public interface IDataTypeManager : IJavaObject {
	}

	[Register ("com/lorvinix/datatypes/IMorphDataType", "", "Com.Lorvinix.Datatypes.IMorphDataTypeInvoker")]
	public interface IMorphDataType : IJavaObject {
		global::Com.Lorvinix.Datatypes.IDataTypeFormatInfo CurrentLocaleFormatInfo { get; }
		bool IsGeneric { get; }
		bool IsHidden { get; }
		bool IsVersified { get; }
		string Name { get; }
		string Title { get; }
		string UriAlias { get; }
		bool CanParse ();
		global::Com.Lorvinix.Datatypes.IDataTypeFormatInfo? GetFormatInfo (global::Java.Util.Locale? locale);
		string? RenderReferenceForUri (global::Com.Lorvinix.Datatypes.IDataTypeReference? reference);
		global::Com.Lorvinix.Datatypes.IDataTypeReference? TryLoadReference (string? reference);
	}

	[Register ("com/lorvinix/datatypes/IMorphPartOfSpeech", "", "Com.Lorvinix.Datatypes.IMorphPartOfSpeechInvoker")]
	public interface IMorphPartOfSpeech : IJavaObject {
		string? Code { get; }
		string? Name { get; }
	}
}
