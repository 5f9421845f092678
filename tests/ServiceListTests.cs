/*
 * Checks the user list of a ServiceWindow opened with false. The list must show every service in
 * Id order, sort by cost, filter by discount band and search by title, and each is compared
 * against Context.Services. xUnit builds a new instance for each test, so each test starts with a
 * fresh window with no sort, band or search.
 */
using System.Linq;
using Avalonia.Controls;
using Avalonia.Controls.Documents;
using Avalonia.Headless.XUnit;
using DemoService.Utils;
using Xunit;

namespace DemoService.Tests;

public class ServiceListTests
{
    private readonly ServiceWindow window = new(false);
    private ListBox List => window.Find<ListBox>("UserServicesListBox");

    public ServiceListTests() => window.Show();

    /// <summary>
    /// Setting SelectedIndex alone must refresh the list.
    /// </summary>
    private void Select(string box, int index) => window.Find<ComboBox>(box).SelectedIndex = index;

    [AvaloniaFact]
    public void ListShowsEveryServiceWithImageTitleCostDurationAndDiscount()
    {
        var services = Context.Services;
        Assert.Equal(services.Select(s => s.Id), TestApp.Shown(List).Select(s => s.Id));
        // The first service's image file must exist under the program's folder, or the Source is
        // null.
        Assert.NotNull(TestApp.InRow<Image>(List, 0).Source);
        Assert.Equal(services[0].Title, TestApp.InRow<TextBlock>(List, 0, "ServiceName").Text);
        // Gathers the Run texts of the row's text blocks. Each of cost, duration and discount must
        // appear there as its own ToString().
        var runs = TestApp.InRow<StackPanel>(List, 0).Children.OfType<TextBlock>().SelectMany(b => b.Inlines!.OfType<Run>()).Select(r => r.Text).ToList();
        Assert.All(new object[] { services[0].Cost, services[0].DurationInSeconds, services[0].Discount }, value => Assert.Contains(value.ToString(), runs));
    }

    [AvaloniaFact]
    public void SortOrdersByCostUpDownAndBackToNone()
    {
        var services = Context.Services;
        Select("SortComboBox", 1);
        // Index 1 sorts by cost ascending, 2 sorts descending, and 0 returns to Id order.
        Assert.Equal(services.Select(s => s.Cost).Order(), TestApp.Shown(List).Select(s => s.Cost));
        Select("SortComboBox", 2);
        Assert.Equal(services.Select(s => s.Cost).OrderDescending(), TestApp.Shown(List).Select(s => s.Cost));
        Select("SortComboBox", 0);
        Assert.Equal(services.Select(s => s.Id), TestApp.Shown(List).Select(s => s.Id));
    }

    [AvaloniaFact]
    public void BandsAreHalfOpenAndTheLastTakesAFullDiscount()
    {
        // The seed has discounts of exactly 0.05 and 1, on the edges of bands.
        var bands = new[] { (0M, 0.05M), (0.05M, 0.15M), (0.15M, 0.30M), (0.30M, 0.70M), (0.70M, 1.01M) };
        // Filter index n picks bands[n - 1]. Low is inclusive and high exclusive, so 0.05 falls
        // into band 2, and band 5 ends at 1.01 so that 1 is included.
        for (var band = 1; band <= bands.Length; band++)
        {
            Select("FilterComboBox", band);
            var (low, high) = bands[band - 1];
            Assert.Equal(Context.Services.Where(s => s.Discount >= low && s.Discount < high).Select(s => s.Id), TestApp.Shown(List).Select(s => s.Id));
        }
        // The loop ends on band 5, which must hold the seed's full discount.
        Assert.Contains(TestApp.Shown(List), s => s.Discount == 1M);
    }

    [AvaloniaFact]
    public void SearchIgnoresCaseAndKeepsSortAndBand()
    {
        Select("SortComboBox", 2);
        // The search is upper case but matches titles in lower case, and the results keep the
        // descending cost order.
        TestApp.Search(window, "КУЗОВА");
        Assert.Equal(["Покраска кузова", "Полировка кузова", "Мойка кузова"], TestApp.Shown(List).Select(s => s.Title));
        // Band 5 (0.70 up to 1.01) keeps two of the three matches, still in cost order.
        Select("FilterComboBox", 5);
        Assert.Equal(["Полировка кузова", "Мойка кузова"], TestApp.Shown(List).Select(s => s.Title));
    }
}
