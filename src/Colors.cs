using Avalonia.Media;

namespace DemoService;

// The brushes the windows paint with; MainWindow finds this class before Avalonia.Media.Colors.
public static class Colors
{
    public static readonly IBrush white = Brushes.White;
    public static readonly IBrush orange = SolidColorBrush.Parse("#FF9C1A");
    public static readonly IBrush red = Brushes.Red;
    public static readonly IBrush lightYellow = Brushes.LightYellow;
}
