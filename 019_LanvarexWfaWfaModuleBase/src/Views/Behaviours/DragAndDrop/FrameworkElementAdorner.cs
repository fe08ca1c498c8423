/*
 * Adorner that draws a one-unit green rectangle around the adorned element, sized from its current
 * ActualWidth and ActualHeight. The constructor looks up the element's adorner layer and adds
 * itself at once, so the element must already have an AdornerLayer above it. Update makes the
 * layer refresh the element's adorners and shows this one again, while Remove only collapses it
 * and leaves it in the layer.
 */
namespace Lanvarex.Wfa.WfaModuleBase.Views.Behaviours.DragAndDrop
{
    using System.Windows;
    using System.Windows.Documents;
    using System.Windows.Media;
    
    public class FrameworkElementAdorner : Adorner
    {
        private AdornerLayer adornerLayer;
        
        public FrameworkElementAdorner(UIElement adornedElement)
            : base(adornedElement)
	    {
            adornerLayer = AdornerLayer.GetAdornerLayer(AdornedElement);

            adornerLayer.Add(this);
	    }
        
        internal void Update()
        {
            adornerLayer.Update(AdornedElement);
            this.Visibility = Visibility.Visible;
        }

        public void Remove()
		{
            this.Visibility = Visibility.Collapsed;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            var element = AdornedElement as FrameworkElement;

            var visualBounds = new Rect(new Size(element.ActualWidth, element.ActualHeight));

            var borderPen = new Pen(new SolidColorBrush(Colors.Green), 1);

            drawingContext.DrawRectangle(null, borderPen, visualBounds);
        }
    }
}
