// Stand-in for the SkiaSharp.Views.Maui.Controls package, which no registry here serves and whose
// platform handlers need a real window: SKCanvasView paints into an off-screen SkiaSharp surface
// of the view's size and keeps the last frame, and its touches come from the host (SendTouch).
using SkiaSharp.Views.Maui;

namespace SkiaSharp.Views.Maui
{
    public enum SKTouchAction
    {
        Pressed,
        Moved,
        Released,
    }

    public sealed class SKPaintSurfaceEventArgs : EventArgs
    {
        public SKPaintSurfaceEventArgs(SKSurface surface, SKImageInfo info)
        {
            Surface = surface;
            Info = info;
        }

        public SKSurface Surface { get; }
        public SKImageInfo Info { get; }
    }

    public sealed class SKTouchEventArgs : EventArgs
    {
        public SKTouchEventArgs(SKTouchAction actionType, SKPoint location)
        {
            ActionType = actionType;
            Location = location;
        }

        public SKTouchAction ActionType { get; }
        public SKPoint Location { get; }
        public bool Handled { get; set; }
    }
}

namespace SkiaSharp.Views.Maui.Controls
{
    public class SKCanvasView : View
    {
        public bool EnableTouchEvents { get; set; }

        /// <summary>The frame painted last, in the view's size; null until the view has a size.</summary>
        public SKImage? LastFrame { get; private set; }

        /// <summary>Paints a frame now, through OnPaintSurface.</summary>
        public void InvalidateSurface()
        {
            var info = new SKImageInfo((int)Width, (int)Height);
            if (info.Width <= 0 || info.Height <= 0)
                return;
            using var surface = SKSurface.Create(info);
            OnPaintSurface(new SKPaintSurfaceEventArgs(surface, info));
            LastFrame?.Dispose();
            LastFrame = surface.Snapshot();
        }

        /// <summary>A touch from the host, in the view's pixels; ignored unless touch events are on.</summary>
        public void SendTouch(SKTouchAction action, SKPoint location)
        {
            if (EnableTouchEvents)
                OnTouch(new SKTouchEventArgs(action, location));
        }

        /// <summary>A new size gets a new frame.</summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            InvalidateSurface();
        }

        protected virtual void OnPaintSurface(SKPaintSurfaceEventArgs e)
        {
        }

        protected virtual void OnTouch(SKTouchEventArgs e)
        {
        }
    }
}
