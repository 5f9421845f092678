/*
 * Lists services and lets the user sort them by cost, filter them by discount band and search them
 * by title. The bool constructor shows either the admin list with the add button or the user list
 * without it. Sort, filter and search handlers, and delete, all call DisplayService, which
 * rebuilds displayList and rebinds both list boxes. Add and edit open AddEditWindow and close this
 * window.
 */
using System.Collections.Generic;
using System.Linq;
using Avalonia.Controls;
using Avalonia.Interactivity;
using DemoService.Models;
using DemoService.Utils;
using Avalonia.Input;

namespace DemoService;

public partial class ServiceWindow : Window
{
    /// <summary>
    /// Set only by the bool constructor; the parameterless constructor leaves it false yet binds
    /// and shows both lists.
    /// </summary>
    private readonly bool AdminMode;
    private List<Service> displayList = Context.Services;
    public ServiceWindow()
    {
        InitializeComponent();
        ServicesListBox.ItemsSource = displayList;
        UserServicesListBox.ItemsSource = displayList;
        ServicesListBox.Background = Colors.lightYellow;
        UserServicesListBox.Background = Colors.lightYellow;
        // Index 0 matches no case in either switch of DisplayService, so it means no sorting and
        // no filtering.
        SortComboBox.SelectedIndex = 0;
        FilterComboBox.SelectedIndex = 0;
    }
    public ServiceWindow(bool admin)
    {
        InitializeComponent();
        AdminMode = admin;
        if (AdminMode)
        {
            ServicesListBox.ItemsSource = displayList;
            UserServicesListBox.IsVisible = false;
            ServicesListBox.Background = Colors.lightYellow;
        }
        else
        {
            AddButton.IsVisible = false;
            UserServicesListBox.ItemsSource = displayList;
            ServicesListBox.IsVisible = false;
            UserServicesListBox.Background = Colors.lightYellow;
        }

        SortComboBox.SelectedIndex = 0;
        FilterComboBox.SelectedIndex = 0;
    }
    public void AddButtonClick(object sender, RoutedEventArgs args)
    {
        var addEditWindow = new AddEditWindow();
        addEditWindow.Show();
        Close();
    }
    private void AddButton_Click(object sender, RoutedEventArgs e)
    {
        var addEditWindow = new AddEditWindow();
        addEditWindow.Show();
        Close();
    }
    private void EditButton_Click(object sender, RoutedEventArgs e)
    {
        // The service to edit is the one bound as the clicked button's DataContext; the cast
        // throws if that is not a Service.
        var addEditWindow = new AddEditWindow((Service)((Button)sender).DataContext!);
        addEditWindow.Show();
        Close();
    }
    private void DeleteButton_Click(object sender, RoutedEventArgs e)
    {
        // A short-lived Context is disposed after saving, and DisplayService then rebuilds the
        // list from Context.Services.
        using (var context = new Context())
        {
            context.Remove((Service)((Button)sender).DataContext!);
            context.SaveChanges();
        }
        DisplayService();
    }
    private void SortComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        DisplayService();
    }
    private void SearchTextBox_KeyUp(object sender, KeyEventArgs e)
    {
        DisplayService();
    }
    private void FilterComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        DisplayService();
    }
    private void DisplayService()
    {
        // Starting again from Context.Services each time makes sort, filter and search apply to
        // the full set rather than to the last result. The steps run in order: sort, then filter,
        // then search, and Where keeps the sorted order.
        displayList = Context.Services;

        // Any other index keeps source order; index 1 turns costs 300, 100, 200 into 100, 200,
        // 300.
        switch (SortComboBox.SelectedIndex)
        {
            case 1:
                displayList = displayList.OrderBy(service => service.Cost).ToList();
                break;
            case 2:
                displayList = displayList.OrderByDescending(service => service.Cost).ToList();
                break;
        }
        switch (FilterComboBox.SelectedIndex)
        {
            case 1:
                // Bands are half-open, [low, high), so a discount on a boundary such as 0.05 falls
                // only in the higher band; the last band also takes exactly 1.
                displayList = displayList.Where(x => x.Discount >= 0 && x.Discount < 0.05M).ToList();
                break;

            case 2:
                displayList = displayList.Where(x => x.Discount >= 0.05M && x.Discount < 0.15M).ToList();
                break;
            case 3:
                displayList = displayList.Where(x => x.Discount >= 0.15M && x.Discount < 0.30M).ToList();
                break;
            case 4:
                displayList = displayList.Where(x => x.Discount >= 0.30M && x.Discount < 0.70M).ToList();
                break;
            case 5:
                displayList = displayList.Where(x => x.Discount >= 0.70M && x.Discount <= 1M).ToList();
                break;
        }
        // Lowercasing both sides makes the substring match ignore case, so "CUT" finds "Haircut".
        if (!string.IsNullOrEmpty(SearchTextBox.Text))
        {
            displayList = displayList.Where(x => x.Title.ToLower().Contains(SearchTextBox.Text.ToLower())).ToList();
        }
        // Both list boxes are rebound, even the hidden one.
        ServicesListBox.ItemsSource = displayList;
        UserServicesListBox.ItemsSource = displayList;
    }
}
