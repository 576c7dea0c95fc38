/*
 * Draws the watermark text in gray at the top-left of an empty TextBox. It repaints on every text
 * change and draws nothing once the box holds text or is hidden.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace NorbeRex.CommonLib.Helpers
{
    public class WatermarkAdorner : Adorner
    {
        /// <summary>
        /// This is never shown; it only holds the text, brush, font and margin that OnRender reads.
        /// </summary>
        private readonly TextBlock _textBlock;

        /// <summary>
        /// The element is expected to be a TextBox, since the constructor subscribes to its
        /// TextChanged.
        /// </summary>
        public WatermarkAdorner(UIElement element, string watermark)
            : base(element)
        {
            // Lets clicks pass through to the text box beneath.
            IsHitTestVisible = false;
            _textBlock = new TextBlock
            {
                Text = watermark,
                Foreground = Brushes.Gray,
                Margin = new System.Windows.Thickness(2, -1, 0, 0),
                FontSize = 12
            };

            (element as TextBox).TextChanged += (s, e) =>
            {
                // Re-rendering after each edit makes the hint reappear when the text is cleared
                // and vanish on the first typed character.
                InvalidateVisual();
            };
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            if (!AdornedElement.IsVisible)
                return;

            var textBox = AdornedElement as TextBox;

            if (textBox != null && string.IsNullOrEmpty(textBox.Text))
            {
                // The margin serves as a drawing offset: (2, -1) starts the text 2 units right of
                // and 1 unit above the text box's origin, at size 12.
                drawingContext.DrawText(
                    new FormattedText(_textBlock.Text,
                        CultureInfo.CurrentUICulture,
                        System.Windows.FlowDirection.LeftToRight,
                        new Typeface(_textBlock.FontFamily, _textBlock.FontStyle, _textBlock.FontWeight, _textBlock.FontStretch),
                        _textBlock.FontSize,
                        _textBlock.Foreground),
                    new System.Windows.Point(_textBlock.Margin.Left, _textBlock.Margin.Top));
            }
        }
    }
}
