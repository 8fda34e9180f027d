using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using MvvmCross.Core.ViewModels;

namespace Lorvinix.Mobile.ViewModels
{
	/// <summary>
	/// Base of the view models: sets a backing field and raises the property's change when the value differs.
	/// </summary>
	public abstract class ViewModelBase
		: MvxViewModel
	{
		/// <summary>
		/// Returns true when the value was different and so was stored and raised.
		/// </summary>
		protected bool SetPropertyField<T>(string propertyName, T value, ref T field)
		{
			if (EqualityComparer<T>.Default.Equals(field, value))
				return false;

			field = value;
			RaisePropertyChanged(propertyName);
			return true;
		}

		protected bool SetPropertyField<T>(Expression<Func<T>> property, T value, ref T field)
		{
			return SetPropertyField(((MemberExpression) property.Body).Member.Name, value, ref field);
		}
	}
}
