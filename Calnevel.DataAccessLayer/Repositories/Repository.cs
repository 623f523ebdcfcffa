/*
 * Generic EF Core repository over one shared context. Reads go through Query, which eagerly loads
 * navigations. Add, Update and Delete only mark changes, which are saved when the owning unit of
 * work calls SaveChanges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Calnevel.DataAccessLayer.Context;
using Calnevel.DataAccessLayer.Interfaces;
using Microsoft.EntityFrameworkCore;

namespace Calnevel.DataAccessLayer.Repositories
{
    public class Repository<T> : IRepository<T> where T : class
    {
        private readonly Hifi35Context _context;
        private readonly DbSet<T> _dbSet;

        public Repository(Hifi35Context context)
        {
            _context = context;
            _dbSet = context.Set<T>();
        }

        /// <summary>
        /// No lazy loading is served for EF Core 3.1, so every navigation, and the navigations of
        /// what it points at, comes back loaded with the entity.
        /// </summary>
        private IQueryable<T> Query()
        {
            IQueryable<T> query = _dbSet;
            foreach (var navigation in _context.Model.FindEntityType(typeof(T)).GetNavigations())
            {
                query = query.Include(navigation.Name);
                // Skipping the inverse stops a path from looping back, so for OrderDetail the path
                // Order.OrderDetails is not added.
                foreach (var inner in navigation.GetTargetType().GetNavigations().Where(n => n != navigation.FindInverse()))
                {
                    query = query.Include(navigation.Name + "." + inner.Name);
                }
            }
            return query;
        }

        public IEnumerable<T> GetAll()
        {
            return Query().ToList();
        }

        public T GetById(int id)
        {
            // Only the first key property is used, and it is read as int, so this fits single int
            // keys; no match gives null.
            string key = _context.Model.FindEntityType(typeof(T)).FindPrimaryKey().Properties[0].Name;
            return Query().FirstOrDefault(e => EF.Property<int>(e, key) == id);
        }

        public T Get(Expression<Func<T, bool>> predicate)
        {
            return Query().FirstOrDefault(predicate);
        }

        public void Add(T entity)
        {
            _dbSet.Add(entity);
        }

        public void Update(T entity)
        {
            // Update marks the entity as modified, so SaveChanges writes all of its columns, not
            // only the changed ones.
            _dbSet.Update(entity);
        }

        public void Delete(T entity)
        {
            _dbSet.Remove(entity);
        }
    }
}
