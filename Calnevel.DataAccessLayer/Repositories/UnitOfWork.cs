/*
 * Groups one repository per entity over a single context that the unit of work creates and holds.
 * Changes made through any repository are written together by one Commit. BeginTransaction opens a
 * transaction on that same context, so later commits fall inside it until it ends.
 */
using Calnevel.DataAccessLayer.Context;
using Calnevel.DataAccessLayer.Interfaces;
using Calnevel.EntityLayer.Enums;
using Calnevel.EntityLayer.Models;
using Microsoft.EntityFrameworkCore.Storage;

namespace Calnevel.DataAccessLayer.Repositories
{
    public class UnitOfWork : IUnitOfWork
    {
        private readonly Hifi35Context _context;

        public UnitOfWork()
        {
            // Each unit of work gets its own context, so a new instance reads rows as saved rather
            // than entities that another instance tracks.
            _context = new Hifi35Context();
            Products = new Repository<Product>(_context);
            Categories = new Repository<Category>(_context);
            Admins = new Repository<Admin>(_context);
            Orders = new Repository<Order>(_context);
            OrderDetails = new Repository<OrderDetail>(_context);
            StockMovements = new Repository<StockMovement>(_context);
            StockCounts = new Repository<StockCount>(_context);
            ActivityLogs = new Repository<ActivityLog>(_context);
        }

        public IRepository<Product> Products { get; }
        public IRepository<Category> Categories { get; }
        public IRepository<Admin> Admins { get; }
        public IRepository<Order> Orders { get; }
        public IRepository<OrderDetail> OrderDetails { get; }
        public IRepository<StockMovement> StockMovements { get; }
        public IRepository<StockCount> StockCounts { get; }
        public IRepository<ActivityLog> ActivityLogs { get; }

        public void Commit()
        {
            _context.SaveChanges();
        }

        public IDbContextTransaction BeginTransaction()
        {
            return _context.Database.BeginTransaction();
        }
    }
}
