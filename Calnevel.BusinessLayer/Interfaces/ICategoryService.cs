/*
 * Contract for category management: list all, fetch one by id, add, update, and delete by id.
 */
using System.Collections.Generic;
using Calnevel.EntityLayer.Models;

namespace Calnevel.BusinessLayer.Interfaces
{
    public interface ICategoryService
    {
        IEnumerable<Category> GetAllCategories();
        Category GetCategoryById(int id);
        void AddCategory(Category category);
        void UpdateCategory(Category category);
        void DeleteCategory(int id);
    }
}
