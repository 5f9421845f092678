/*
 * Drives the add, edit and delete paths through headless windows against the live database. Each
 * test logs in as administrator and clicks buttons, then checks the rows read anew through
 * Context.Services and the single window left open. A row a test creates is removed through
 * TestApp.Change right after it is read back and before the value asserts, so a failed assert does
 * not leave it in the database.
 */
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using DemoService.Models;
using DemoService.Utils;
using Xunit;

namespace DemoService.Tests;

public class AddEditTests
{
    /// <summary>
    /// Opening the form must close the list, so exactly one window, the form, is left.
    /// </summary>
    private static AddEditWindow Form() => Assert.IsType<AddEditWindow>(Assert.Single(TestApp.Windows));

    /// <summary>
    /// Duration is always "45", which is why the tests expect 45 after saving.
    /// </summary>
    private static void Fill(AddEditWindow form, string title, string cost, string discount)
    {
        form.Find<TextBox>("TitleTextBox").Text = title;
        form.Find<TextBox>("CostTextBox").Text = cost;
        form.Find<TextBox>("DurationTextBox").Text = "45";
        form.Find<TextBox>("DiscountTextBox").Text = discount;
    }

    // Finds the service by its title in the administrator's list and clicks a button of its row.
    private static ServiceWindow ClickInRow(Service service, string button)
    {
        // Searching by the title leaves this service as row 0, so titles made by these tests must
        // be unique in the database.
        var list = TestApp.LogInAsAdmin();
        TestApp.Search(list, service.Title);
        TestApp.Click(TestApp.InRow<Button>(list.Find<ListBox>("ServicesListBox"), 0, button));
        return list;
    }

    [AvaloniaFact]
    public void AddOpensEmptyFormAndSavesNewServiceIntoTheList()
    {
        TestApp.LogInAsAdmin().Click("AddButton");
        var form = Form();
        Assert.True(string.IsNullOrEmpty(form.Find<TextBox>("TitleTextBox").Text));
        // 0.2M.ToString() follows the current culture, as the form's parse does.
        Fill(form, "Новая услуга", "1234", 0.2M.ToString());
        form.Click("SaveButton");

        // Assert.Single also fails if an earlier run left a row with the same title.
        var added = Assert.Single(Context.Services, s => s.Title == "Новая услуга");
        TestApp.Change(context => context.Remove(added));
        Assert.Equal((1234M, 45, 0.2M), (added.Cost, added.DurationInSeconds, added.Discount));
        var list = Assert.IsType<ServiceWindow>(Assert.Single(TestApp.Windows));
        Assert.Contains(TestApp.Shown(list.Find<ListBox>("ServicesListBox")), s => s.Id == added.Id);
    }

    /// <summary>
    /// The cases are a blank title, a cost that is not a number, and a discount above 1.
    /// </summary>
    [AvaloniaTheory]
    [InlineData("", "100", "0")]
    [InlineData("Услуга", "abc", "0")]
    [InlineData("Услуга", "100", "1.5")]
    public void WrongInputShowsErrorAndSavesNothing(string title, string cost, string discount)
    {
        // Taken before opening the form and compared at the end, so nothing may be inserted even
        // after Back.
        var count = Context.Services.Count;
        TestApp.LogInAsAdmin().Click("AddButton");
        var form = Form();
        Fill(form, title, cost, discount);
        form.Click("SaveButton");
        Assert.Same(form, Assert.Single(TestApp.Windows));
        Assert.Same(Colors.red, form.Find<TextBlock>("InputError").Foreground);
        form.Click("BackButton");
        Assert.IsType<ServiceWindow>(Assert.Single(TestApp.Windows));
        Assert.Equal(count, Context.Services.Count);
    }

    [AvaloniaFact]
    public void EditOpensFilledFormAndUpdatesTheRow()
    {
        var service = new Service { Title = "Услуга до правки", Cost = 500, DurationInSeconds = 10 };
        TestApp.Change(context => context.Add(service));
        ClickInRow(service, "EditButton");
        var form = Form();
        Assert.Equal("Услуга до правки", form.Find<TextBox>("TitleTextBox").Text);
        // Parsed rather than compared as text, because the box shows Cost in the current culture's
        // format.
        Assert.Equal(500M, decimal.Parse(form.Find<TextBox>("CostTextBox").Text!));
        Fill(form, "Услуга после правки", "700", 0.3M.ToString());
        form.Click("SaveButton");

        // The same Id shows that the save updated the row instead of inserting a new one.
        var edited = Assert.Single(Context.Services, s => s.Id == service.Id);
        TestApp.Change(context => context.Remove(edited));
        Assert.Equal(("Услуга после правки", 700M, 45, 0.3M), (edited.Title, edited.Cost, edited.DurationInSeconds, edited.Discount));
        Assert.IsType<ServiceWindow>(Assert.Single(TestApp.Windows));
    }

    [AvaloniaFact]
    public void DeleteRemovesTheServiceFromDatabaseAndList()
    {
        var service = new Service { Title = "Удаляемая услуга", Cost = 300, DurationInSeconds = 5 };
        TestApp.Change(context => context.Add(service));
        var list = ClickInRow(service, "DeleteButton");
        Assert.DoesNotContain(Context.Services, s => s.Id == service.Id);
        // The search still holds the deleted title, so the list shows nothing and stays the only
        // window.
        Assert.Empty(TestApp.Shown(list.Find<ListBox>("ServicesListBox")));
        Assert.Same(list, Assert.Single(TestApp.Windows));
    }
}
