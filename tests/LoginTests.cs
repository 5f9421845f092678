/*
 * Checks the login window. It covers what opens at start, which list a user or an administrator
 * gets, and the red notice for a wrong or empty code. It also checks that DEMOSERVICE_ADMIN_CODE
 * replaces the default administrator code.
 */
using System;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Xunit;

namespace DemoService.Tests;

public class LoginTests
{
    [AvaloniaFact]
    public void ProgramOpensLoginWindowWithNoticeHidden()
    {
        var login = Assert.IsType<MainWindow>(TestApp.Start());
        Assert.Same(login, Assert.Single(TestApp.Windows));
        Assert.Same(Colors.white, login.Find<TextBlock>("PasswordError").Foreground);
    }

    [AvaloniaFact]
    public void UserLoginOpensReadOnlyListAndClosesLogin()
    {
        var login = TestApp.Start();
        login.Click("UserButton");
        var list = Assert.IsType<ServiceWindow>(Assert.Single(TestApp.Windows));
        // A user gets the read-only list only, with no admin list and no Add button.
        Assert.True(list.Find<ListBox>("UserServicesListBox").IsVisible);
        Assert.False(list.Find<ListBox>("ServicesListBox").IsVisible);
        Assert.False(list.Find<Button>("AddButton").IsVisible);
    }

    [AvaloniaFact]
    public void AdminCodeOpensListWithEditButtonsAndAddButton()
    {
        var list = TestApp.LogInAsAdmin();
        var services = list.Find<ListBox>("ServicesListBox");
        Assert.True(services.IsVisible);
        Assert.False(list.Find<ListBox>("UserServicesListBox").IsVisible);
        Assert.True(list.Find<Button>("AddButton").IsVisible);
        // Row 0 must exist, so the database needs at least one service.
        Assert.NotNull(TestApp.InRow<Button>(services, 0, "DeleteButton"));
    }

    [AvaloniaTheory]
    [InlineData("1234")]
    [InlineData("")]
    public void WrongOrEmptyCodeTurnsNoticeRedAndStays(string code)
    {
        var login = TestApp.Start();
        login.Find<TextBox>("Password").Text = code;
        login.Click("AdminButton");
        // A rejected code keeps the login window as the only window.
        Assert.Same(login, Assert.Single(TestApp.Windows));
        Assert.Same(Colors.red, login.Find<TextBlock>("PasswordError").Foreground);
    }

    [AvaloniaFact]
    public void AdminCodeSettingReplacesDefaultCode()
    {
        // Set before Start builds the login window. Tests run one at a time, so this process-wide
        // setting cannot leak into a parallel test.
        Environment.SetEnvironmentVariable("DEMOSERVICE_ADMIN_CODE", "4321");
        try
        {
            var login = TestApp.Start();
            // The default code no longer opens the list.
            login.Find<TextBox>("Password").Text = "0000";
            login.Click("AdminButton");
            Assert.Same(login, Assert.Single(TestApp.Windows));
            login.Find<TextBox>("Password").Text = "4321";
            login.Click("AdminButton");
            Assert.True(Assert.IsType<ServiceWindow>(Assert.Single(TestApp.Windows)).Find<Button>("AddButton").IsVisible);
        }
        finally
        {
            // Cleared in finally so that later tests get the default code again, even if an assert
            // failed.
            Environment.SetEnvironmentVariable("DEMOSERVICE_ADMIN_CODE", null);
        }
    }
}
