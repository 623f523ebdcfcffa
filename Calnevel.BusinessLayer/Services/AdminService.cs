/*
 * Manages admin records through the unit of work, hashing the password with PasswordHasher when an
 * admin is added and committing after each add, update or delete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calnevel.BusinessLayer.Helper;
using Calnevel.BusinessLayer.Interfaces;
using Calnevel.DataAccessLayer.Interfaces;
using Calnevel.EntityLayer.Models;

namespace Calnevel.BusinessLayer.Services
{
    public class AdminService : IAdminService
    {
        private readonly IUnitOfWork _unitOfWork;

        public AdminService(IUnitOfWork unitOfWork)
        {
            _unitOfWork = unitOfWork;
        }

        public void Add(Admin admin)
        {
            // Hashes the plain password in place on the passed object before staging it, so the
            // caller's admin holds the hash afterwards.
            admin.Password = PasswordHasher.HashPassword(admin.Password);
            _unitOfWork.Admins.Add(admin);
            _unitOfWork.Commit();
        }

        public void Delete(Admin admin)
        {
            _unitOfWork.Admins.Delete(admin);
            _unitOfWork.Commit();
        }

        public Admin GetByID(int id)
        {
            return _unitOfWork.Admins.Get(a => a.AdminID == id);
        }

        public IEnumerable<Admin> List()
        {
            return _unitOfWork.Admins.GetAll();
        }

        public void Update(Admin admin)
        {
            _unitOfWork.Admins.Update(admin);
            _unitOfWork.Commit();
        }

        /// <summary>
        /// Matches on email alone and returns the first admin with that email, or null when none
        /// matches.
        /// </summary>
        public Admin ValidateAdmin(string email)
        {
            return _unitOfWork.Admins.GetAll().FirstOrDefault(a => a.Email == email);
        }
    }
}
