/*
 * Adds a Placeholder attached property that draws gray hint text over a WPF TextBox while the box
 * is empty and enabled. Setting the property hooks the Loaded and TextChanged events. Each of
 * those events calls ShowPlaceholder, which removes any earlier placeholder adorner and adds a
 * fresh one when the text is empty. The hint text is read when the adorner is built and is drawn
 * on the box's adorner layer.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Configurator.Helpers
{
    public static class TextBoxHelper
    {
        public static readonly DependencyProperty PlaceholderProperty =
            DependencyProperty.RegisterAttached("Placeholder", typeof(string), typeof(TextBoxHelper),
                new PropertyMetadata(string.Empty, OnPlaceholderChanged));

        public static string GetPlaceholder(Control control)
        {
            return (string)control.GetValue(PlaceholderProperty);
        }

        public static void SetPlaceholder(Control control, string value)
        {
            control.SetValue(PlaceholderProperty, value);
        }

        private static void OnPlaceholderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is TextBox textBox)
            {
                // Removing the handlers before adding them keeps each one attached only once, even
                // if the placeholder value is set repeatedly.
                textBox.Loaded -= TextBox_Loaded;
                textBox.TextChanged -= TextBox_TextChanged;
                textBox.Loaded += TextBox_Loaded;
                textBox.TextChanged += TextBox_TextChanged;
            }
        }

        private static void TextBox_Loaded(object sender, RoutedEventArgs e)
        {
            ShowPlaceholder(sender as TextBox);
        }

        private static void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            ShowPlaceholder(sender as TextBox);
        }

        private static void ShowPlaceholder(TextBox textBox)
        {
            if (textBox == null) return;

            AdornerLayer layer = AdornerLayer.GetAdornerLayer(textBox);

            // A box that is not yet under an adorner decorator has no layer, so nothing is drawn;
            // the Loaded handler tries again once the box is in the tree.
            if (layer == null) return;

            Adorner[] adorners = layer.GetAdorners(textBox);
            if (adorners != null)
            {
                foreach (Adorner adorner in adorners)
                    if (adorner is PlaceholderAdorner)
                        layer.Remove(adorner);
            }
            // IsEnabled is only read here, and toggling it alone raises neither hooked event, so
            // the hint catches up on the next load or text change.
            if (string.IsNullOrEmpty(textBox.Text) && textBox.IsEnabled)
            {
                layer.Add(new PlaceholderAdorner(textBox, GetPlaceholder(textBox)));
            }
        }

        private sealed class PlaceholderAdorner : Adorner
        {
            private readonly string _text;
            public PlaceholderAdorner(UIElement element, string text) : base(element)
            {
                _text = text;
                // The adorner ignores hit testing, so clicks on the hint go through to the text
                // box.
                IsHitTestVisible = false;
            }

            protected override void OnRender(DrawingContext drawingContext)
            {
                TextBox textBox = (TextBox)AdornedElement;

                double dpi = VisualTreeHelper.GetDpi(textBox).PixelsPerDip;

                FormattedText formattedText = new FormattedText(
                    _text,
                    CultureInfo.CurrentUICulture,
                    FlowDirection.LeftToRight,
                    new Typeface(textBox.FontFamily, textBox.FontStyle, textBox.FontWeight, textBox.FontStretch),
                    textBox.FontSize,
                    Brushes.Gray,
                    dpi);

                // The hint is inset 4 units from the left and centred vertically; for example, a
                // 24-high box with 16-high text gives a top of (24 - 16) / 2 = 4.
                drawingContext.DrawText(formattedText, new Point(4.0, (textBox.ActualHeight - formattedText.Height) / 2.0));
            }
        }
    }
}
