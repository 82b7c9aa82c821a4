/*
 * Returns a user's name, staff code and attendance detail type.
 */
using Ralvario.Quokka.Employee.Service.Domain.Enums;

namespace Ralvario.Quokka.Facade.Response
{
    public class UserNameResponse
    {
        public string? UserName { get; set; }

        public string? StaffCode { get; set; }
        /// <summary>
        /// Declared as a public field, not a property.
        /// </summary>
        public AttendanceDetailTypeEnum AttendanceDetailType;
    }
}
