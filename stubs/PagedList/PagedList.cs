// Stand-in for the PagedList package, which no registry serves here: only ToPagedList and the
// IPagedList<T> members that the controllers and views use.
using System;
using System.Collections.Generic;
using System.Linq;

namespace PagedList
{
    public interface IPagedList<out T> : IEnumerable<T>
    {
        int PageNumber { get; }
        int PageCount { get; }
    }

    public static class PagedListExtensions
    {
        public static IPagedList<T> ToPagedList<T>(this IEnumerable<T> superset, int pageNumber, int pageSize)
        {
            return new Page<T>(superset.ToList(), pageNumber, pageSize);
        }

        private class Page<T> : List<T>, IPagedList<T>
        {
            public Page(List<T> all, int pageNumber, int pageSize)
                : base(all.Skip((pageNumber - 1) * pageSize).Take(pageSize))
            {
                PageNumber = pageNumber;
                PageCount = (int)Math.Ceiling(all.Count / (double)pageSize);
            }

            public int PageNumber { get; }
            public int PageCount { get; }
        }
    }
}
