/*
 * Class-level attribute, allowed several times on one class, that pairs a view type with a view
 * model type. Both are set only through the constructor.
 */
using System;

namespace Lorvinix.Mobile.ViewModels
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class ViewMappingAttribute : Attribute
    {
        public ViewMappingAttribute(Type viewType, Type viewModelType)
        {
            ViewType = viewType;
            ViewModelType = viewModelType;
        }

        public Type ViewType { private set; get; }

        public Type ViewModelType { private set; get; }
    }
}
