using System;
using System.Collections.Generic;
using System.Linq;
using DemoService.Models;
using Microsoft.EntityFrameworkCore;

namespace DemoService.Utils;

public class Context : DbContext
{
    // The connection string comes from DEMOSERVICE_DB; the default is the database that db/setup.sh makes.
    private static readonly string connectionString = Environment.GetEnvironmentVariable("DEMOSERVICE_DB")
        ?? "Host=localhost;Database=demoservice;Username=demoservice;Password=demoservice";

    // Every service in the database, read anew on each call.
    public static List<Service> Services
    {
        get
        {
            using var context = new Context();
            return context.Set<Service>().OrderBy(service => service.Id).ToList();
        }
    }

    protected override void OnConfiguring(DbContextOptionsBuilder options)
    {
        options.UseNpgsql(connectionString);
    }

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<Service>();
    }
}
