/*
 * Lets a UI element carry a caption that puts a context-menu item on it; clicking the item renders
 * the element to a bitmap and sends it to the photo print wizard. The bitmap is saved as a PNG
 * under a subfolder of the temp path, using the first file number not already taken. The file path
 * is then handed to a PrintPhotosDropTarget by calling DragEnter and then Drop on it, as a drag
 * and drop would. Setting the caption to null removes only the menu items tagged with the private
 * flag, and clears the context menu if nothing else is left.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace Sytato.Utility.Windows
{
	public static class PhotoPrintWizardUtility
	{
		public static readonly DependencyProperty PhotoPrintWizardCaptionProperty = DependencyPropertyUtility.RegisterAttached<string, UIElement>(typeof(PhotoPrintWizardUtility), "PhotoPrintWizardCaption", "", PhotoPrintWizardCaptionChanged);
		/// <summary>
		/// Tags menu items made here, so removal can find them and leave other items alone.
		/// </summary>
		private static readonly DependencyProperty CreatesPrintPhotoWizardProperty = DependencyPropertyUtility.RegisterAttached<bool, UIElement>(typeof(PhotoPrintWizardUtility), "CreatesPrintPhotoWizard", false);

		private const string c_strImageFolder = "AppPrintFolder";
		private const string c_strTempName = "AppTemporaryImage";
		private const string c_strFileExtension = ".png";
		
		public static void PrintPhotoWithPhotoWizard(this BitmapSource bitmap)
		{
			if (bitmap == null)
				throw new ArgumentNullException("bitmap");

			// Save the bitmap to the disk as a file
			string tempPath = Path.GetTempPath();
			if (!Directory.Exists(tempPath + c_strImageFolder))
			{
				Directory.CreateDirectory(tempPath + c_strImageFolder);
			}
			// Counts up from 0 to the first unused name: if AppTemporaryImage0.png and
			// AppTemporaryImage1.png exist, the file is AppTemporaryImage2.png.
			int extentionNumber = 0;
			while (File.Exists(tempPath + "AppPrintFolder\\AppTemporaryImage" + extentionNumber + c_strFileExtension))
			{
				extentionNumber++;
			}
			string temporaryImagePath = tempPath + "AppPrintFolder\\AppTemporaryImage" + extentionNumber + c_strFileExtension;
			var encoder = new PngBitmapEncoder();
			encoder.Frames.Add(BitmapFrame.Create(bitmap));
			using (Stream stream = File.Create(temporaryImagePath))
				encoder.Save(stream);

			// Pass the file to the printer
			var dataObject = new DataObject();
			dataObject.SetFileDropList(new StringCollection { temporaryImagePath });

			// DragEnter is called before Drop, as in a real drag; Copy, Move and Link are all
			// offered, and the drop point is left at its default.
			IDropTarget dropTarget = (IDropTarget) new PrintPhotosDropTarget();
			var dwEffect = Win32.DragDropEffects.Copy | Win32.DragDropEffects.Move | Win32.DragDropEffects.Link;
			var pt = new Win32.PointL();
			dropTarget.DragEnter(dataObject, Win32.KeyStates.LButton, pt, ref dwEffect);
			dropTarget.Drop(dataObject, Win32.KeyStates.LButton, pt, ref dwEffect);
		}

		public static void CreateContextMenuItem(DependencyObject d, UIElement target, string strMenuText)
		{
			if (strMenuText != null)
			{
				MenuItem item = new MenuItem()
				{
					Header = strMenuText,
				};
				item.SetValue(CreatesPrintPhotoWizardProperty, true);
				item.Click += (sender, e) =>
				{
					BitmapSource source;
					// An element that already has a valid measure is captured as it is laid out;
					// otherwise a separate path renders it.
					if (target.IsMeasureValid)
						source = BitmapSourceUtility.CreateFromPrerenderedUIElement(target, BitmapRenderQuality.Print);
					else
						source = BitmapSourceUtility.CreateFromUIElement(target, BitmapRenderQuality.Print);

					if (source != null)
						PrintPhotoWithPhotoWizard(source);
				};

				// The host must be a FrameworkElement, or this cast throws, even though the
				// property is registered for UIElement.
				FrameworkElement element = (FrameworkElement)d;
				if (element.ContextMenu == null)
					element.ContextMenu = new ContextMenu();
				element.ContextMenu.Items.Add(item);
			}
			else
			{
				FrameworkElement element = (FrameworkElement)d;
				if (element.ContextMenu != null)
				{
					// Walks backwards so that RemoveAt does not shift items that have not been
					// checked yet.
					for (int i = element.ContextMenu.Items.Count - 1; i >= 0; i--)
					{
						if (element.ContextMenu.Items[i] is MenuItem && (bool)((MenuItem)element.ContextMenu.Items[i]).GetValue(CreatesPrintPhotoWizardProperty))
						{
							element.ContextMenu.Items.RemoveAt(i);
						}
					}
					// An empty menu is set to null rather than left on the element.
					if (element.ContextMenu.Items.Count == 0)
						element.ContextMenu = null;
				}
			}
		}

		public static string GetPhotoPrintWizardCaption(DependencyObject obj)
		{
			return (string)obj.GetValue(PhotoPrintWizardCaptionProperty);
		}

		public static void SetPhotoPrintWizardCaption(DependencyObject obj, string value)
		{
			obj.SetValue(PhotoPrintWizardCaptionProperty, value);
		}

		/// <summary>
		/// The element both hosts the menu and is the one rendered; a null caption removes the
		/// tagged items.
		/// </summary>
		private static void PhotoPrintWizardCaptionChanged(DependencyObject d, string strOldValue, string strNewValue)
		{
			CreateContextMenuItem(d, (UIElement)d, strNewValue);
		}
	}
}
