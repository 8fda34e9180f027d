using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Runtime.InteropServices;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

using Sytato.Utility.Threading;
using Microsoft.Win32;
using Newtonsoft.Json;

namespace Sytato.Utility.Windows
{
	/// <summary>
	/// Starts, finds and drives Office applications through late-bound COM by ProgID, so no interop
	/// assemblies are referenced; COM failures are swallowed and show up as null results or skipped
	/// steps.
	/// </summary>
	public static class MicrosoftOfficeUtility
	{
		#region Constants
		/// <summary>
		/// These names are joined with ".Application" to form the ProgID, so they must match the
		/// registered ProgID prefix exactly.
		/// </summary>
		public const string PowerPointApplicationName = "PowerPoint";
		public const string OutlookApplicationName = "Outlook";
		public const string WordApplicationName = "Word";
		public const string ExcelApplicationName = "Excel";

		/// <summary>An empty presentation layout.</summary>
		/// <remarks>From <a href="http://msdn.microsoft.com/en-us/library/aa221952.aspx">PpLayout Constants</a>.</remarks>
		private const int c_nPpBlankLayout = 12; // ppLayoutBlank

		/// <summary>Orientation of the text is horizontal.</summary>
		/// <remarks>From <a href="http://msdn.microsoft.com/en-us/library/aa431211.aspx">MsoDrawingOrientation Constants</a>.</remarks>
		private const int c_nPpTextOrientationHorizontal = 1; // msoTextOrientationHorizontal

		/// <summary>Default distance from the left or top edge of the slide.</summary>
		private const int c_nPpDefaultCoordinate = 100;

		/// <summary>Default height and width for the shape.</summary>
		private const int c_nPpDefaultSize = 500;
		#endregion

		/// <summary>
		/// Setting this caption on an element adds a "send to PowerPoint" item to its context menu,
		/// and setting it to null removes that item.
		/// </summary>
		public static readonly DependencyProperty CopyPasteImageToPowerPointCaptionProperty
			= DependencyPropertyUtility.RegisterAttached<string, UIElement>(
				typeof(MicrosoftOfficeUtility),
				"CopyPasteImageToPowerPointCaption",
				"",
				CopyPasteImageToPowerPointCaptionChanged
			);
		/// <summary>
		/// Marks the menu items this class created, so that removing them leaves any other items on
		/// the same context menu alone.
		/// </summary>
		private static readonly DependencyProperty PerformsSendToPowerPointProperty
			= DependencyPropertyUtility.RegisterAttached<bool, UIElement>(
				typeof(MicrosoftOfficeUtility),
				"PerformsSendToPowerPoint",
				false
			);

		public static event EventHandler SentToPowerPoint;

		/// <summary>
		/// True only when an instance is registered in the running object table; an installed but
		/// idle application counts as not running.
		/// </summary>
		public static bool ApplicationIsRunning(string strApplication)
		{
			return GetActiveApplicationObject(strApplication) != null;
		}

		/// <summary>
		/// Checks only that the ProgID is registered; it never starts the application.
		/// </summary>
		public static bool ApplicationIsInstalled(string strApplication)
		{
			return GetApplicationType(strApplication) != null;
		}

		/// <summary>
		/// Prefers an already running instance, so the user's open documents are reused, and
		/// otherwise starts a new one. Returns null when canceled, and presumably also when neither
		/// attempt gives an object.
		/// </summary>
		public static DynamicObject GetOfficeApplication(string strApplication, IWorkState state)
		{
			// We'll see if an instance of the application is already running
			Object objApp = GetActiveApplicationObject(strApplication);
			// Cancellation is checked between the slow COM steps so that a canceled request does
			// not go on to start the application.
			if (state.Canceled)
				return null;

			// If there is no running application, we'll create a new application
			if (objApp == null)
			{
				Type type = GetApplicationType(strApplication);
				if (type != default(Type))
				{
					try
					{
						// A registered but broken installation throws here; objApp then stays null
						// and the caller gets no application.
						objApp = Activator.CreateInstance(type);
					}
					catch (COMException)
					{
					}
				}
			}
			if (state.Canceled)
				return null;

			// Wrap the application object using the Dynamic object 
			DynamicObject dynamicObject = DynamicObject.Create(objApp);

			// Make the application visible
			try
			{
				// Publisher and Outlook have no Visible property, so setting it on them would
				// throw.
				if (dynamicObject != null
					&& strApplication != "Publisher" && strApplication != OutlookApplicationName) // there is no such property in the API
				{
					dynamicObject.SetProperty("Visible", true);
				}
			}
			catch (COMException)
			{
			}

			return dynamicObject;
		}

