// Stand-in for Xceed.Wpf.Toolkit.BusyIndicator (the toolkit is not served): a ContentControl
// that shows BusyContent over its content while IsBusy is true.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    public class BusyIndicator : ContentControl
    {
        public static readonly DependencyProperty IsBusyProperty =
            DependencyProperty.Register(nameof(IsBusy), typeof(bool), typeof(BusyIndicator));

        public static readonly DependencyProperty BusyContentProperty =
            DependencyProperty.Register(nameof(BusyContent), typeof(object), typeof(BusyIndicator));

        static BusyIndicator()
        {
            var overlay = new FrameworkElementFactory(typeof(Border));
            overlay.SetValue(Border.BackgroundProperty, new SolidColorBrush(Color.FromArgb(0xC0, 0xFF, 0xFF, 0xFF)));
            overlay.SetBinding(VisibilityProperty, new Binding(nameof(IsBusy))
            {
                RelativeSource = RelativeSource.TemplatedParent,
                Converter = new BooleanToVisibilityConverter()
            });
            var busyContent = new FrameworkElementFactory(typeof(ContentPresenter));
            busyContent.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Center);
            busyContent.SetValue(VerticalAlignmentProperty, VerticalAlignment.Center);
            busyContent.SetBinding(ContentPresenter.ContentProperty, new Binding(nameof(BusyContent))
            {
                RelativeSource = RelativeSource.TemplatedParent
            });
            overlay.AppendChild(busyContent);
            var root = new FrameworkElementFactory(typeof(Grid));
            root.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));
            root.AppendChild(overlay);
            TemplateProperty.OverrideMetadata(typeof(BusyIndicator),
                new FrameworkPropertyMetadata(new ControlTemplate(typeof(BusyIndicator)) { VisualTree = root }));
        }

        /// <summary>
        /// IsBusy shows the overlay at once in this stub, while the Xceed control waits for its
        /// DisplayAfter delay (a tenth of a second by default) and also shows a progress bar.
        /// </summary>
        public bool IsBusy
        {
            get => (bool)GetValue(IsBusyProperty);
            set => SetValue(IsBusyProperty, value);
        }

        public object BusyContent
        {
            get => GetValue(BusyContentProperty);
            set => SetValue(BusyContentProperty, value);
        }
    }
}
