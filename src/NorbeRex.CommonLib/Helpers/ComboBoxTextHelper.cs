/*
 * Shows a gray hint inside an editable ComboBox while its text is empty. Setting the Watermark
 * attached property hooks the ComboBox's visibility changes. The first time the box becomes
 * visible, a WatermarkAdorner carrying the hint is laid over the template's text box.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace NorbeRex.CommonLib.Helpers
{
    public static class ComboBoxTextHelper
    {
        public static string GetWatermark(DependencyObject obj)
        {
            return (string)obj.GetValue(WatermarkProperty);
        }

        public static void SetWatermark(DependencyObject obj, string value)
        {
            obj.SetValue(WatermarkProperty, value);
        }

        /// <summary>
        /// The default is an empty string, and the callback runs only when the effective value
        /// changes, so setting an empty string on a fresh element does nothing.
        /// </summary>
        public static readonly DependencyProperty WatermarkProperty =
            DependencyProperty.RegisterAttached("Watermark", typeof(string), typeof(ComboBoxTextHelper),
            new FrameworkPropertyMetadata(string.Empty, OnWatermarkChanged));

        private static void OnWatermarkChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var combo = d as ComboBox;
            // Any other element type keeps the value but gets no watermark.
            if (combo != null)
            {
               // The hint text is read from the property when the adorner is created, not when
               // this handler is added.
               combo.IsVisibleChanged += (s, ev) =>
                {           
                    if (combo.IsVisible)
                    {
                        // Template parts do not exist until the template is applied, so FindName
                        // could return null without this call.
                        combo.ApplyTemplate();
                        var textBox = combo.Template.FindName("PART_EditableTextBox", combo) as TextBox;
                        if (textBox != null)
                        {
                            // This is null when no adorner decorator sits above the text box, and
                            // then no hint is shown.
                            var layer = AdornerLayer.GetAdornerLayer(textBox);
                            if (layer != null)
                            {
                                var watermarkAdorner = layer.GetAdorners(textBox)?
                                    .OfType<WatermarkAdorner>()
                                    .FirstOrDefault();

                                // A text box keeps at most one such adorner, so later visibility
                                // changes find the existing one and hints do not stack.
                                if (watermarkAdorner == null)
                                {
                                    watermarkAdorner = new WatermarkAdorner(textBox, GetWatermark(combo));
                                    layer.Add(watermarkAdorner);
                                    watermarkAdorner.InvalidateVisual();
                                }
                            }
                        }
                    }
                };
            }
        }
    }
}
