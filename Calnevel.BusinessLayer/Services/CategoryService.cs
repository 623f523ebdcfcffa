/*
 * Manages categories through the unit of work, rejecting null inputs and committing after each
 * add, update or delete.
 */
using System;
using System.Collections.Generic;
using Calnevel.BusinessLayer.Interfaces;
using Calnevel.DataAccessLayer.Interfaces;
using Calnevel.EntityLayer.Models;

namespace Calnevel.BusinessLayer.Services
{
    public class CategoryService : ICategoryService
    {
        private readonly IUnitOfWork _unitOfWork;

        public CategoryService(IUnitOfWork unitOfWork)
        {
            _unitOfWork = unitOfWork;
        }

        public IEnumerable<Category> GetAllCategories()
        {
            return _unitOfWork.Categories.GetAll();
        }

        public Category GetCategoryById(int id)
        {
            // Unlike DeleteCategory, this passes on whatever GetById returns for an unknown id
            // instead of throwing.
            return _unitOfWork.Categories.GetById(id);
        }

        public void AddCategory(Category category)
        {
            if (category == null)
                throw new ArgumentNullException(nameof(category));

            _unitOfWork.Categories.Add(category);
            _unitOfWork.Commit();
        }

        public void UpdateCategory(Category category)
        {
            if (category == null)
                throw new ArgumentNullException(nameof(category));

            _unitOfWork.Categories.Update(category);
            _unitOfWork.Commit();
        }

        /// <summary>
        /// Deletes by id: it looks the category up first and throws a plain Exception when GetById
        /// returns null, so nothing is staged or committed for an unknown id.
        /// </summary>
        public void DeleteCategory(int id)
        {
            var category = _unitOfWork.Categories.GetById(id);
            if (category == null)
                throw new Exception("Kategori bulunamadı.");

            _unitOfWork.Categories.Delete(category);
            _unitOfWork.Commit();
        }
    }
}
