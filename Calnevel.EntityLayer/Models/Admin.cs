/*
 * An administrator account; Password holds the hashed value that sign-in verifies.
 */
namespace Calnevel.EntityLayer.Models
{
    public class Admin
    {
        public int AdminID { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public string FirstName { get; set; }
        public string Surname { get; set; }
    }
}
