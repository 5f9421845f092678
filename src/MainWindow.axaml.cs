/*
 * Runs the login window: the user button opens a non-admin ServiceWindow and closes this window,
 * while the admin button opens an admin ServiceWindow only when the typed password equals the
 * configured code, and otherwise turns the error label red.
 */
using System;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Media;

namespace DemoService;

public partial class MainWindow : Window
{
    // The code comes from DEMOSERVICE_ADMIN_CODE; the default is 0000.
    private readonly string adminCode = Environment.GetEnvironmentVariable("DEMOSERVICE_ADMIN_CODE") ?? "0000";

    public MainWindow()
    {
        InitializeComponent();
        Background = Colors.white;
        UserButton.Background = Colors.orange;
        PasswordError.Foreground = Colors.white;
        AdminButton.Background = Colors.orange;
    }

    private void UserLogIn(object? sender, RoutedEventArgs args)
    {
        var serviceWindow = new ServiceWindow(false);
        serviceWindow.Show();
        this.Close();
    }

    private void AdminLogIn(object? sender, RoutedEventArgs args)
    {
        if (PasswordCheck(Password.Text))
        {
            var serviceWindow = new ServiceWindow(true);
            serviceWindow.Show();
            this.Close();
        }
        else
        {
            PasswordError.Foreground = Colors.red;
        }
    }

    private bool PasswordCheck(string? password)
    {
        // A null Text never matches because adminCode cannot be null, and string equality here is
        // exact and case-sensitive.
        if(password == adminCode)
        {
            return true;
        }
        return false;
    }
}
