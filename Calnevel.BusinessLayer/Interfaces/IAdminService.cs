/*
 * Contract for admin records: lookup by email for validation, create, update, delete, list, and
 * fetch by id.
 */
using Calnevel.EntityLayer.Models;
using System.Collections.Generic;

namespace Calnevel.BusinessLayer.Interfaces
{
    public interface IAdminService
    {
        Admin ValidateAdmin(string email);
        void Add(Admin admin);
        void Delete(Admin admin);
        void Update(Admin admin);
        IEnumerable<Admin> List();
        Admin GetByID(int id);
    }
}
