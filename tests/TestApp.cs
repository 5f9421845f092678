/*
 * Hosts the program's App on Avalonia's headless platform for xUnit. It gives tests helpers to
 * start the app, log in, find and click controls, search, read list rows and change the database.
 * Windows tracks open windows through class handlers on the opened and closed events, so a test
 * can assert which single window a click leaves. Tests run one at a time because they share this
 * list, the database and environment variables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Headless;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.VisualTree;
using DemoService.Models;
using DemoService.Utils;
using Xunit;

[assembly: AvaloniaTestApplication(typeof(DemoService.Tests.TestApp))]
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DemoService.Tests;

// Runs the program's App headless over the database that db/setup.sh makes.
public static class TestApp
{
    public static AppBuilder BuildAvaloniaApp() =>
        AppBuilder.Configure<App>().UseHeadless(new AvaloniaHeadlessPlatformOptions());

    // The open windows, as a desktop lifetime lists them.
    public static readonly List<Window> Windows = [];

    static TestApp()
    {
        // Class handlers fire for every Window, including those opened by the program's own
        // handlers.
        Window.WindowOpenedEvent.AddClassHandler(typeof(Window), (window, _) => Windows.Add((Window)window!));
        Window.WindowClosedEvent.AddClassHandler(typeof(Window), (window, _) => Windows.Remove((Window)window!));
    }

    // Closes what an earlier test left open, then lets App open its main window as at start.
    public static Window Start()
    {
        // ToList copies first, because each Close removes the window from Windows through the
        // handler above.
        Windows.ToList().ForEach(window => window.Close());
        var lifetime = new ClassicDesktopStyleApplicationLifetime();
        // Runs only the completion step with a new lifetime, which creates MainWindow without
        // showing it. Show raises the opened event that adds it to Windows.
        new App { ApplicationLifetime = lifetime }.OnFrameworkInitializationCompleted();
        lifetime.MainWindow!.Show();
        return lifetime.MainWindow;
    }

    public static ServiceWindow LogInAsAdmin()
    {
        var login = Start();
        login.Find<TextBox>("Password").Text = "0000";
        login.Click("AdminButton");
        return Assert.IsType<ServiceWindow>(Assert.Single(Windows));
    }

    /// <summary>
    /// A wrong name gives null, which fails at its first use.
    /// </summary>
    public static T Find<T>(this Control control, string name) where T : Control => control.FindControl<T>(name)!;

    public static void Click(this Control control, string name) => Click(control.Find<Button>(name));

    /// <summary>
    /// Raises Click directly, without pointer input.
    /// </summary>
    public static void Click(Button button) => button.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));

    public static void Search(ServiceWindow window, string text)
    {
        var box = window.Find<TextBox>("SearchTextBox");
        box.Text = text;
        // Tests expect this key-up on the box to apply the text to the list.
        box.RaiseEvent(new KeyEventArgs { RoutedEvent = InputElement.KeyUpEvent, Key = Key.A });
    }

    /// <summary>
    /// Reads Items, the services the list currently holds after sorting and filtering.
    /// </summary>
    public static IEnumerable<Service> Shown(ListBox list) => list.Items.Cast<Service>();

    // A control in the visuals of a row of the list.
    public static T InRow<T>(ListBox list, int index, string? name = null) where T : Control
    {
        // Lays out the list first so that row containers exist to search.
        list.UpdateLayout();
        // With no name, the first control of type T in the row is returned. First throws if
        // nothing matches.
        return list.ContainerFromIndex(index)!.GetVisualDescendants().OfType<T>().First(c => name == null || c.Name == name);
    }

    /// <summary>
    /// Applies the change on one new context and saves once.
    /// </summary>
    public static void Change(Action<Context> change)
    {
        using var context = new Context();
        change(context);
        context.SaveChanges();
    }
}
