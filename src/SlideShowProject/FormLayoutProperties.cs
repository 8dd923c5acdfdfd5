/*
 * Holds a form's layout settings as plain settable properties: layout mode, monitor index, size
 * unit, percent and pixel sizes, border style and caption. The constructor calls Init, which
 * copies each public default constant into its property, so a fresh instance starts fullscreen on
 * monitor -1 at 90 by 90 percent.
 */
using System.Windows;

namespace SlideShowProject {
    /// <summary>
    /// Provides information about the layout of the form
    /// </summary>
    public class FormLayoutProperties {
        public const FormLayoutMode DefaultLayoutMode = FormLayoutMode.Fullscreen;
        /// <summary>
        /// default monitor auto detect
        /// </summary>
        public const int DefaultMonitorIndex = -1;
        public static readonly System.Windows.Size DefaultPercentSize = new Size(90, 90);
        public static readonly System.Windows.Size DefaultPixelSize = new Size(800, 600);
        /// <summary>
        /// default size unit percent
        /// </summary>
        public const SizeUnit DefaultSizeUnit = SizeUnit.Percent;
        public const WindowBorderStyle DefaultWindowBorderStyle = WindowBorderStyle.Dialog;
        public const string DefaultWindowCaption = "";


        /// <summary>
        /// constructer
        /// </summary>
        public FormLayoutProperties() {
            // Init is public, so the same reset can be repeated later on an existing instance.
            Init();
        }
        public void Init() {
            LayoutMode = DefaultLayoutMode;
            MonitorIndex = DefaultMonitorIndex;
            SizeUnit = DefaultSizeUnit;            
            // Both sizes are reset whatever SizeUnit holds, so either unit still has a value.
            PercentSize = DefaultPercentSize;
            PixelSize = DefaultPixelSize;
            WindowBorderStyle = DefaultWindowBorderStyle;
            WindowCaption = DefaultWindowCaption;            
        } //Init

        public FormLayoutMode LayoutMode { set; get; }
        public int MonitorIndex { set; get; }
        public SizeUnit SizeUnit { set; get; }
        public Size PercentSize { set; get; }
        public Size PixelSize { set; get; }
        public WindowBorderStyle WindowBorderStyle { set; get; }
        public string WindowCaption { set; get; }


    } //class FormLayoutProperties
} // Namespace
