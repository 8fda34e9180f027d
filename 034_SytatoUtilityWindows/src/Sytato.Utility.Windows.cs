using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Resources;
using System.CodeDom.Compiler;
using System.IO;
using Sytato.Utility;
using Sytato.Utility.Interop.Win32;
using Microsoft.JScript;
using Wintellect.PowerCollections;

using System.ComponentModel.Design;
using System.Collections.ObjectModel;
using System.Collections;
using System.Windows.Interop;
using System.Globalization;


namespace Sytato.Utility.Windows
{
    #region BitmapImageUtility
    /// <summary>
    /// BitmapImageUtility
    /// </summary>
    public static class BitmapImageUtility
    {
        /// <summary>
        /// Create a WPF BitmapImage from an array of bytes
        /// </summary>
        public static BitmapImage CreateFromByteArray(byte[] aby)
        {
            if (aby == null)
            {
                throw new ArgumentNullException("aby");
            }

            // The stream is opened read-only over the caller's array; the array is not copied, so
            // the caller should not change it until EndInit has returned.
            using (var stream = new MemoryStream(aby, false))
            {
                var bitmapimage = new BitmapImage();
                bitmapimage.BeginInit();
                // OnLoad makes EndInit read the whole stream now, so the image stays usable after
                // the using block disposes the MemoryStream; without it the bitmap would decode
                // lazily from a closed stream.
                bitmapimage.CacheOption = BitmapCacheOption.OnLoad; // Cause the stream to be loaded here
                bitmapimage.StreamSource = stream;
                bitmapimage.EndInit();

                return bitmapimage;
            }
        }

        /// <summary>
        /// Converts a persistent BitmapSource to an array of bytes.
        /// </summary>
        public static byte[] ConvertToEncodedBytes(BitmapSource sourceBitmap, BitmapEncoder encoder)
        {
            if (sourceBitmap == null)
            {
                throw new ArgumentNullException("sourceBitmap");
            }
            if (encoder == null)
            {
                throw new ArgumentNullException("encoder");
            }
            // The frame is added to the caller's encoder, so each encoder instance should be
            // passed only once; a second call would add another frame to the same encoder.
            encoder.Frames.Add(BitmapFrame.Create(sourceBitmap));
            byte[] byaBitmap;
            using (var stream = new MemoryStream())
            {
                encoder.Save(stream);
                // Save leaves the position at the end, so the stream is rewound before copying;
                // stream.Length bounds the array to exactly the encoded bytes.
                stream.Seek(0, SeekOrigin.Begin);
                byaBitmap = new byte[stream.Length];
                stream.Read(byaBitmap, 0, byaBitmap.Length);
            }

            return byaBitmap;
        }

        /// <summary>
        /// Create a screenshot from the application's window
        /// </summary>
        public static BitmapSource CreateApplicationScreenshot(Size sizeScreenshot)
        {
            // find the application bounding rect, and build a list of framework elements and their location
            Rect rectBounding = Rect.Empty;
            var listElemAndLocation = new List<Pair<FrameworkElement, Rect>>();
            // GetWindowsInZOrder returns windows top-most first, which is why the list is reversed
            // below before drawing.
            foreach (Window window in WindowsApplicationUtility.GetWindowsInZOrder())
            {
                var content = window.Content as FrameworkElement;
                if (content != null)
                {
                    // The screen position of the content's top-left corner plus its rendered
                    // bounds gives where the window content appears on screen, in the units
                    // PointToScreen returns.
                    var rectArea = new Rect(content.PointToScreen(new Point()), VisualTreeHelper.GetDescendantBounds(content).Size);
                    listElemAndLocation.Add(new Pair<FrameworkElement, Rect>(content, rectArea));
                    rectBounding.Union(rectArea);
                }
            }

            // draw bottom-most windows first so that top-most windows end up on top
            listElemAndLocation.Reverse();

            // Render all windows, keeping the aspect ratio of the original, to shrink to the desired size of the screenshot
            if (sizeScreenshot.Width / sizeScreenshot.Height > rectBounding.Width / rectBounding.Height)
            {
                sizeScreenshot.Width = (rectBounding.Width / rectBounding.Height) * sizeScreenshot.Height;
            }
            else
            {
                sizeScreenshot.Height = (rectBounding.Height / rectBounding.Width) * sizeScreenshot.Width;
            }

            // create an appropriate render target and render a visual of all of the windows onto it, shifted and scaled accordingly
            var target = new RenderTargetBitmap((int)sizeScreenshot.Width, (int)sizeScreenshot.Height, 96, 96, PixelFormats.Pbgra32);
            var drawingVisual = new DrawingVisual();
            using (DrawingContext drawingContext = drawingVisual.RenderOpen())
            {
                foreach (Pair<FrameworkElement, Rect> pair in listElemAndLocation)
                {
                    // create a visual brush from each framework element, and draw the element 
                    drawingContext.DrawRectangle(
                        new VisualBrush(pair.First) { Stretch = Stretch.Fill },
                        null,
                        new Rect((pair.Second.Left - rectBounding.Left) * sizeScreenshot.Width / rectBounding.Width,
                                 (pair.Second.Top - rectBounding.Top) * sizeScreenshot.Height / rectBounding.Height,
                                 sizeScreenshot.Width * pair.Second.Width / rectBounding.Width,
                                 sizeScreenshot.Height * pair.Second.Height / rectBounding.Height));
                }
            }

            target.Render(drawingVisual);
            return target;
        }
    }
    #endregion BitmapImageUtility

