/*
 * Plain data class holding a name, age, gender and email as auto-properties.
 */
namespace MiniDtu_Pro.Entity.test
{
    public class Person
    {
        public string Name { get; set; }
        public int Age { get; set; }
        public string Gender { get; set; }
        public string Email { get; set; }
    }
}
