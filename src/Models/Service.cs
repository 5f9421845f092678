using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.IO;
using Avalonia.Media.Imaging;

namespace DemoService.Models;

public class Service
{
    public int Id { get; set; }
    public string Title { get; set; } = "";
    public decimal Cost { get; set; }
    public int DurationInSeconds { get; set; }
    // A fraction: 0.05 is a 5% discount.
    public decimal Discount { get; set; }
    // Relative paths are taken from the program's folder, where Images/ is copied.
    public string? MainImagePath { get; set; }

    [NotMapped]
    public Bitmap? MainImagePathBitmap
    {
        get
        {
            var path = Path.Combine(AppContext.BaseDirectory, MainImagePath ?? "");
            return File.Exists(path) ? new Bitmap(path) : null;
        }
    }
}
