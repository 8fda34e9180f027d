using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.Utility.Windows;

namespace Sytato.Utility.ViewModels
{
	/// <summary>
	///   Represents the data view model that contains all the zoom properties and commands.</summary>
	[ObjectiveCVisible]
	public sealed class ZoomScrollModel : DataModel
	{
		/// <summary>
		///   Gets a read-only collection that contains the standard zoom modes.</summary>
		public static readonly ReadOnlyCollection<StandardZoomMode> ZoomModes = ListUtility.AsReadOnly(new[] {
			StandardZoomMode.FitPage,
			StandardZoomMode.Manual });

		/// <summary>
		///   Gets the name of the <see cref="Zoom" /> property.</summary>
		public static readonly string ZoomProperty =
			ExpressionUtility.GetPropertyName<ZoomScrollModel, Double>(x => x.Zoom);

		/// <summary>
		///   Gets the name of the <see cref="ZoomMode" /> property.</summary>
		public static readonly string ZoomModeProperty =
			ExpressionUtility.GetPropertyName<ZoomScrollModel, StandardZoomMode>(x => x.ZoomMode);

		/// <summary>
		///   Gets the name of the <see cref="ZoomScrollManager" /> property.</summary>
		public static readonly string ZoomScrollManagerProperty =
			ExpressionUtility.GetPropertyName<ZoomScrollModel, ZoomScrollManager>(x => x.ZoomScrollManager);

		/// <summary>
		///   Gets the name of the <see cref="AllowZoom" /> property.</summary>
		public static readonly string AllowZoomProperty =
			ExpressionUtility.GetPropertyName<ZoomScrollModel, Boolean>(x => x.AllowZoom);

		private readonly ZoomScrollManager m_managerZoomScroll;
		private StandardZoomMode m_modeZoom;
		private Double m_fZoom;
		private Boolean m_allowZoom;

		/// <summary>
		///   Initializes a new instance of the <see cref="ZoomScrollModel" /> class.</summary>
		public ZoomScrollModel()
		{
			m_modeZoom = StandardZoomMode.FitPage;
			m_fZoom = 100.0;
			m_managerZoomScroll = new ZoomScrollManager();
			// Going through the setter raises the change notification for AllowZoom; the zoom
			// fields are set directly because their setters would be ignored until AllowZoom is
			// true.
			AllowZoom = true;
		}

		/// <summary>
		///   Gets or sets the current zoom mode.</summary>
		public StandardZoomMode ZoomMode
		{
			get
			{
				this.VerifyAccess();
				return m_modeZoom;
			}
			set
			{
				this.VerifyAccess();
				// While zoom is disabled, assignments are dropped silently and no change is
				// raised.
				if (this.AllowZoom)
					this.SetPropertyField(ZoomModeProperty, value, ref m_modeZoom);
			}
		}

		/// <summary>
		///   Gets or sets the percent of the zoom to apply as a double from 0 to 100.</summary>
		public Double Zoom
		{
			get
			{
				this.VerifyAccess();
				return m_fZoom;
			}
			set
			{
				this.VerifyAccess();
				if (this.AllowZoom)
					this.SetPropertyField(ZoomProperty, value, ref m_fZoom);
			}
		}

		/// <summary>
		///   Gets the zoom scroll manager.</summary>
		public ZoomScrollManager ZoomScrollManager
		{
			get
			{
				this.VerifyAccess();
				return m_managerZoomScroll;
			}
		}

		/// <summary>
		///   Gets the command to reset the zoom percent to 100.</summary>
		public IBehavior ActualSizeZoomBehavior
		{
			get
			{
				this.VerifyAccess();
				// A new Behavior is built on every read, so callers should not rely on getting the
				// same instance twice.
				return new Behavior(this.ActualSizeZoom, this.CanChangeZoom);
			}
		}

		/// <summary>
		///   Gets the command to adjust the zoom to the page.</summary>
		public IBehavior FitZoomBehavior
		{
			get
			{
				this.VerifyAccess();
				return new Behavior(this.FitZoom, this.CanChangeZoom);
			}
		}

		/// <summary>
		///   Gets the command to increase the zoom by the increment.</summary>
		public IBehavior IncreaseZoomBehavior
		{
			get
			{
				this.VerifyAccess();
				return new Behavior(this.IncreaseZoom, this.CanChangeZoom);
			}
		}

		/// <summary>
		///   Gets the command to decrease the zoom by the increment.</summary>
		public IBehavior DecreaseZoomBehavior
		{
			get
			{
				this.VerifyAccess();
				return new Behavior(this.DecreaseZoom, this.CanChangeZoom);
			}
		}

		/// <summary>
		///   Gets or sets whether zoom is enabled.</summary>
		public Boolean AllowZoom
		{
			get
			{
				this.VerifyAccess();
				return m_allowZoom;
			}
			set
			{
				this.VerifyAccess();
				this.SetPropertyField(AllowZoomProperty, value, ref m_allowZoom);
			}
		}

		/// <summary>
		///   Determines whether you can change the zoom.</summary>
		/// <returns>
		///   <c>true</c> if you can change the zoom; otherwise, <c>false</c>.</returns>
		private bool CanChangeZoom()
		{
			// Every zoom command shares this check, so disabling zoom disables all four commands.
			return this.AllowZoom;
		}

		/// <summary>
		///   Sets the zoom to 100 percent.</summary>
		private void ActualSizeZoom()
		{
			// This goes through the Zoom setter, so it also obeys AllowZoom.
			this.Zoom = 100;
		}

		/// <summary>
		///   Sets the zoom to the size of the page.</summary>
		private void FitZoom()
		{
			this.ZoomMode = StandardZoomMode.FitPage;
		}

		/// <summary>
		///   Increases the zoom.</summary>
		private void IncreaseZoom()
		{
			// Zooming in and out is done by the manager, not by changing Zoom here.
			m_managerZoomScroll.ZoomIn();
		}

		/// <summary>
		///   Decreases the zoom.</summary>
		private void DecreaseZoom()
		{
			m_managerZoomScroll.ZoomOut();
		}
	}
}