    #region ApplicationUtility
    /// <summary>
    /// ApplicationUtility for WPF windows. Its caller (BitmapSourceUtility) names it WindowsApplicationUtility, which
    /// also keeps it apart from Sytato.Utility.ApplicationUtility (logging, versions), which callers here reach.
    /// </summary>
    public static class WindowsApplicationUtility
    {
        /// <summary>
        /// Bring all windows in the application to the front, retaining z-order
        /// </summary>
        public static void BringWindowsToFront()
        {
            var listWindowHandles = new List<IntPtr>();
            foreach(Window window in Application.Current.Windows)
            {
                // A window whose native handle does not exist yet yields IntPtr.Zero, which the
                // enumeration below never matches, so such windows are skipped.
                listWindowHandles.Add(new WindowInteropHelper(window).Handle);
            }

            // get all windows of the current thread in order of current z-order
            var listWindowHandlesZOrder = new List<IntPtr>();
            UnsafeNativeMethods.EnumThreadWindows(UnsafeNativeMethods.GetCurrentThreadId(),
                (hwnd, lParam) =>
                {
                    if (listWindowHandles.Contains(hwnd))
                    {
                        listWindowHandlesZOrder.Add(hwnd);
                    }
                    return true;
                }, IntPtr.Zero);

            // now walk the list, and move windows in top to bottom order to the front
            int cWindows = listWindowHandlesZOrder.Count;
            if (cWindows > 0)
            {
                // The top-most window is placed at the top of the z-order, and each later window
                // directly behind the one above it, so the original order from top to bottom is kept.
                for (int i = 0; i < cWindows; i++)
                {
                    // SWP_NOACTIVATE keeps focus unchanged and the size and move flags keep each
                    // window's bounds; only the stacking order changes.
                    UnsafeNativeMethods.SetWindowPos(listWindowHandlesZOrder[i], i == 0 ? IntPtr.Zero : listWindowHandlesZOrder[i - 1], 0, 0, 0, 0,
                        SetWindowPosFlags.SWP_NOSIZE | SetWindowPosFlags.SWP_NOMOVE | SetWindowPosFlags.SWP_NOREDRAW | SetWindowPosFlags.SWP_NOACTIVATE);
                }
            }
        }

        /// <summary>
        /// Return all windows from the application in order of the z-order of the windows itself
        /// </summary>
        public static ReadOnlyCollection<Window> GetWindowsInZOrder()
        {
            // The window list and the handle list are built in the same order, so an index found
            // in the handles also picks the matching Window.
            var listWindows = Application.Current.Windows.Cast<Window>().ToList();

            // get all windows of the current thread in order of current z-order
            var listWindowHandles = new List<IntPtr>();
            foreach (Window window in listWindows)
            {
                listWindowHandles.Add(new WindowInteropHelper(window).Handle);
            }

            var listWindowsZOrder = new List<Window>();
            UnsafeNativeMethods.EnumThreadWindows(UnsafeNativeMethods.GetCurrentThreadId(),
                (hwnd, lParam) =>
                {
                    // IndexOf is linear, so the cost grows with windows times thread windows; fine
                    // for the usual small number of windows.
                    int i = listWindowHandles.IndexOf(hwnd);
                    if (i >= 0)
                    {
                        listWindowsZOrder.Add(listWindows[i]);
                    }
                    return true;
                }, IntPtr.Zero);

            return new ReadOnlyCollection<Window>(listWindowsZOrder);
        }
    }
    #endregion ApplicationUtility
}

