using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Sytato.Utility
{
	/// <summary>
	/// Base class for objects that notify when their properties change.
	/// </summary>
	/// <remarks>Subclasses choose how notifications are serialized by overriding the Lock and Unlock methods,
	/// which are held while handlers are added or removed and while the events are raised.</remarks>
	public abstract class NotifyPropertyChangedBase : INotifyPropertyChanged, INotifyPropertyChanging
	{
		/// <summary>
		/// Raised after a property changes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				LockPropertyChanged();
				try
				{
					m_propertyChanged += value;
				}
				finally
				{
					UnlockPropertyChanged();
				}
			}
			remove
			{
				LockPropertyChanged();
				try
				{
					m_propertyChanged -= value;
				}
				finally
				{
					UnlockPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Raised before a property changes.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging
		{
			add
			{
				LockPropertyChanging();
				try
				{
					m_propertyChanging += value;
				}
				finally
				{
					UnlockPropertyChanging();
				}
			}
			remove
			{
				LockPropertyChanging();
				try
				{
					m_propertyChanging -= value;
				}
				finally
				{
					UnlockPropertyChanging();
				}
			}
		}

		/// <summary>
		/// Sets the field and raises the change notifications, if the value differs from the field.
		/// </summary>
		/// <returns>True if the field changed.</returns>
		protected bool SetPropertyField<T>(string propertyName, T value, ref T field)
		{
			return SetPropertyField(propertyName, value, ref field, EqualityComparer<T>.Default);
		}

		/// <summary>
		/// Sets the field and raises the change notifications, if the comparer finds the value different from the field.
		/// </summary>
		/// <returns>True if the field changed.</returns>
		protected bool SetPropertyField<T>(string propertyName, T value, ref T field, IEqualityComparer<T> comparer)
		{
			if (comparer.Equals(field, value))
				return false;

			RaisePropertyChanging(propertyName);
			field = value;
			RaisePropertyChanged(propertyName);
			return true;
		}

		/// <summary>
		/// Raises <see cref="PropertyChanged"/> for the property.
		/// </summary>
		protected void RaisePropertyChanged(string propertyName)
		{
			LockPropertyChanged();
			try
			{
				OnPropertyChanged(propertyName);
			}
			finally
			{
				UnlockPropertyChanged();
			}
		}

		/// <summary>
		/// Raises <see cref="PropertyChanged"/> for each of the properties.
		/// </summary>
		protected void RaisePropertyChanged(params string[] propertyNames)
		{
			foreach (string propertyName in propertyNames)
				RaisePropertyChanged(propertyName);
		}

		/// <summary>
		/// Raises <see cref="PropertyChanging"/> for each of the properties now and <see cref="PropertyChanged"/> for each
		/// when the returned scope is disposed (the changes are made inside it).
		/// </summary>
		protected IDisposable ScopedPropertyChange(params string[] propertyNames)
		{
			foreach (string propertyName in propertyNames)
				RaisePropertyChanging(propertyName);
			return Scope.Create(() => RaisePropertyChanged(propertyNames));
		}

		/// <summary>
		/// Raises <see cref="PropertyChanging"/> for the property.
		/// </summary>
		protected void RaisePropertyChanging(string propertyName)
		{
			LockPropertyChanging();
			try
			{
				OnPropertyChanging(propertyName);
			}
			finally
			{
				UnlockPropertyChanging();
			}
		}

		/// <summary>
		/// Raises the <see cref="PropertyChanged"/> event; overrides call the base to raise it.
		/// </summary>
		protected virtual void OnPropertyChanged(string propertyName)
		{
			m_propertyChanged.Raise(this, propertyName);
		}

		/// <summary>
		/// Raises the <see cref="PropertyChanging"/> event; overrides call the base to raise it.
		/// </summary>
		protected virtual void OnPropertyChanging(string propertyName)
		{
			m_propertyChanging.Raise(this, propertyName);
		}

		protected virtual void LockPropertyChanged()
		{
		}

		protected virtual void UnlockPropertyChanged()
		{
		}

		protected virtual void LockPropertyChanging()
		{
		}

		protected virtual void UnlockPropertyChanging()
		{
		}

		PropertyChangedEventHandler m_propertyChanged;
		PropertyChangingEventHandler m_propertyChanging;
	}
}
