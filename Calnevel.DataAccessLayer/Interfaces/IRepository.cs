/*
 * Generic read and change operations for one entity type; Get returns the first match of a
 * predicate.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Calnevel.DataAccessLayer.Interfaces
{
    public interface IRepository<T> where T : class
    {
        IEnumerable<T> GetAll();
        T GetById(int id);
        T Get(Expression<Func<T, bool>> predicate);
        void Add(T entity);
        void Update(T entity);
        void Delete(T entity);
    }
}