namespace Sytato.Utility.Windows.Converters
{
    #region DescendentConverter
    /// <summary>
    /// Find a descendent item for the given item using its name or names
    /// </summary>
    /// <example>
    /// Find a descendent 't1' of StackPanel 's1'
    ///     Converter={ctWindows:DescendentConverter},ConverterParameter='t1'
    ///     Text="{Binding ElementName=s1, Converter={ctWindows:DescendentConverter}, ConverterParameter='t1', Path=Text}" 
    /// Find a descendent of 's1' named 't1' and its property X1
    ///     Text="{Binding ElementName=s1, Converter={ctWindows:DescendentConverter}, ConverterParameter='t1.X1', Path=Text}" 
    /// </example>
    public class DescendentConverter : IValueConverter
    {
        /// <summary>
        /// Convert the given item to a backing path where the binding source is another framework element name.
        /// XAML doesn't support lookup by name, this method permits this.
        /// e.g.: Text="{Binding ElementName=s1, Converter={ctWindows:DescendentConverter}, ConverterParameter='t1', Path=Text}"
        /// </summary>
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            Object objValueToReturn = null;

            // Any missing value or a non-string parameter gives null, so the binding shows its
            // fallback rather than throwing.
            if (value != null && parameter != null && parameter is string)
            {
                // find framework element recursively, using parameter as name
                var elem = value as FrameworkElement;
                // The first name finds the descendant element by Name; every later segment is read
                // as a public property of the previous result. Example: "t1.Tag.Length" finds t1,
                // then its Tag, then the Length of that tag.
                string[] astrNames = (parameter as string).Split('.');
                int cNames = astrNames.Length;
                if (elem != null && cNames > 0)
                {
                    objValueToReturn = VisualTreeUtility.FindDescendant<FrameworkElement>(elem, 
                        delegate(FrameworkElement elemChild){ return elemChild.Name == astrNames[0]; });
                    
                    // for each of the remaining items in State.ConverterParameter (e.g.: 'Tag.Text'), lookup the corresponding property/value
                    for (int i = 1; i < cNames; i++)
                    {
                        if (objValueToReturn == null)
                        {
                            break;
                        }

                        // GetProperty here may throw when a type has more than one property with
                        // that name, for example through an overload hiding another property.
                        PropertyInfo propInfo = objValueToReturn.GetType().GetProperty(astrNames[i]);
                        if (propInfo == null)
                        {
                            // An unknown property name yields null, and the next pass of the loop
                            // then stops early.
                            objValueToReturn = null;
                        }
                        else
                        {
                            objValueToReturn = propInfo.GetValue(objValueToReturn, null);
                        }
                    }
                }
            }

            return objValueToReturn;
        }

