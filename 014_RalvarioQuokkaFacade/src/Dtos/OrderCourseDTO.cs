/*
 * Pairs a course code with whether that course's items have all been sent.
 */
namespace Ralvario.Quokka.Facade.Dtos
{
    public class OrderCourseDTO
    {
        public string CourseCode { get; set; }

        public bool SendCompleted { get; set; }
    }
}