		#region Send to PowerPoint

		/// <summary>
		/// Relies on d being a FrameworkElement; any other object makes the cast throw. Nothing
		/// happens at all when PowerPoint is not installed, including the removal path.
		/// </summary>
		public static void CreateMenuItemCopyPasteToPowerPoint(DependencyObject d, UIElement target, string strMenuText)
		{
			if (GetApplicationType(PowerPointApplicationName) != null)
			{
				if (strMenuText != null)
				{
					MenuItem mi = new MenuItem
					{
						Header = strMenuText,
					};
					mi.SetValue(MicrosoftOfficeUtility.PerformsSendToPowerPointProperty, true);
					// The handler captures target, so the click sends the element as it looks at
					// click time rather than when the menu was built.
					mi.Click += (sender, e) => CopyPasteUIElementToPowerPoint(target);

					FrameworkElement fe = (FrameworkElement) d;
					if (null == fe.ContextMenu)
						fe.ContextMenu = new ContextMenu();
					fe.ContextMenu.Items.Add(mi);
				}
				else
				{
					FrameworkElement fe = (FrameworkElement) d;
					if (fe.ContextMenu != null)
					{
						// Walks backwards so that RemoveAt does not shift indices still to be
						// visited. Entries that are not MenuItems are left in place.
						for (int nItem = fe.ContextMenu.Items.Count - 1; nItem >= 0; --nItem)
						{
							if (fe.ContextMenu.Items[nItem] is MenuItem && (bool) ((MenuItem) fe.ContextMenu.Items[nItem])
													  .GetValue(MicrosoftOfficeUtility.PerformsSendToPowerPointProperty))
							{
								fe.ContextMenu.Items.RemoveAt(nItem);
							}
						}
						// Drops an emptied menu so that no blank context menu is shown.
						if (fe.ContextMenu.Items.Count == 0)
							fe.ContextMenu = null;
					}
				}
			}
		}

		/// <summary>
		/// Falls back to a save dialog when the clipboard cannot be set, so the image is not
		/// silently lost.
		/// </summary>
		public static void CopyPasteImageToPowerPoint(BitmapSource bitmap)
		{
			if (ClipboardUtility.TrySetImage(bitmap))
			{
				MicrosoftOfficeUtility.PasteImageToPowerPoint(false, WorkState.None);
			}
			else
			{
				BitmapSourceUtility.SaveImageAs(bitmap);
			}
		}

		public static void CopyPasteImageToPowerPoint(BitmapSource bitmap, bool bForceNewDocument)
		{
			if (ClipboardUtility.TrySetImage(bitmap))
			{
				MicrosoftOfficeUtility.PasteImageToPowerPoint(bForceNewDocument, WorkState.None);
			}
			else
			{
				BitmapSourceUtility.SaveImageAs(bitmap);
			}
		}

		/// <summary>
		/// Renders the element to the clipboard and pastes it into PowerPoint; if that fails,
		/// offers to save the element as an image instead.
		/// </summary>
		public static void CopyPasteUIElementToPowerPoint(this UIElement element)
		{
			if (ClipboardUtility.TrySetUIElementAsImage(element))
				MicrosoftOfficeUtility.PasteImageToPowerPoint(false, WorkState.None);
			else
				ElementUtility.TrySaveAsImage(element);
		}
		
		/// <summary>
		/// The content that will appear in the PowerPoint slide.
		/// </summary>
		public static string GetCopyPasteImageToPowerPointCaption(DependencyObject obj)
		{
			return (string)obj.GetValue(CopyPasteImageToPowerPointCaptionProperty);
		}

