using System;
using System.Linq;
using Calnevel.DataAccessLayer.Context;
using Calnevel.EntityLayer.Models;

namespace Calnevel.DataAccessLayer
{
    /// <summary>
    /// Creates the schema from Hifi35Context when it is missing and seeds the first administrator,
    /// so that somebody can sign in. Its password, and any still held in plain text from before, are
    /// stored as hashPassword gives them.
    /// </summary>
    public static class DbInitializer
    {
        public static void Initialize(Func<string, string> hashPassword)
        {
            using (var context = new Hifi35Context())
            {
                context.Database.EnsureCreated();
                if (!context.Admins.Any())
                {
                    context.Admins.Add(new Admin { Email = "admin@calnevel.local", Password = hashPassword("Calnevel2026"), FirstName = "Sistem", Surname = "Yöneticisi" });
                    context.SaveChanges();
                }
                foreach (var admin in context.Admins.Where(a => !a.Password.Contains(":")).ToList())
                {
                    admin.Password = hashPassword(admin.Password);
                }
                context.SaveChanges();
            }
        }
    }
}
