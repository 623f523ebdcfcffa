/*
 * EF Core context over PostgreSQL with one set per stored entity. It configures itself, so it is
 * built with no arguments and reads the connection string named Hifi35Context from the application
 * configuration.
 */
using System.Configuration;
using Calnevel.EntityLayer.Enums;
using Calnevel.EntityLayer.Models;
using Microsoft.EntityFrameworkCore;

namespace Calnevel.DataAccessLayer.Context
{
    public class Hifi35Context : DbContext
    {
        public DbSet<Category> Categories { get; set; }
        public DbSet<Product> Products { get; set; }
        public DbSet<Order> Orders { get; set; }
        public DbSet<OrderDetail> OrderDetails { get; set; }
        public DbSet<StockMovement> StockMovements { get; set; }
        public DbSet<Admin> Admins { get; set; }
        public DbSet<StockCount> StockCounts { get; set; }
        public DbSet<ActivityLog> ActivityLogs { get; set; }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // A missing entry makes the indexer return null, and this line then throws when the
            // context is first used.
            optionsBuilder.UseNpgsql(ConfigurationManager.ConnectionStrings["Hifi35Context"].ConnectionString);
        }
    }
}