		public static void SetCopyPasteImageToPowerPointCaption(DependencyObject obj, string value)
		{
			obj.SetValue(CopyPasteImageToPowerPointCaptionProperty, value);
		}

		private static void CopyPasteImageToPowerPointCaptionChanged(DependencyObject d, string strOldValue, string strNewValue)
		{
			MicrosoftOfficeUtility.CreateMenuItemCopyPasteToPowerPoint(d, (UIElement) d, strNewValue);
		}

		public static void PasteImageToPowerPoint(bool bForceNewDocument, IWorkState state)
		{
			DoPasteToPowerPoint(PasteImageToPowerPointShapes, bForceNewDocument, state);
		}

		public static void PasteTextToPowerPoint(IWorkState state)
		{
			DoPasteToPowerPoint(PasteTextToPowerPointShapes, false, state);
		}

		/// <summary>
		/// The paste itself comes from the clipboard, so the caller must fill the clipboard first.
		/// SentToPowerPoint is raised whenever an application object was obtained, even if a COM
		/// step below failed.
		/// </summary>
		private static void DoPasteToPowerPoint(Action<DynamicObject, double, double> fnPasteToShapes, bool bForceNewDocument, IWorkState state)
		{
			DynamicObject dynamicObject = GetOfficeApplication(PowerPointApplicationName, state);

			// Do the paste
			if (dynamicObject != null)
			{
				try
				{
					// Get (or create) the presentation
					if (state.Canceled)
						return;
					DynamicObject presentation;
					DynamicObject presentations = dynamicObject.GetProperty("Presentations");
					// Creates a presentation when forced or when none are open, because
					// ActivePresentation fails when no presentation is open.
					if (bForceNewDocument || presentations.GetProperty<Int32>("Count") == 0)
					{
						presentation = presentations.InvokeMethod("Add");
					}
					else
					{
						presentation = dynamicObject.GetProperty("ActivePresentation");
					}

					// Create a new slide with a blank layout
					if (state.Canceled)
						return;
					DynamicObject slides = presentation.GetProperty("Slides");
					// Slide indices start at 1, so Count + 1 places the new slide last; for
					// example, with 3 slides the new one is slide 4.
					int nSlideCount = slides.GetProperty<Int32>("Count") + 1;
					DynamicObject slide = slides.InvokeMethod("Add", nSlideCount, c_nPpBlankLayout);

					if (state.Canceled)
						return;
					DynamicObject pageSetup = presentation.GetProperty("PageSetup");
					var slideWidthInPoints = pageSetup.GetProperty<float>("SlideWidth"); // the slide width in points
					var slideHeightInPoints = pageSetup.GetProperty<float>("SlideHeight"); // the slide height in points
					DynamicObject shapes = slide.GetProperty("Shapes");
					fnPasteToShapes(shapes, slideWidthInPoints, slideHeightInPoints);

					// Go to the last slide
					if (state.Canceled)
						return;
					// Uses the same index to show the slide that was just added.
					dynamicObject.GetProperty("ActiveWindow").GetProperty("View").InvokeMethod("GoToSlide", nSlideCount);

					dynamicObject.InvokeMethod("Activate");
				}
				catch (COMException)
				{
				}
				catch (TargetInvocationException)
				{
				}

				// Notify for analytic
				EventHandlerUtility.Raise(SentToPowerPoint, (object)null);
			}
		}