        /// <summary>
        /// Needed because we're a value converter;  not implemented on this converter
        /// </summary>
        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // UnsetValue tells the binding no value is produced, so two-way bindings leave the
            // source unchanged.
            return DependencyProperty.UnsetValue;
        }
    }
    #endregion DescendentConverter

    #region JScriptDataTemplateSelector
    /// <summary>
    /// JScriptDataTemplateSelector
    /// </summary>
    public sealed class JScriptDataTemplateSelector : DataTemplateSelector
    {
        JScriptEvaluator m_evaluator;
        string m_strCode;

        public JScriptEvaluator Evaluator
        {
            get
            {
                if (m_evaluator == null)
                {
                    m_evaluator = new JScriptEvaluator();
                }
                return m_evaluator;
            }
            set { m_evaluator = value; }
        }

        public string Code
        {
            get { return m_strCode; }
            set { m_strCode = value; }
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Code is handed to the script's eval with item and container in scope; a null Code
            // reaches eval unchanged.
            return Evaluator.SelectDataTemplate(m_strCode, item, container);
        }
    }
    #endregion JScriptDataTemplateSelector

    #region JScriptStyleSelector
    /// <summary>
    /// JScriptStyleSelector
    /// </summary>
    public sealed class JScriptStyleSelector : StyleSelector
    {
        JScriptEvaluator m_evaluator;
        string m_strCode;
        public JScriptEvaluator Evaluator
        {
            get
            {
                if (m_evaluator == null)
                {
                    m_evaluator = new JScriptEvaluator();
                }
                return m_evaluator;
            }
            set { m_evaluator = value; }
        }

        public string Code
        {
            get { return m_strCode; }
            set 
            { 
                m_strCode = value; 
            }
        }

        public override Style SelectStyle(object item, DependencyObject container)
        {
            return Evaluator.SelectStyle(m_strCode, item, container);
        }
    }
    #endregion JScriptStyleSelector

    #region JScriptEvaluator
    /// <summary>
    /// JScriptEvaluator
    /// </summary>
    public sealed class JScriptEvaluator
    {
        /// <summary>
        /// Create class with some default imports
        /// </summary>
        public JScriptEvaluator()
        {
            // Imports may be edited only before the first script call; the compiled assembly is
            // built once and later changes to the list are ignored.
            m_listImports = new ObservableCollection<string>();
            Imports.Add("System");
            Imports.Add("System.Windows");
        }

        public ObservableCollection<string> Imports
        {
            get { return m_listImports; }
        }

        /// <summary>
        /// Each function evaluates the given text with its own parameters in scope, so expressions
        /// refer to value, values, item or container by these names.
        /// </summary>
        const String c_strSourceCode =
            @"
			class OurJScriptCaller
			{
				public function ConvertValue(code : String, value : Object) : Object
				{
					return eval(code);
				}

				public function ConvertValues(code : String, values : Object[]) : Object
				{
					return eval(code);
				}

				public function SelectStyle(code : String, item : Object, container : Object) : Style
				{
					return eval(code);
				}

				public function SelectDataTemplate(code : String, item : Object, container : Object) : DataTemplate
				{
					return eval(code);
				}
			}
			";

        ObservableCollection<String> m_listImports;

        // One variable stored per type of script
        Func<String, Object, Object> m_fnConvertValue;
        Func<String, Object[], Object> m_fnConvertValues;
        Func<String, Object, Object, Style> m_fnSelectStyle;
        Func<String, Object, Object, DataTemplate> m_fnSelectDataTemplate;

        internal Func<String, Object, Object> ConvertValue
        {
            get
            {
                if (m_fnConvertValue == null)
                {
                    CreateDelegates();
                }
                return m_fnConvertValue;
            }
        }

        internal Func<String, Object[], Object> ConvertValues
        {
            get
            {
                // All four getters test m_fnConvertValue because CreateDelegates sets every
                // delegate together; that one field stands for the whole set.
                if (m_fnConvertValue == null)
                {
                    CreateDelegates();
                }
                return m_fnConvertValues;
            }
        }

        internal Func<String, Object, Object, Style> SelectStyle
        {
            get
            {
                if (m_fnConvertValue == null)
                {
                    CreateDelegates();
                }
                return m_fnSelectStyle;
            }
        }

        internal Func<String, Object, Object, DataTemplate> SelectDataTemplate
        {
            get
            {
                if (m_fnConvertValue == null)
                {
                    CreateDelegates();
                }
                return m_fnSelectDataTemplate;
            }
        }

        void CreateDelegates()
        {
            StringBuilder sb = new StringBuilder();
            foreach (String s in m_listImports)
            {
                sb.AppendLine("import " + s + ";");
            }
            sb.AppendLine(c_strSourceCode);

            // Set up a new JScript compiler provider to build the assembly
            var parameters = new CompilerParameters();
            parameters.GenerateInMemory = true;

            // Every loaded assembly with a file on disk is referenced so scripts can use any type
            // the application has loaded; dynamic assemblies and ones without a file are skipped
            // because they have no path to pass the compiler.
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (!(assembly is System.Reflection.Emit.AssemblyBuilder) &&
                    File.Exists(assembly.Location))
                {
                    parameters.ReferencedAssemblies.Add(assembly.Location);
                }
            }

            CodeDomProvider codedomprovider = new JScriptCodeProvider();
            // Compile errors are not checked here, so a failing compilation surfaces when
            // CompiledAssembly is read or the type is not found.
            var cr = codedomprovider.CompileAssemblyFromSource(parameters, sb.ToString());
            Assembly assemblyCompilation = cr.CompiledAssembly;
            // The class is declared without a package, so its full type name is just
            // OurJScriptCaller.
            Object obj = Activator.CreateInstance(assemblyCompilation.GetType("OurJScriptCaller"));

            m_fnConvertValue = DelegateBuilder<Object>.FromMethod<String, Object>(obj, "ConvertValue");
            m_fnConvertValues = DelegateBuilder<Object>.FromMethod<String, Object[]>(obj, "ConvertValues");
            m_fnSelectStyle = DelegateBuilder<Style>.FromMethod<String, Object, Object>(obj, "SelectStyle");
            m_fnSelectDataTemplate = DelegateBuilder<DataTemplate>.FromMethod<String, Object, Object>(obj, "SelectDataTemplate");
        }
    }
    #endregion JScriptEvaluator
}

