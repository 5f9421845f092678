/*
 * Edits one Service through a form. The Service overload copies an existing service into the text
 * boxes, while the plain constructor leaves them empty. Save checks every box first and only then
 * writes the values back into that same object, stores it through a short-lived Context and leaves
 * through the back handler. A failed check only turns the error text red, and the form stays open.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using DemoService.Models;
using DemoService.Utils;

namespace DemoService;

public partial class AddEditWindow : Window
{
    /// <summary>
    /// Starts as a blank Service with Id 0, so a form opened from Add saves a new row. The Service
    /// overload replaces it.
    /// </summary>
    private readonly Service service = new();

    public AddEditWindow()
    {
        InitializeComponent();
        Background = Colors.white;
        // Hidden like MainWindow's notice until a failed check turns it red.
        InputError.Foreground = Colors.white;
        SaveButton.Background = Colors.orange;
        BackButton.Background = Colors.orange;
    }

    /// <summary>
    /// this() runs first, so the controls and colours exist before the boxes are filled.
    /// </summary>
    public AddEditWindow(Service service) : this()
    {
        this.service = service;
        TitleTextBox.Text = service.Title;
        // ToString and the TryParse calls in SaveButton_Click both use the current culture, so a
        // value shown here parses back unchanged.
        CostTextBox.Text = service.Cost.ToString();
        DurationTextBox.Text = service.DurationInSeconds.ToString();
        DiscountTextBox.Text = service.Discount.ToString();
        ImagePathTextBox.Text = service.MainImagePath;
    }

    private void SaveButton_Click(object sender, RoutedEventArgs args)
    {
        // Title must not be blank, cost and discount must parse as decimals, and duration must
        // parse as an int. Discount must lie within 0 to 1 inclusive, so "1" passes as a full
        // discount and "1.5" fails.
        if (string.IsNullOrWhiteSpace(TitleTextBox.Text)
            || !decimal.TryParse(CostTextBox.Text, out var cost)
            || !int.TryParse(DurationTextBox.Text, out var duration)
            || !decimal.TryParse(DiscountTextBox.Text, out var discount)
            || discount < 0 || discount > 1)
        {
            InputError.Foreground = Colors.red;
            return;
        }
        // Reached only when every check passed, so a failed save leaves the Service unchanged.
        service.Title = TitleTextBox.Text;
        service.Cost = cost;
        service.DurationInSeconds = duration;
        service.Discount = discount;
        service.MainImagePath = ImagePathTextBox.Text;
        using (var context = new Context())
        {
            // A service without a key yet is inserted, one with a key is updated.
            context.Update(service);
            context.SaveChanges();
        }
        // Leaves through the same path as the Back button, so the tests expect the new
        // ServiceWindow to show the saved row.
        BackButton_Click(sender, args);
    }

    private void BackButton_Click(object sender, RoutedEventArgs args)
    {
        var serviceWindow = new ServiceWindow(true);
        serviceWindow.Show();
        Close();
    }
}
