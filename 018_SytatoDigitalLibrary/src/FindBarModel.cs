using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// The model of a display's find bar: whether it is open, the text to find, and finding the next
	/// or previous match. Displays supply the finding (e.g. <see cref="StandardResourceDisplayFindBarModel"/>).
	/// </summary>
	[ObjectiveCVisible]
	public abstract class FindBarModel : NotifyPropertyChangedBase
	{
		public static readonly string IsOpenProperty = ExpressionUtility.GetPropertyName<FindBarModel, bool>(x => x.IsOpen);
		public static readonly string TextProperty = ExpressionUtility.GetPropertyName<FindBarModel, string>(x => x.Text);
		public static readonly string IsFailedFindProperty = ExpressionUtility.GetPropertyName<FindBarModel, bool>(x => x.IsFailedFind);
		public static readonly string CanFindNextProperty = ExpressionUtility.GetPropertyName<FindBarModel, bool>(x => x.CanFindNext);
		public static readonly string CanFindPreviousProperty = ExpressionUtility.GetPropertyName<FindBarModel, bool>(x => x.CanFindPrevious);
		public static readonly string IsWorkingProperty = ExpressionUtility.GetPropertyName<FindBarModel, bool>(x => x.IsWorking);

		/// <summary>
		/// True while a find started through <see cref="StartWorking"/> runs.
		/// </summary>
		public bool IsWorking
		{
			get { return m_nWorking != 0; }
		}

		public bool IsOpen
		{
			get { return m_bIsOpen; }
		}

		public string Text
		{
			get { return m_strText; }
			set
			{
				if (SetPropertyField(TextProperty, value, ref m_strText))
				{
					OnTextChanged(value);
					RaisePropertyChanged(CanFindNextProperty, CanFindPreviousProperty);
				}
			}
		}

		public virtual bool HasFindPreviousNext
		{
			get { return false; }
		}

		public virtual bool CanFindPrevious
		{
			get { return false; }
		}

		public virtual bool CanFindNext
		{
			get { return false; }
		}

		public virtual bool IsFailedFind
		{
			get { return false; }
		}

		public void Open()
		{
			if (m_bIsOpen)
				return;
			OnOpening();
			SetPropertyField(IsOpenProperty, true, ref m_bIsOpen);
			RaisePropertyChanged(CanFindNextProperty, CanFindPreviousProperty);
		}

		public void Close()
		{
			if (!m_bIsOpen)
				return;
			OnClosing();
			SetPropertyField(IsOpenProperty, false, ref m_bIsOpen);
			RaisePropertyChanged(CanFindNextProperty, CanFindPreviousProperty);
		}

		/// <summary>
		/// Called by the view when the find bar loses the keyboard focus.
		/// </summary>
		public void LostFocus()
		{
			OnLostFocus();
		}

		public void FindNext()
		{
			if (CanFindNext)
				FindCore(m_strText, TextDirection.Forward);
		}

		public void FindPrevious()
		{
			if (CanFindPrevious)
				FindCore(m_strText, TextDirection.Backward);
		}

		protected virtual void OnOpening()
		{
		}

		protected virtual void OnClosing()
		{
		}

		protected virtual void OnTextChanged(string strText)
		{
		}

		protected virtual void OnLostFocus()
		{
		}

		/// <summary>
		/// Called by the view for the up, down and enter keys in the find box.
		/// </summary>
		public void UpKey()
		{
			OnUpKey();
		}

		public void DownKey()
		{
			OnDownKey();
		}

		public void EnterKey()
		{
			OnEnterKey();
		}

		protected virtual void OnUpKey()
		{
		}

		protected virtual void OnDownKey()
		{
		}

		protected virtual void OnEnterKey()
		{
		}

		/// <summary>
		/// Finds the text in the direction; a model that finds through its own key handlers finds nothing here.
		/// </summary>
		protected virtual void FindCore(string strText, TextDirection direction)
		{
		}

		/// <summary>
		/// Marks the find bar busy until the returned scope is disposed (scopes nest).
		/// </summary>
		protected Scope StartWorking()
		{
			if (m_nWorking++ == 0)
				RaisePropertyChanged(IsWorkingProperty);
			return Scope.Create(() =>
			{
				if (--m_nWorking == 0)
					RaisePropertyChanged(IsWorkingProperty);
			});
		}

		bool m_bIsOpen;
		int m_nWorking;
		string m_strText;
	}
}