namespace Sytato.Utility.Windows
{
    #region MenuItemInfoOld
    /// <summary>
    /// A menu item that is implicitly stored in a string of toolbar items. e.g.: "File|Submenu1\Submenu2"
    /// </summary>
    public sealed class MenuItemInfo
    {
        public MenuItemInfo()
        {
        }

        public String Caption
        {
            get;
            set;
        }

        public ICommand Command
        {
            get;
            set;
        }

        public object CommandParameter
        {
            get;
            set;
        }
    }
    #endregion MenuItemInfoOld
}

namespace Sytato.Utility.Windows.Converters
{
    /// <summary>
    /// StringCollectionConverter
    /// </summary>
    public class StringCollectionConverter : IValueConverter
    {
        /// <summary>
        /// Converter Parameter
        /// </summary>
        public string Separator { get; set; }

        #region IValueConverter
        /// <summary>
        /// Convert collection object
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            IEnumerable collection = value as IEnumerable;
            var builder = new StringBuilder();
            // A value that is not enumerable, including null, gives an empty string.
            if (collection != null)
            {
                foreach (object item in collection)
                {
                    // The separator is placed between items only, and an item whose ToString is
                    // empty adds nothing yet still lets the next separator through only when text
                    // came before. Example: ["a","b"] with ", " gives "a, b".
                    if (builder.Length != 0)
                    {
                        builder.Append(Separator);
                    }
                    // A null item in the collection throws here.
                    builder.Append(item.ToString());
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Converting Back not needed
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }
        #endregion IValueConverter
    }

}

namespace Sytato.Utility.Windows.Converters
{
    #region JScriptValueConverter
    /// <summary>
    /// JScriptValueConverter
    /// </summary>
    public sealed class JScriptValueConverter : IValueConverter, IMultiValueConverter 
    {
        JScriptEvaluator m_evaluator;

        public JScriptEvaluator Evaluator
        {
            get
            {
                if (m_evaluator == null)
                {
                    m_evaluator = new JScriptEvaluator();
                }
                return m_evaluator;
            }
            set { m_evaluator = value; }
        }

        #region IValueConverter implementation
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The converter parameter holds the script text; a binding without a
            // ConverterParameter throws here.
            return Evaluator.ConvertValue(parameter.ToString(), value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion IValueConverter implementation

        #region IMultiValueConverter implementation
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The multi-binding values arrive in binding order as the values array inside the
            // script.
            return Evaluator.ConvertValues(parameter.ToString(), values);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion IMultiValueConverter implementation
    }
    #endregion JScriptValueConverter
}

namespace Sytato.Utility.Windows
{
    #region Interfaces
    /// <summary>
    /// An interface used to be able to activate or deactivate items that become active under a certain scope
    /// </summary>
    public interface IActivatable
    {
        /// <summary>
        /// Query whether the current object is active
        /// </summary>
        bool IsActive { get; }

        /// <summary>
        /// create a Scope with a dispose method that return the active state to what it was before activation
        /// If we are already active, the scope does nothing on dispose
        /// </summary>
        Scope Activate();
    }
    #endregion Interfaces

    #region OurMessages
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // This class was auto-generated by the StronglyTypedResourceBuilder
    // class via a tool like ResGen or Visual Studio.
    // To add or remove a member, edit your .ResX file then rerun ResGen
    // with the /str option, or rebuild your VS project.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class OurMessages
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal OurMessages()
        {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // The manager is created on first use and kept; two threads racing here each build
                // one, and either result works the same.
                if ((object.ReferenceEquals(resourceMan, null)))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Sytato.Utility.Windows.OurMessages", typeof(OurMessages).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string ArgumentNotWpfElement 
        {
            get { return OurMessages.ResourceManager.GetString("ArgumentNotWpfElement", resourceCulture); }
        }
    }
    #endregion OurMessages
}
