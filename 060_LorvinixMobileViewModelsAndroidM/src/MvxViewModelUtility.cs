using System;
using Android.OS;
using MvvmCross.Core.Parse.StringDictionary;
using MvvmCross.Core.ViewModels;

namespace Lorvinix.Mobile.ViewModels.Android.MvvmCross
{
  public static class MvxViewModelUtility
  {
    private const string c_viewModelTypeKey = "MvxViewModelType";
    private const string c_parametersKey = "MvxViewModelParameters";

    /// <summary>
    /// Puts a view model request into a fragment's arguments: the view model type and its parameters.
    /// </summary>
    public static Bundle SerializeFragmentRequest(MvxViewModelRequest request)
    {
      var bundle = new Bundle();
      bundle.PutString(c_viewModelTypeKey, request.ViewModelType.AssemblyQualifiedName);
      bundle.PutString(c_parametersKey, new MvxStringDictionaryWriter().Write(request.ParameterValues));
      return bundle;
    }

    /// <summary>
    /// The request that <see cref="SerializeFragmentRequest"/> put into the arguments; null when they hold none.
    /// </summary>
    public static MvxViewModelRequest DeserializeFragmentRequest(Bundle bundle)
    {
      string typeName = bundle?.GetString(c_viewModelTypeKey);
      if (typeName == null)
        return null;
      return new MvxViewModelRequest(Type.GetType(typeName, true), new MvxBundle(new MvxStringDictionaryParser().Parse(bundle.GetString(c_parametersKey))), null, null);
    }
  }
}