		/// <summary>
		/// Scales the pasted image so that it fills the slide along its limiting dimension while
		/// keeping its aspect ratio.
		/// </summary>
		private static void PasteImageToPowerPointShapes(DynamicObject shapes, double slideWidthInPoints, double slideHeightInPoints)
		{
			// Paste the image into the shapes collection.
			DynamicObject newShapes = shapes.InvokeMethod("Paste");
			DynamicObject newShape = newShapes.InvokeMethod("Item", 1);

			// Adjust the aspect ratio if necessary.
			newShape.SetProperty("LockAspectRatio", true);
			var imageWidthInPoints = newShape.GetProperty<float>("Width"); // paste bitmap width in points
			var imageHeightInPoints = newShape.GetProperty<float>("Height"); // paste bitmap height in points
			// A zero size would make the scale factor a division by zero.
			if (imageWidthInPoints == 0 || imageHeightInPoints == 0)
				return;
			var slideAspectRatio = slideHeightInPoints / slideWidthInPoints;
			// Compares shapes: the image is relatively wider than the slide when width × (slide
			// height / slide width) is greater than the image height. For a 720×540 slide (ratio
			// 0.75), a 400×200 image gives 300 > 200, so it is scaled by width, 720/400 = 1.8.
			if ((imageWidthInPoints * slideAspectRatio) > imageHeightInPoints)
			{
				newShape.InvokeMethod("ScaleWidth", slideWidthInPoints / imageWidthInPoints, false, c_nPpTextOrientationHorizontal);
			}
			else
			{
				newShape.InvokeMethod("ScaleHeight", slideHeightInPoints / imageHeightInPoints, false, c_nPpTextOrientationHorizontal);
			}
		}

		/// <summary>
		/// The textbox is placed at a fixed offset and size; pasting into its TextRange takes the
		/// clipboard text.
		/// </summary>
		private static void PasteTextToPowerPointShapes(DynamicObject objShapes, double slideWidthInPoints, double slideHeightInPoints)
		{
			// create blank default textbox
			DynamicObject objNewTextbox = objShapes.InvokeMethod("AddTextbox", new object[] { c_nPpTextOrientationHorizontal, c_nPpDefaultCoordinate, c_nPpDefaultCoordinate, c_nPpDefaultSize, c_nPpDefaultSize });
			DynamicObject objTextRange = objNewTextbox.GetProperty("TextFrame").GetProperty("TextRange");

			// paste the clipboard text into the textbox
			objTextRange.InvokeMethod("Paste");
		}

		private static object GetActiveApplicationObject(string applicationName)
		{
			try
			{
				// GetActiveObject throws when no instance is running; that case is turned into
				// null below.
				return Marshal.GetActiveObject(applicationName + ".Application");
			}
			catch (COMException)
			{
				// no solution for this exception
			}
			catch (FileNotFoundException)
			{
				// no solution for this exception
			}
			return null;
		}

		private static Type GetApplicationType(string applicationName)
		{
			return Type.GetTypeFromProgID(applicationName + ".Application");
		}
		#endregion Send to PowerPoint

		#region Open in Word
		/// <summary>
		/// Inserts a file into the current Microsoft Word document. When <paramref name="bForceNewDocument"/> is false,
		/// and there is no Word document currently open, this method will create a new Word document.
		/// </summary>
		public static void SendFileToWord(String strFileToInsert, bool bForceNewDocument)
		{
			// Returns without doing anything for a null or missing file, so Word is not started
			// for nothing.
			if ((strFileToInsert == null) || (File.Exists(strFileToInsert) == false))
				return;

			// Do the send
			try
			{
				if (GetApplicationType(WordApplicationName) != default(Type))
				{
					DynamicObject dynamicObject = GetOfficeApplication(WordApplicationName, WorkState.None);
					if (dynamicObject != null)
					{
						// Get (or create) the document
						DynamicObject objects = dynamicObject.GetProperty("Documents");
						// Count == 0 is checked because ActiveWindow does not exist until a
						// document is open.
						if (bForceNewDocument || objects.GetProperty<Int32>("Count") == 0)
						{
							// Add a new document
							objects.InvokeMethod<object>("Add");
						}

						// Insert the file into the current document
						DynamicObject document = dynamicObject.GetProperty("ActiveWindow");
						if (document != null)
						{
							DynamicObject selection = document.GetProperty("Selection");
							if (selection != null)
							{
								DynamicObject range = selection.GetProperty("Range");
								if (range != null)
								{
									range.InvokeMethod("InsertFile", strFileToInsert);
								}
							}
						}
						dynamicObject.InvokeMethod("Activate");
					}
				}
			}
			catch (COMException)
			{
			}
			catch (TargetInvocationException)
			{
			}
		}
		#endregion Open in Word
	}
}
